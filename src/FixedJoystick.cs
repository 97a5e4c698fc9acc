using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Adds nothing to Joystick and uses the base behaviour unchanged.
/// </summary>
public class FixedJoystick : Joystick { }
