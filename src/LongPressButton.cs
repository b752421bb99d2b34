/*
 * Repeats a callback for as long as a pointer holds the button down. IsPressed is set on pointer
 * down and cleared on pointer up, pointer exit or disable. While it is set, Update calls onPressed
 * once per frame, so the call rate follows the frame rate.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LongPressButton : MonoBehaviour, IPointerDownHandler,
    IPointerUpHandler, IPointerExitHandler
{
    public UnityAction onPressed;

    public bool IsPressed { get; set; }

    public void OnPointerDown(PointerEventData eventData)
    {
        IsPressed = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        IsPressed = false;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        IsPressed = false;
    }

    private void Update()
    {
        if (IsPressed)
        {
            if (onPressed != null)
            {
                onPressed();
            }
        }
    }

    private void OnDisable()
    {
        // Clearing the flag here stops an old press from carrying over when the object is enabled
        // again.
        IsPressed = false;
    }
}
