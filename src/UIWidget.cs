/*
 * Base for small panels that slide in from the left. Show stops running tweens, activates the
 * object and lets the subclass fill itself in OnShow. It then tweens anchored x to 0 and, once
 * that starts, stretches y scale back to 1 with an overshoot. Hide returns the panel to x -480
 * with y scale 0.3, either at once or animated before deactivating. Subclasses override IsEnabled
 * to say whether the panel should appear.
 */
using DG.Tweening;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public const float WIDGET_SHOW_TIME = .3f;
    private const float punchScale = 0.3f;

    [SerializeField]
    private RectTransform rect;

    public virtual bool IsEnabled
    {
        get
        {
            return true;
        }
    }

    private void Start()
    {
        // Every widget starts at the hidden, off-screen pose, so its first Show animates in from
        // there.
        Hide();
    }

    public Tweener Show()
    {
        // DOKill stops tweens on rect, including the OnComplete of a Hide still running, so that
        // Hide cannot deactivate the object after this Show.
        rect.DOKill();
        gameObject.SetActive(true);
        OnShow();
        return rect.DOAnchorPosX(0, WIDGET_SHOW_TIME).OnStart(() => rect.DOScaleY(1, WIDGET_SHOW_TIME).SetEase(Ease.OutBack));
    }
    protected virtual void OnShow() { }

    public void Hide(bool isInstant = true)
    {
        rect.DOKill();

        if (isInstant)
        {
            gameObject.SetActive(false);
            rect.localScale = new Vector2(1, punchScale);
            rect.anchoredPosition = new Vector2(0-480, 0);
        }
        else
        {
            rect.DOScaleY(punchScale, WIDGET_SHOW_TIME);
            rect.DOAnchorPosX(0 - 480, WIDGET_SHOW_TIME).OnComplete(() => gameObject.SetActive(false));
        }
    }
}
