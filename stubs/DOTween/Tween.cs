// Stand-in for the DOTween plug-in's tween types (DG.Tweening): not the plug-in, a plain replacement so the scripts run on .NET.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T i_Value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T i_Value);

    /// <summary>Easing curves. Unset behaves as OutQuad, the default.</summary>
    public enum Ease
    {
        Unset, Linear, OutQuad, InOutQuad, OutBack
    }

    /// <summary>How a looping tween starts its next loop.</summary>
    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>An animation on game time: its clock runs the delay, then loops of Duration each.</summary>
    public abstract class Tween
    {
        internal object m_Id;
        internal object m_Target;
        internal float m_Delay;
        internal float m_Duration;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Relative;
        internal TweenCallback m_OnStart;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnStepComplete;
        internal bool m_Active = true;
        internal bool m_Started;
        internal bool m_Completed;
        internal double m_Time;
        private int m_LoopsDone;

        internal Tween()
        {
            DOTween.Register(this);
        }

        internal float FullDuration => m_Delay + m_Duration * Math.Max(1, m_Loops);

        internal abstract void Startup();

        /// <summary>Sets the value at i_Position seconds into one loop (0..Duration).</summary>
        internal abstract void Apply(double i_Position);

        /// <summary>Stops the tween; with i_Complete it first goes to its end.</summary>
        public void Kill(bool i_Complete = false)
        {
            if (m_Active)
            {
                if (i_Complete)
                {
                    Complete();
                }

                m_Active = false;
            }
        }

        /// <summary>Goes to the end of the last loop (of the current loop when it loops forever).</summary>
        public void Complete()
        {
            if (!m_Active || m_Completed)
            {
                return;
            }

            if (m_Loops >= 0)
            {
                Goto(double.MaxValue);
                return;
            }

            Goto(Math.Max(m_Time, m_Delay));
            if (m_Active)
            {
                Apply(loopEnd(m_LoopsDone));
            }
        }

        internal bool IsTargetGone => m_Target is UnityEngine.Object obj && obj == null;

        internal void Goto(double i_Time)
        {
            if (!m_Active)
            {
                return;
            }

            if (IsTargetGone)
            {
                m_Active = false;
                return;
            }

            bool rewound = i_Time < m_Time;
            m_Time = i_Time;
            if (!m_Started)
            {
                if (i_Time < m_Delay)
                {
                    return;
                }

                m_Started = true;
                Startup();
                m_OnStart?.Invoke();
                if (!m_Active)
                {
                    return;
                }
            }

            double time = Math.Max(0, i_Time - m_Delay);
            int loops = m_Loops < 0 ? int.MaxValue : m_Loops;
            int done = loops;
            double position = 0;
            if (m_Duration > 0f)
            {
                done = (int)Math.Min(loops, Math.Floor(time / m_Duration + 1e-6));
                position = Math.Max(0, time - (double)done * m_Duration);
            }
            else if (m_Loops < 0)
            {
                done = 0;
            }

            if (rewound)
            {
                m_LoopsDone = done;
                m_Completed = false;
            }

            for (; m_LoopsDone < done && m_Active; m_LoopsDone++)
            {
                Apply(loopEnd(m_LoopsDone));
                m_OnStepComplete?.Invoke();
            }

            if (!m_Active)
            {
                return;
            }

            if (done >= loops)
            {
                if (!m_Completed)
                {
                    m_Completed = true;
                    m_OnComplete?.Invoke();
                }

                return;
            }

            Apply(m_LoopType == LoopType.Yoyo && done % 2 == 1 ? m_Duration - position : position);
        }

        private double loopEnd(int i_Loop)
        {
            return m_LoopType == LoopType.Yoyo && i_Loop % 2 == 1 ? 0 : m_Duration;
        }
    }

    /// <summary>A tween that drives one value from a start to an end with an ease.</summary>
    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
        }

        internal override void Apply(double i_Position)
        {
            float fraction = m_Duration > 0f ? (float)(i_Position / m_Duration) : 1f;
            Evaluate(Easing.Evaluate(m_Ease, fraction));
        }

        /// <summary>Sets the value for the eased fraction (0 = start, 1 = end).</summary>
        internal abstract void Evaluate(float i_Fraction);
    }

    /// <summary>A group of tweens placed on one time line.</summary>
    public sealed class Sequence : Tween
    {
        private readonly List<(float At, Tween Tween)> m_Items = new List<(float At, Tween Tween)>();

        internal Sequence()
        {
            m_Ease = Ease.Linear;
        }

        /// <summary>Plays i_Tween from i_AtPosition seconds of this sequence on; the sequence now drives it.</summary>
        public Sequence Insert(float i_AtPosition, Tween i_Tween)
        {
            DOTween.s_Tweens.Remove(i_Tween);
            m_Items.Add((i_AtPosition, i_Tween));
            m_Duration = Math.Max(m_Duration, i_AtPosition + i_Tween.FullDuration);
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(double i_Position)
        {
            foreach ((float at, Tween tween) in m_Items)
            {
                tween.Goto(i_Position - at);
            }
        }
    }

    /// <summary>Tweens a value of type T read by a getter (or given) and written by a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> m_Getter;
        private readonly DOSetter<T> m_Setter;
        private readonly Func<T, T, float, T> m_Lerp;
        private readonly Func<T, T, T> m_Add;
        private readonly T m_Given;
        private T m_Start;
        private T m_End;

        /// <summary>Optional: the real end from the start and the given end (shortest rotation).</summary>
        internal Func<T, T, T> m_FixEnd;

        internal ValueTweener(DOGetter<T> i_Getter, DOSetter<T> i_Setter, T i_Start, T i_End, float i_Duration,
            Func<T, T, float, T> i_Lerp, Func<T, T, T> i_Add, object i_Target)
        {
            m_Getter = i_Getter;
            m_Setter = i_Setter;
            m_Start = i_Start;
            m_Given = i_End;
            m_Duration = i_Duration;
            m_Lerp = i_Lerp;
            m_Add = i_Add;
            m_Target = i_Target;
        }

        internal override void Startup()
        {
            if (m_Getter != null)
            {
                m_Start = m_Getter();
            }

            m_End = m_Relative ? m_Add(m_Start, m_Given) : m_FixEnd != null ? m_FixEnd(m_Start, m_Given) : m_Given;
        }

        internal override void Evaluate(float i_Fraction)
        {
            m_Setter(i_Fraction == 1f ? m_End : i_Fraction == 0f ? m_Start : m_Lerp(m_Start, m_End, i_Fraction));
        }
    }

    /// <summary>
    /// Shakes a local position along random offsets (each about opposite the last, give or take the
    /// randomness in degrees), shrinking to nothing when fading out; it ends back at the start.
    /// </summary>
    internal sealed class ShakeTweener : Tweener
    {
        private readonly Transform m_Transform;
        private readonly float m_Strength;
        private readonly int m_Vibrato;
        private readonly float m_Randomness;
        private readonly bool m_Snapping;
        private readonly bool m_FadeOut;
        private Vector3 m_Origin;
        private Vector3[] m_Points;

        internal ShakeTweener(Transform i_Transform, float i_Duration, float i_Strength, int i_Vibrato, float i_Randomness,
            bool i_Snapping, bool i_FadeOut)
        {
            m_Transform = i_Transform;
            m_Target = i_Transform;
            m_Duration = i_Duration;
            m_Strength = i_Strength;
            m_Vibrato = i_Vibrato;
            m_Randomness = i_Randomness;
            m_Snapping = i_Snapping;
            m_FadeOut = i_FadeOut;
            m_Ease = Ease.Linear;
        }

        internal override void Startup()
        {
            m_Origin = m_Transform.localPosition;
            int count = Math.Max(2, (int)(m_Vibrato * m_Duration));
            m_Points = new Vector3[count];
            double angle = DOTween.s_Random.NextDouble() * 360.0;
            for (int i = 0; i < count - 1; i++)
            {
                angle += 180.0 + (DOTween.s_Random.NextDouble() * 2.0 - 1.0) * m_Randomness;
                float strength = m_FadeOut ? m_Strength * (1f - (float)i / (count - 1)) : m_Strength;
                double radians = angle * Math.PI / 180.0;
                m_Points[i] = new Vector3((float)Math.Cos(radians) * strength, (float)Math.Sin(radians) * strength, 0f);
            }

            m_Points[count - 1] = new Vector3(0f, 0f, 0f);
        }

        internal override void Evaluate(float i_Fraction)
        {
            int count = m_Points.Length;
            float scaled = Math.Clamp(i_Fraction, 0f, 1f) * count;
            int index = Math.Min((int)scaled, count - 1);
            Vector3 from = index == 0 ? new Vector3(0f, 0f, 0f) : m_Points[index - 1];
            Vector3 offset = from + (m_Points[index] - from) * (scaled - index);
            Vector3 position = m_Origin + offset;
            if (m_Snapping)
            {
                position = new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z));
            }

            m_Transform.localPosition = position;
        }
    }

    /// <summary>The ease curves: fraction of time in, fraction of the way out.</summary>
    internal static class Easing
    {
        private const float k_Back = 1.70158f;

        internal static float Evaluate(Ease i_Ease, float t)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }

            float u = 1f - t;
            switch (i_Ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case Ease.OutBack: return 1f - u * u * ((k_Back + 1f) * u - k_Back);
                default: return 1f - u * u;
            }
        }
    }
}
