/*
 * A full-screen window that keeps itself in the UIManager's stack. Show hides the window on top,
 * pushes itself unless it is already the top, then activates. Hide pops the top entry, deactivates
 * itself and shows the new top. Start activates only the window whose state matches the manager's
 * current state and centers it.
 */
using UnityEngine;

public class UIWindow : MonoBehaviour
{
    public MenuState state;

    private UIManager controller;

    protected virtual void Start()
    {
        gameObject.SetActive(state == Controller.State);
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }

    protected UIManager Controller
    {
        get
        {
            if (controller == null)
                controller = UIManager.Instance;

            return controller;
        }
    }

    public virtual void Show()
    {
        if(Controller.UIStack.Count != 0)
            Controller.UIStack.Peek().gameObject.SetActive(false);
        // Comparing by state rather than by reference stops the same state being stacked twice in
        // a row, so showing the current window again only refreshes it.
        if(Controller.UIStack.Count == 0 || Controller.UIStack.Peek().state != state)
            Controller.UIStack.Push(this);
        gameObject.SetActive(true);
    }
    public virtual void Hide()
    {
        // Pops whatever is on top, which assumes this window is that top.
        Controller.UIStack.Pop();
        gameObject.SetActive(false);
        if(Controller.UIStack.Count > 0)
            Controller.UIStack.Peek().Show();
    }
}
