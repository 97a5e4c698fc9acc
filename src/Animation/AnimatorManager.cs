/*
 * Wraps a Unity Animator so its parameters are addressed by members of the enum P, matched by
 * parameter name. The constructor reads each parameter once, records its type and, for bool, float
 * and int, its current value. It also notes enum members with no parameter and parameters with no
 * member. SetValue relies on these tables: it rejects missing keys, converts the value to the
 * recorded type and skips the Animator call when the cached value already matches. GetValue
 * answers from the cache, not from the Animator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Animation
{
    /// <summary>
    /// Animator 管理器统一使用 SetValue(param,value)进行状态机的设置
    /// </summary>
    /// <typeparam name="P">状态机参数，参数名称必须和enum名称相同</typeparam>
    public class AnimatorManager<P> where P : struct, Enum
    {
        private readonly Animator animator = null;
        private readonly Dictionary<P, object> cache = new();         // 缓存Animator设置的参数值
        private readonly Dictionary<P, AnimatorControllerParameterType> types = new();//缓存Animator参数类型
        private readonly HashSet<P> missing = new();                   // 记录缺失项
        private readonly HashSet<string> extras = new();               // 记录Animator多余项
        public AnimatorManager(Animator animator)
        {
            this.animator = animator;
            // With a null animator all tables stay empty, so SetValue throws and GetValue fails
            // its type lookup with KeyNotFoundException.
            if (animator == null) return;
            this.cache.Clear();
            this.types.Clear();
            this.missing.Clear();
            this.extras.Clear();

            foreach (var param in this.animator.parameters)
            {
                // Matching is by enum member name, so renaming either side breaks the link.
                if (Enum.TryParse(param.name, out P key))
                {
                    this.types[key] = param.type;
                    // Triggers get a type entry but no cache entry.
                    switch (param.type)
                    {
                        case AnimatorControllerParameterType.Bool:
                            cache[key] = animator.GetBool(param.name);
                            break;
                        case AnimatorControllerParameterType.Float:
                            cache[key] = animator.GetFloat(param.name);
                            break;
                        case AnimatorControllerParameterType.Int:
                            cache[key] = animator.GetInteger(param.name);
                            break;
                    }
                }
                else this.extras.Add(param.name);     // 记录 Animator 多余项
            }

            // 找出缺失的枚举项
            foreach (P enumValue in Enum.GetValues(typeof(P)))
            {
                // Enum members without a parameter go here, and SetValue rejects them.
                if (!types.ContainsKey(enumValue)) missing.Add(enumValue);
            }

        }
        public void SetValue(P key, object value)
        {
            if (animator == null) throw new InvalidOperationException("Animator is null");
            if (this.missing.Contains(key)) throw new KeyNotFoundException("key is missing in animator: " + key);
            var name = key.ToString();
            var type = this.types[key];
            switch (type)
            {
                case AnimatorControllerParameterType.Bool:
                    bool b = Convert.ToBoolean(value);
                    // Any value Convert.ToBoolean accepts works; for example, 1 becomes true, and
                    // if the cache already holds true, the call returns without touching the
                    // Animator.
                    if (this.cache.TryGetValue(key, out object valueObj) && Equals(b, (bool)valueObj))
                        return; // Value unchanged, no need to set
                    animator.SetBool(name, b);
                    this.cache[key] = b;
                    break;
                case AnimatorControllerParameterType.Float:
                    float f = Convert.ToSingle(value);
                    // Nearly equal floats count as unchanged, so a very small change is dropped.
                    if (this.cache.TryGetValue(key, out valueObj) && Mathf.Approximately(f, (float)valueObj))
                        return; // Value unchanged, no need to set
                    animator.SetFloat(name, f);
                    this.cache[key] = f;
                    break;
                case AnimatorControllerParameterType.Int:
                    // Convert.ToInt32 rounds half to even, so 2.5 gives 2 and 3.5 gives 4.
                    int i = Convert.ToInt32(value);
                    if (this.cache.TryGetValue(key, out valueObj) && Equals(i, (int)valueObj))
                        return; // Value unchanged, no need to set
                    animator.SetInteger(name, i);
                    this.cache[key] = i;
                    break;
                // A true value fires the trigger, and false resets it.
                case AnimatorControllerParameterType.Trigger:
                    // 触发只设置，不缓存
                    if (Convert.ToBoolean(value))
                        animator.SetTrigger(name);
                    else
                        animator.ResetTrigger(name);
                    break;
                default:
                    break;
            }
        }

        public object GetValue(P key)
        {
            if (this.types[key] == AnimatorControllerParameterType.Trigger)
            {
                throw new InvalidOperationException("Trigger type cannot be get");
            }
            // Returns the value read at construction or last written by SetValue.
            return this.cache[key];
        }
        
    }
}
