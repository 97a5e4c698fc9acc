/*
 * Called each frame through OnUpdate, it forwards joystick axes to MoveAction and the pointer
 * position to PointAction, and turns the touch state into Down, Press, Click and Up for
 * InputAction. A press shorter than 0.2 seconds ends as Click, a longer one as Up. While the
 * pointer is over UI, only the end of an ongoing press is reported.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using static VirtualButtons;

public class InputManager : IManager
{
    /// <summary>
    /// Up | Down | Press | Click
    /// </summary>
    public Action<Define.InputEvent> InputAction;
    /// <summary>
    /// 현재 좌표
    /// </summary>
    public Action<Vector2> PointAction;
    /// <summary>
    /// 이동좌표
    /// </summary>
    public Action<Vector2> MoveAction;
    public VirtualJoystick JoyStick { get; set; }

    public VirtualButtons Buttons { get; set; }

    /// <summary>
    /// Created and enabled in Init, which must run before OnUpdate reads it.
    /// </summary>
    private InputActions _action;
    public void Init()
    {
        _action = new InputActions();
        _action.UI.Enable();
    }

    public void OnUpdate()
    {
        JoystickInput();
        AnyInput();
    }

    private void JoystickInput()
    {
        if (JoyStick == null) return;
        Vector2 vec = new Vector2(JoyStick.Horizontal, JoyStick.Vertical);
        // Invoked every frame while a joystick exists, including zero vectors when the stick is
        // centred.
        MoveAction?.Invoke(vec);
    }

    /// <summary>
    /// These two fields carry a single press across frames.
    /// </summary>
    private bool _pressed = false;
    private float _pressedTime = 0;

    private void AnyInput()
    {
        PointAction?.Invoke(_action.UI.Point.ReadValue<Vector2>());
        // UGUI 감지
        // InputAction 이 null 인 상태를 방지하려면 타이머도 계속 가야하기 때문에 위로 올림
        if (InputAction == null) return;

        // UGUI 클릭
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            // 버튼 Up 처리
            if (_pressed)
            {
                // Pressed at 3.0 s and ended at 3.15 s gives Click; ended at 3.3 s gives Up.
                // Moving onto UI ends the press here even if the touch is still held.
                if (Time.time - _pressedTime < 0.2f)
                    InputAction.Invoke(Define.InputEvent.Click);
                else
                    InputAction.Invoke(Define.InputEvent.Up);
                _pressed = false;
                _pressedTime = 0;
            }
        }
        else
        {
            // 키 누르는 중
            if (_action.UI.Touch.IsPressed())
            {
                // 첫 번째 누른 상태
                if (_pressed == false)
                {
                    // Down fires only on the first pressed frame; Press fires on that frame too
                    // and on every following one.
                    InputAction.Invoke(Define.InputEvent.Down);
                    _pressedTime = Time.time;
                }
                InputAction.Invoke(Define.InputEvent.Press);
                _pressed = true;
            }
            // 키 입력 해체
            else
            {
                if (_pressed)
                {
                    if (Time.time - _pressedTime < 0.2f)
                        InputAction.Invoke(Define.InputEvent.Click);
                    else
                        InputAction.Invoke(Define.InputEvent.Up);
                    _pressed = false;
                    _pressedTime = 0;
                }
            }
        }
    }

    public void Clear()
    {
        _action.Dispose();
        // Dropping the delegates removes every subscriber, so scenes and controllers must
        // subscribe again.
        InputAction = null;
        PointAction = null;
        MoveAction = null;
        JoyStick = null;
    }
}
