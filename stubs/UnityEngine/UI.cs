// Stand-in for Unity's camera, canvas, UI and event system (Unity is not on these machines): the
// event system reads the one pointer each frame and sends pointer down, drag, up and click to the
// UI object under it; a UI object is any active RectTransform, the last one drawn on top.
using System;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.Live().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
                .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>Scale 1: a canvas unit is a screen pixel.</summary>
    public class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }
        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; }
        public ScreenMatchMode screenMatchMode { get; set; }
        public float matchWidthOrHeight { get; set; }
    }

    public class GraphicRaycaster : Behaviour { }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public class ButtonClickedEvent
        {
            private Action _listeners;
            public void AddListener(Action call) => _listeners += call;
            public void Invoke() => _listeners?.Invoke();
        }

        [NonSerialized] private ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => _onClick;
        /// <summary>
        /// The click always invokes the listeners, while Unity's Button also needs a left click and
        /// an active, interactable button.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        [NonSerialized] private bool _pressed;
        [NonSerialized] private Vector2 _last;
        [NonSerialized] private object _down, _drag, _click;

        /// <summary>
        /// Any active RectTransform under the pointer counts, while Unity counts only objects hit
        /// by its UI raycasters.
        /// </summary>
        public bool IsPointerOverGameObject() => Hit(Engine.PointerPosition) != null;

        static GameObject Hit(Vector2 point) =>
            Engine.Live().LastOrDefault(g => g.activeInHierarchy && g.transform is RectTransform r && r.Contains(point));

        /// <summary>The nearest component up from the hit object that handles the event.</summary>
        static T Handler<T>(GameObject hit) where T : class
        {
            for (Transform t = hit?.transform; t != null; t = t.parent)
                if (t.TryGetComponent(out T handler)) return handler;
            return null;
        }

        private void Awake() => current = this;

        private void OnDestroy()
        {
            if (current == this) current = null;
        }

        private void Update()
        {
            var data = new PointerEventData { position = Engine.PointerPosition };
            if (Engine.PointerPressed && !_pressed)
            {
                GameObject hit = Hit(data.position);
                _down = Handler<IPointerDownHandler>(hit);
                _drag = Handler<IDragHandler>(hit);
                _click = Handler<IPointerClickHandler>(hit);
                (_down as IPointerDownHandler)?.OnPointerDown(data);
            }
            else if (Engine.PointerPressed && data.position != _last)
                (_drag as IDragHandler)?.OnDrag(data);
            else if (!Engine.PointerPressed && _pressed)
            {
                (_down as IPointerUpHandler)?.OnPointerUp(data);
                if (_click != null && _click == Handler<IPointerClickHandler>(Hit(data.position)))
                    ((IPointerClickHandler)_click).OnPointerClick(data);
            }
            _pressed = Engine.PointerPressed;
            _last = data.position;
        }
    }
}
