/*
 * Tracks whether a pointer is held down on this UI element, and other scripts read the result from
 * isPressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchManager : MonoBehaviour, IPointerDownHandler , IPointerUpHandler
{

    public bool isPressed;


    public void OnPointerDown(PointerEventData eventData)
    {
        isPressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPressed = false;
    }
}
