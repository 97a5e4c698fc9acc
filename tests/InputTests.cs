/*
 * Checks the input layer the scene builds. A pointer held outside the UI raises Down, then Press
 * while held, and ends in Click, or in Up after a long hold. Touches that start on UI buttons
 * reach only the buttons. Each test class subscribes to Manager.Input in its constructor, after
 * the base class has loaded the scene with a chosen joystick kind, and then drives the pointer
 * frame by frame through Engine. The joystick cases pin how a drag in pixels becomes a stick
 * vector, with 50 pixels reading as 0.5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class InputTests : Game
{
    static readonly Vector2 Stick = GameSceneFile.Stick;
    /// <summary>
    /// Events are kept in arrival order, so a test can compare the whole sequence or read only the
    /// last one with [^1].
    /// </summary>
    readonly List<Define.InputEvent> _events = new List<Define.InputEvent>();
    readonly List<Vector2> _moves = new List<Vector2>();

    public InputTests()
    {
        Manager.Input.InputAction += _events.Add;
        Manager.Input.MoveAction += _moves.Add;
    }

    [Fact]
    public void TouchOutsideUiSendsDownPressThenClick()
    {
        Vector2 point = new Vector2(1200, 800);
        Vector2? pointed = null;
        Manager.Input.PointAction += p => pointed = p;
        Engine.SetPointer(point, true);
        // Three held frames plus the release frame are expected to yield five events: one Down,
        // three Press and one Click.
        Engine.Step(3);
        Release();

        Assert.Equal(point, pointed);
        Assert.Equal(new[] { Define.InputEvent.Down, Define.InputEvent.Press, Define.InputEvent.Press, Define.InputEvent.Press, Define.InputEvent.Click }, _events);
        Assert.Contains("Clicked Position:", Log);
    }

    [Fact]
    public void LongHoldEndsInUpAndUiOnlySeesTheRelease()
    {
        Engine.SetPointer(new Vector2(1200, 800), true);
        Engine.Step(12);
        Assert.Equal(Define.InputEvent.Press, _events[^1]);
        // After a twelve-frame hold, the release is expected to be Up rather than Click, even
        // though it ends over the attack button.
        Drag(new Vector2(1200, 800), GameSceneFile.AttackButton);
        Release();
        Assert.Equal(Define.InputEvent.Up, _events[^1]);

        _events.Clear();
        Tap(GameSceneFile.SkillButton);
        // A tap that starts on a UI button raises no InputAction at all.
        Assert.Empty(_events);
    }

    [Fact]
    public void JoystickSendsItsVectorAndZeroOnRelease()
    {
        Assert.IsType<FixedJoystick>(Manager.Input.JoyStick);
        Drag(Stick, Stick + new Vector2(0, 50), 2);
        // Fifty pixels up reads as half deflection, so full deflection is 100 pixels, and the
        // handle moves by the same 50 pixels.
        Assert.Equal(new Vector2(0, 0.5f), _moves[^1]);
        Assert.Equal(new Vector2(0, 50), GameObject.Find("Handle").GetComponent<RectTransform>().anchoredPosition);

        Engine.SetPointer(Stick + new Vector2(300, 300), true);
        Engine.Step(2);
        // An offset of (300, 300) is past the edge, so the vector is clamped to unit length: 1/√2
        // ≈ 0.7071 on each axis.
        Assert.Equal(new Vector2(0.7071f, 0.7071f), _moves[^1]);

        Release();
        // The extra frame after Release is when the zero vector is expected in MoveAction.
        Engine.Step();
        Assert.Equal(Vector2.zero, _moves[^1]);
    }

    [Fact]
    public void DeadZoneAndAxisOptionsLimitTheStick()
    {
        var stick = Manager.Input.JoyStick;
        GameSceneFile.Set(stick, "deadZone", 0.2f);
        Drag(Stick, Stick + new Vector2(10, 10), 2);
        // A drag of (10, 10) pixels is about 0.14 of full deflection, which is under the 0.2 dead
        // zone, so both axes read zero.
        Assert.Equal(Vector2.zero, new Vector2(stick.Horizontal, stick.Vertical));

        GameSceneFile.Set(stick, "axisOptions", AxisOptions.Horizontal);
        Drag(Stick, Stick + new Vector2(40, 60), 2);
        // With only the horizontal axis kept, (40, 60) gives 40 of 100 pixels as 0.4 and drops the
        // vertical part.
        Assert.Equal(new Vector2(0.4f, 0), new Vector2(stick.Horizontal, stick.Vertical));
    }

    [Fact]
    public void ButtonsRegisterAndRaiseAttackAndSkill()
    {
        var buttons = Manager.Input.Buttons;
        int attacks = 0, skill = -1;
        buttons.OnAttackButtonClicked += () => attacks++;
        buttons.OnSkillButtonClicked += i => skill = i;
        Tap(GameSceneFile.AttackButton);
        Tap(GameSceneFile.SkillButton);

        Assert.Equal(1, attacks);
        // The first skill button passes index 0 to its handler.
        Assert.Equal(0, skill);
    }
}

public class FloatingJoystickTests : Game
{
    public FloatingJoystickTests() : base("floating") { }

    [Fact]
    public void AppearsUnderTheTouchAndHidesOnRelease()
    {
        // The background is taken as the first child of the Joystick object.
        var background = GameObject.Find("Joystick").transform.Cast<Transform>().First();
        Assert.False(background.gameObject.activeSelf);
        Drag(new Vector2(300, 200), new Vector2(300, 300));
        Assert.True(background.gameObject.activeSelf);
        Assert.Equal(new Vector2(-180, -70), ((RectTransform)background).anchoredPosition);
        // The background is placed at the touch-down point, so the 100-pixel drag upward reads as
        // a full vertical deflection of 1.
        Assert.Equal(1f, Manager.Input.JoyStick.Vertical);

        Release();
        Assert.False(background.gameObject.activeSelf);
    }
}

public class DynamicJoystickTests : Game
{
    public DynamicJoystickTests() : base("dynamic") { }

    [Fact]
    public void FollowsADragPastMoveThreshold()
    {
        var background = (RectTransform)GameObject.Find("Joystick").transform.Cast<Transform>().First();
        Drag(new Vector2(300, 200), new Vector2(450, 200));
        // 1.5 radii out with a threshold of 1: the background moves half a radius toward the touch.
        Assert.Equal(new Vector2(-130, -70), background.anchoredPosition);
        Assert.Equal(1f, Manager.Input.JoyStick.Horizontal);
    }
}

public class VariableJoystickTests : Game
{
    public VariableJoystickTests() : base("variable") { }

    [Fact]
    public void ActsAsItsTypeAndPushesTheExamplesBody()
    {
        var stick = (VariableJoystick)Manager.Input.JoyStick;
        var background = (RectTransform)GameObject.Find("Joystick").transform.Cast<Transform>().First();
        Drag(new Vector2(300, 200), new Vector2(300, 300));
        // In its first mode the stick's background stays at zero even though the touch lands
        // elsewhere.
        Assert.Equal(Vector2.zero, background.anchoredPosition);
        Release();

        // Switching to Dynamic hides the background until the next touch, after which it follows
        // the drag as in DynamicJoystickTests.
        stick.SetMode(JoystickType.Dynamic);
        Assert.False(background.gameObject.activeSelf);
        Drag(new Vector2(300, 200), new Vector2(450, 200));
        Assert.Equal(new Vector2(-130, -70), background.anchoredPosition);

        var example = new GameObject("Example").AddComponent<JoystickPlayerExample>();
        example.speed = 50;
        example.variableJoystick = stick;
        example.rb = example.gameObject.AddComponent<Rigidbody>();
        Engine.Step(2);
        // With speed 50 and the stick held fully right, the example's body is expected at (2, 0,
        // 0) two frames after it is created.
        Assert.Equal(new Vector3(2, 0, 0), example.rb.linearVelocity);
    }
}
