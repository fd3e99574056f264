/*
 * A Button that looks pressed by hiding its second child while the pointer is down and showing it
 * again on release. The child is looked up by index in Awake, so the object needs at least two
 * children with the bottom part second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIMyButton : Button
{
    private GameObject bottomPart;

    protected override void Awake()
    {
        base.Awake();
        bottomPart = transform.GetChild(1).gameObject;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        bottomPart.SetActive(false);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        bottomPart.SetActive(true);
    }
}
