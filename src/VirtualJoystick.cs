using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Which joystick axes respond to input.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }

/// <summary>
/// How the joystick is placed on screen.
/// </summary>
public enum JoystickType { Fixed, Floating, Dynamic }

/// <summary>
/// Turns touch down, drag and up into Horizontal and Vertical in [-1, 1], measured from the
/// background's centre in units of its radius, and registers itself as the input manager's stick.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
    public float Horizontal { get { return input.x; } }
    public float Vertical { get { return input.y; } }

    [SerializeField] private float handleRange = 1;
    [SerializeField] private float deadZone = 0;
    [SerializeField] private AxisOptions axisOptions = AxisOptions.Both;
    [SerializeField] protected RectTransform background = null;
    [SerializeField] private RectTransform handle = null;

    private RectTransform baseRect = null;
    private Vector2 input = Vector2.zero;

    protected virtual void Start() {
        baseRect = GetComponent<RectTransform>();
        handle.anchoredPosition = Vector2.zero;
        Manager.Input.JoyStick = this;
    }

    public virtual void OnPointerDown(PointerEventData eventData) {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(background, eventData.position, null, out Vector2 local);
        Vector2 radius = background.sizeDelta / 2;
        input = new Vector2(local.x / radius.x, local.y / radius.y);
        // AxisOptions 가 막은 축은 0
        if (axisOptions == AxisOptions.Horizontal)
            input = new Vector2(input.x, 0f);
        else if (axisOptions == AxisOptions.Vertical)
            input = new Vector2(0f, input.y);
        HandleInput(input.magnitude, input.normalized, radius, null);
        handle.anchoredPosition = input * radius * handleRange;
    }

    /// <summary>
    /// Inside the dead zone the input is zero; past the edge it is clamped to length 1.
    /// </summary>
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam) {
        if (magnitude > deadZone) {
            if (magnitude > 1)
                input = normalised;
        }
        else
            input = Vector2.zero;
    }

    public virtual void OnPointerUp(PointerEventData eventData) {
        input = Vector2.zero;
        handle.anchoredPosition = Vector2.zero;
    }

    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition) {
        RectTransformUtility.ScreenPointToLocalPointInRectangle(baseRect, screenPosition, null, out Vector2 localPoint);
        return localPoint;
    }
}
