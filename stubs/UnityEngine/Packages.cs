// Stand-in for the Unity packages the game's scripts use (Unity is not on these machines): the
// Input System's InputAction on the one pointer that the host sets, Visual Scripting's
// GetOrAddComponent, and the UI Toolkit namespace that three scripts import.
using System;

namespace UnityEngine.InputSystem
{
    public class InputAction : IDisposable
    {
        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            this.binding = binding;
        }
        public string name { get; }
        public string binding { get; }
        public bool enabled { get; private set; }
        public void Enable() => enabled = true;
        public void Dispose() => enabled = false;

        /// <summary>The pointer's position.</summary>
        public TValue ReadValue<TValue>() where TValue : struct =>
            enabled && Engine.PointerPosition is TValue position ? position : default;
        /// <summary>Whether the pointer is pressed.</summary>
        public bool IsPressed() => enabled && Engine.PointerPressed;
    }
}

namespace Unity.VisualScripting
{
    using UnityEngine;

    public static class ComponentHolderProtocol
    {
        public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component =>
            gameObject.TryGetComponent(out T component) ? component : gameObject.AddComponent<T>();
    }
}

namespace UnityEngine.UIElements
{
    /// <summary>Holds the namespace; nothing uses it.</summary>
    public class VisualElement { }
}
