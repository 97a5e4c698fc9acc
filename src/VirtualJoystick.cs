/// <summary>
/// Which joystick axes respond to input.
/// </summary>
public enum AxisOptions { Both, Horizontal, Vertical }

/// <summary>
/// How the joystick is placed on screen.
/// </summary>
public enum JoystickType { Fixed, Floating, Dynamic }
