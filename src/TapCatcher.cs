/*
 * Turns touches into a horizontal drag and a tap event. OnPointerDown starts a drag from the first
 * touch's x on a plane at the settings' startZ. It then moves the menu from MAIN to GAME or leaves
 * the screenshot view, and raises onTap. While dragging, Update projects the first touch each
 * frame and exposes the frame-to-frame change in x as DeltaX. Dragging ends when no touches remain
 * or OnPointerUp is called.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class TapCatcher : Singleton<TapCatcher>, IPointerDownHandler
{
    private Camera cam;
    public event Action onTap;
    public float DeltaX { get; private set; }

    private float x, prevX, distance;
    private bool isDragging;

    private Ray ray;
    /// <summary>
    /// The plane has normal Vector3.forward through z = startZ, so every projected point has z
    /// equal to startZ and only x and y vary.
    /// </summary>
    private Plane xy;
    
    private void Start()
    {
        cam = Camera.main;
        xy = new Plane(Vector3.forward, new Vector3(0, 0, GameManager.Instance.settings.startZ));
    }

    private void Update()
    {
        if (!isDragging) return;
        if (Input.touchCount == 0)
        {
            isDragging = false;
            DeltaX = 0;
            return;
        }
        x = GetWorldPositionOnPlane(Input.touches[0].position).x;
        // Example: a finger at world x 0.4 and then 0.55 on the next frame gives DeltaX 0.15, the
        // change per frame rather than the total since the press.
        DeltaX = x - prevX;
        prevX = x;
    }

    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
    {
        ray = cam.ScreenPointToRay(screenPosition);
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public void OnPointerUp()
    {
        DeltaX = 0;
        isDragging = false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A second press during an active drag neither resets prevX nor raises onTap again.
        if (isDragging)
            return;

        // Reads Input.touches rather than eventData, so at least one touch must be active here.
        prevX = GetWorldPositionOnPlane(Input.touches[0].position).x;        
        isDragging = true;
        
        if (UIManager.Instance.State == MenuState.MAIN)
        {
            AudioManager.Instance.PlaySound("Tap");
            UIManager.Instance.State = MenuState.GAME;
        }
        else if(UIManager.Instance.State == MenuState.SCREENSHOOT)
        {
            AudioManager.Instance.PlaySound("Tap");
            UIManager.Instance.Back();
        }

        // x starts equal to prevX so the drag begins with no offset.
        x = prevX;
        if (onTap != null)
            onTap();
    }
}
