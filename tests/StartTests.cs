/*
 * Checks what starting the game scene sets up: @Manager with its Input, Data and Resource
 * managers, @Pool_Root, the current @EventSystem and a single @Canvas. It also checks that
 * Engine.Quit destroys every object and clears the managers' state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StartTests : Game
{
    [Fact]
    public void SceneStartMakesManagerEventSystemAndReusesCanvas()
    {
        Assert.NotNull(GameObject.Find("@Manager").GetComponent<Manager>());
        Assert.NotNull(Manager.Input);
        Assert.NotNull(Manager.Data);
        Assert.NotNull(Manager.Resource);
        Assert.NotNull(GameObject.Find("@Pool_Root"));
        Assert.Same(EventSystem.current, GameObject.Find("@EventSystem").GetComponent<EventSystem>());
        // The scene already holds an @Canvas, so starting it reuses that one and exactly one
        // exists.
        Assert.Single(Engine.Live(), g => g.name == "@Canvas");
        Assert.Equal(Define.Scene.Game, Object.FindFirstObjectByType<GameScene>().SceneType);
    }

    [Fact]
    public void InitMakesCanvasWithScalerWhenSceneHasNone()
    {
        Object.Destroy(GameObject.Find("@Canvas"));
        Engine.Step();
        // A second GameScene starting with no @Canvas builds one with a 1920 by 1080 scaler
        // matched half to width and half to height, and still keeps a single @EventSystem.
        new GameObject("Other Scene").AddComponent<GameScene>();

        var canvas = GameObject.Find("@Canvas");
        var scaler = canvas.GetComponent<CanvasScaler>();
        Assert.Equal(CanvasScaler.ScaleMode.ScaleWithScreenSize, scaler.uiScaleMode);
        Assert.Equal(new Vector2(1920, 1080), scaler.referenceResolution);
        Assert.Equal(0.5f, scaler.matchWidthOrHeight);
        Assert.NotNull(canvas.GetComponent<GraphicRaycaster>());
        Assert.Single(Engine.Live(), g => g.name == "@EventSystem");
    }

    [Fact]
    public void QuitClearsTheManagers()
    {
        InputManager input = Manager.Input;
        DataManager data = Manager.Data;
        var stats = data.LoadSingle<PlayerDataLoader, Data_Status_Player>("Data/PlayerData");
        Engine.Quit();

        Assert.Empty(Engine.Live());
        // After the quit, loading the same path returns a new object rather than the earlier one.
        Assert.NotSame(stats, data.LoadSingle<PlayerDataLoader, Data_Status_Player>("Data/PlayerData"));

        Assert.Null(input.MoveAction);
        Assert.Null(input.InputAction);
        Assert.Null(input.JoyStick);
    }
}
