// Stand-in for Unity's Animator (Unity is not on these machines): the parameters that the
// controller asset would hold, and clips that play through when a bool parameter turns true,
// sending their events to the object by SendMessage at their times.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public AnimatorControllerParameterType type { get; internal set; }
    }

    public class Animator : Behaviour
    {
        private readonly List<AnimatorControllerParameter> _parameters = new List<AnimatorControllerParameter>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly Dictionary<string, (float time, string message)[]> _clips = new Dictionary<string, (float, string)[]>();
        private string _playing;
        private float _clipTime;

        public AnimatorControllerParameter[] parameters => _parameters.ToArray();

        /// <summary>Host-facing: a parameter of the controller asset.</summary>
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            _parameters.Add(new AnimatorControllerParameter { name = name, type = type });
            _values[name] = type == AnimatorControllerParameterType.Float ? 0f : type == AnimatorControllerParameterType.Int ? 0 : false;
        }

        /// <summary>Host-facing: the clip that plays when the bool parameter turns true, with its events.</summary>
        public void AddClip(string boolParameter, params (float time, string message)[] events) => _clips[boolParameter] = events;

        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
        public int GetInteger(string name) => Get<int>(name);
        public void SetFloat(string name, float value) => _values[name] = value;
        public void SetInteger(string name, int value) => _values[name] = value;
        public void SetTrigger(string name) => _values[name] = true;
        public void ResetTrigger(string name) => _values[name] = false;
        public void SetBool(string name, bool value)
        {
            if (value && !GetBool(name) && _clips.ContainsKey(name))
            {
                _playing = name;
                _clipTime = 0f;
            }
            _values[name] = value;
        }

        T Get<T>(string name) => _values.TryGetValue(name, out object v) ? (T)v : default;

        private void AnimationStep()
        {
            if (_playing == null) return;
            var events = _clips[_playing];
            float from = _clipTime;
            _clipTime += Time.deltaTime;
            if (_clipTime >= events.Last().time) _playing = null;
            foreach (var e in events.Where(e => e.time > from && e.time <= _clipTime)) SendMessage(e.message);
        }
    }
}
