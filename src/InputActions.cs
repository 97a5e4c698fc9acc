using System;
using UnityEngine.InputSystem;

/// <summary>
/// The class the Input System generates from the game's input actions asset, written plainly: one
/// UI map with the pointer's position (Point) and press (Touch).
/// </summary>
public class InputActions : IDisposable
{
    public UIActions UI { get; } = new UIActions();

    public void Dispose()
    {
        UI.Point.Dispose();
        UI.Touch.Dispose();
    }

    public class UIActions
    {
        public InputAction Point { get; } = new InputAction("Point", "<Pointer>/position");
        public InputAction Touch { get; } = new InputAction("Touch", "<Pointer>/press");

        public void Enable()
        {
            Point.Enable();
            Touch.Enable();
        }
    }
}
