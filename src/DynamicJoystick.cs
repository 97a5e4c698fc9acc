/*
 * A joystick whose background appears where the pointer goes down, hides on release and is dragged
 * along when the handle is pulled past a threshold.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DynamicJoystick : VirtualJoystick {
    [SerializeField] private float moveThreshold = 1f;
    public float MoveThreshold {
        get {  return moveThreshold; }
        // The setter stores the absolute value, so a negative threshold behaves like its positive
        // counterpart.
        set { moveThreshold = Mathf.Abs(value); }
    }
    protected override void Start() {
        // Re-assigning through the setter also makes a negative Inspector value positive before
        // use.
        MoveThreshold = moveThreshold;
        base.Start();
        background.gameObject.SetActive(false);
    }
    public override void OnPointerDown(PointerEventData eventData) {
        background.anchoredPosition = ScreenPointToAnchoredPosition (eventData.position);
        background.gameObject.SetActive(true);
        base.OnPointerDown (eventData);
    }
    public override void OnPointerUp(PointerEventData eventData) {
        background.gameObject.SetActive(false);
        base.OnPointerUp (eventData);
    }
    protected override void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam) {
        if (magnitude > moveThreshold) {
            // For example, magnitude 1.3 with threshold 1 shifts the background by 0.3 of the
            // radius along the drag direction before the base class handles the input.
            Vector2 difference = normalised * (magnitude - moveThreshold) * radius;
            background.anchoredPosition += difference;
        }
        base.HandleInput(magnitude, normalised, radius, cam);
    }
}
