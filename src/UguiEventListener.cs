/*
 * Relays pointer events of a UI object to delegates: Get returns the object's listener, adding
 * one if it has none, and the pointer down, enter and up events call onDown, onEnter and onUp
 * with the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UguiEventListener : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onUp;

    public static UguiEventListener Get(GameObject go)
    {
        UguiEventListener listener = go.GetComponent<UguiEventListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UguiEventListener>();
        }
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null)
        {
            onDown(gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null)
        {
            onUp(gameObject);
        }
    }
}
