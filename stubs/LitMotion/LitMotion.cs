// Stand-in for LitMotion (LitMotion, LitMotion.Extensions): a motion runs over game time from its
// creation and calls its binding every frame with the eased value, ending on its end value; a
// punch shakes around its start value, dying away, and ends on it.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace LitMotion
{
    /// <summary>
    /// Only linear and OutQuad exist in this stub, while LitMotion's Ease offers many more curves.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
    }

    public struct MotionHandle
    {
        internal int Id;

        public void Cancel() => Engine.CancelMotion(Id);
    }

    public class CompositeMotionHandle
    {
        private readonly List<MotionHandle> _handles = new List<MotionHandle>();

        public void Add(MotionHandle handle) => _handles.Add(handle);

        public void Cancel()
        {
            foreach (var handle in _handles) handle.Cancel();
            _handles.Clear();
        }
    }

    public struct MotionBuilder<TValue>
    {
        private readonly Func<float, TValue> _value;
        private readonly float _duration;
        private Ease _ease;

        internal MotionBuilder(Func<float, TValue> value, float duration)
        {
            _value = value;
            _duration = duration;
            _ease = Ease.Linear;
        }

        public MotionBuilder<TValue> WithEase(Ease ease)
        {
            _ease = ease;
            return this;
        }

        public MotionHandle Bind(Action<TValue> action)
        {
            var (value, ease) = (_value, _ease);
            return new MotionHandle { Id = Engine.AddMotion(t => action(value(ease == Ease.OutQuad ? 1 - (1 - t) * (1 - t) : t)), _duration) };
        }
    }

    public static class LMotion
    {
        public static MotionBuilder<float> Create(float from, float to, float duration) =>
            new MotionBuilder<float>(t => Mathf.Lerp(from, to, t), duration);

        public static class Punch
        {
            /// <summary>
            /// The swing count is fixed at ten and the fall-off is linear here, while LitMotion's
            /// punch lets its frequency and damping be set.
            /// </summary>
            public static MotionBuilder<float> Create(float startValue, float strength, float duration) =>
                new MotionBuilder<float>(t => startValue + strength * Shake(t), duration);

            public static MotionBuilder<Vector3> Create(Vector3 startValue, Vector3 strength, float duration) =>
                new MotionBuilder<Vector3>(t => startValue + strength * Shake(t), duration);

            /// <summary>Ten swings that die away to nothing at the end.</summary>
            private static float Shake(float t) => Mathf.Sin(t * 10 * 2 * Mathf.PI) * (1 - t);
        }
    }
}

namespace LitMotion.Extensions
{
    public static class LitMotionTransformExtensions
    {
        public static MotionHandle BindToLocalScaleXYZ(this MotionBuilder<float> builder, Transform transform) =>
            builder.Bind(value => transform.localScale = new Vector3(value, value, value));
    }

    public static class LitMotionTextMeshProExtensions
    {
        public static MotionHandle BindToTMPCharPosition(this MotionBuilder<Vector3> builder, TMP_Text text, int charIndex) =>
            builder.Bind(value => text.SetCharOffset(charIndex, value));
    }
}
