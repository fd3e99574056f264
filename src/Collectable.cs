using UnityEngine;

/// <summary>
/// An item that rides on a platform until the ball collects it. Items start hidden (inactive), so
/// GameManager's coin pool can hand them out.
/// </summary>
public abstract class Collectable : MonoBehaviour
{
    public Platform parrent;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Hidden items leave their platform, so it no longer holds them.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        if (parrent != null && parrent.ItemOnPlatform == this)
            parrent.ItemOnPlatform = null;
    }

    public abstract void Collect();
}
