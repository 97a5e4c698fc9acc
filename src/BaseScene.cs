/*
 * Base for scene scripts: Awake runs Init, which makes sure an EventSystem and an "@Canvas" exist,
 * then subscribes Check to the input manager's InputAction. Subclasses can extend Init (calling
 * base keeps this setup) and must implement Clear.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static VirtualButtons;

public abstract class BaseScene : MonoBehaviour
{
    public Define.Scene SceneType { get; protected set; }

    protected Canvas _canvas;

    /// <summary>
    /// Running Init from Awake gives the EventSystem and canvas to any script's Start in the same
    /// scene.
    /// </summary>
    private void Awake()
    {
        Init();
    }
    protected virtual void Init()
    {
        // >=Unity6000 신형. EventSystem 컴포넌트 찾기 :: == FindObjectOfType<EventSystem>()
        if (FindFirstObjectByType<EventSystem>() == null)
        {
            // The instance is renamed so it no longer carries Unity's "(Clone)" suffix.
            Manager.Resource.Instantiate("Prefabs/UI/EventSystem").name = "@EventSystem";
        }
        
        GameObject canvasObject = GameObject.Find("@Canvas");
        if(canvasObject == null)
        {
            GameObject go = new GameObject("@Canvas");
            _canvas = go.AddComponent<Canvas>();
            _canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            go.AddComponent<CanvasScaler>();

            CanvasScaler scaler = go.GetComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // With match 0.5 the UI scale blends width and height equally against a 1920x1080
            // reference.
            scaler.referenceResolution = new Vector2(1920, 1080);
            scaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            scaler.matchWidthOrHeight = 0.5f;
            
            go.AddComponent<GraphicRaycaster>();
        }
        else
        {
            _canvas = canvasObject.GetComponent<Canvas>();
        }

        // Removing before adding keeps Check subscribed once even if Init runs more than once.
        Manager.Input.InputAction -= Check;
        Manager.Input.InputAction += Check;
    }

    void Check(Define.InputEvent evt)
    {
        if (evt == Define.InputEvent.Click)
        {
            Debug.Log("Clicked Position:");
        }
        else
        {
            // Any event other than Click removes DebugLog from PointAction; removing a handler
            // that is not subscribed leaves the delegate unchanged.
            Manager.Input.PointAction -= DebugLog;
        }
    }

    public void DebugLog(Vector2 vec)
    {
        Debug.Log(vec);
    }

    public abstract void Clear();
}
