// Stand-in for the on-screen joystick package: Horizontal and Vertical follow the pointer dragged
// on it, relative to its centre and radius, clamped to the unit circle; 0 once it is lifted.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float radius = 100f;
    Vector2 input;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    public void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 d = (eventData.position - (Vector2)transform.position) / radius;
        input = d.magnitude > 1f ? d / d.magnitude : d;
    }
    public void OnPointerUp(PointerEventData eventData) => input = Vector2.zero;
}
