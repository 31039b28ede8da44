/*
 * A touch joystick: dragging sets a direction of at most unit length, lifting the pointer zeroes
 * it, and Horizontal and Vertical read its axes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stick : MonoBehaviour, IDragHandler, IPointerUpHandler {

    private Vector2 input;

    public void OnDrag(PointerEventData eventData)
    {
        RectTransform rect = GetComponent<RectTransform>();
        // Scaled by half the width, so a drag 150 px right on a 200-wide stick gives 1.5, which is
        // then cut to 1.
        input = (eventData.position - rect.anchoredPosition) / (rect.sizeDelta.x / 2);
        if (input.magnitude > 1)
            input = input.normalized;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
    }

    public float Horizontal()
    {
        return input.x;
    }

    public float Vertical()
    {
        return input.y;
    }
}
