/*
 * Pressed is true from the time a pointer goes down on this object until it goes up.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class joyButton : MonoBehaviour, IPointerUpHandler, IPointerDownHandler
{
    public bool Pressed;

    public void OnPointerDown(PointerEventData eventData)
    {
        Pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Pressed = false;
    }
}
