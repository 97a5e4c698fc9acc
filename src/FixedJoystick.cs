using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Adds nothing to VirtualJoystick and uses the base behaviour unchanged.
/// </summary>
public class FixedJoystick : VirtualJoystick { }
