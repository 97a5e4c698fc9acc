/*
 * A joystick whose background stays hidden until a pointer goes down, appears centred on that
 * screen point and hides again on release. Input handling otherwise comes from VirtualJoystick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : VirtualJoystick {
    protected override void Start() {
        base.Start();
        background.gameObject.SetActive(false);
    }
    public override void OnPointerDown(PointerEventData eventData) {
        background.anchoredPosition = ScreenPointToAnchoredPosition(eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown(eventData);
    }
    public override void OnPointerUp(PointerEventData eventData) {
        background.gameObject.SetActive(false);
        base.OnPointerUp(eventData);
    }
}
