// Stand-in for the DOTween plug-in's entry points (DG.Tweening): not the plug-in, a plain replacement so the scripts run on .NET.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Creates and controls tweens; a hidden persistent object updates them every frame.</summary>
    public static class DOTween
    {
        private const int k_Seed = 12345;
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        internal static System.Random s_Random = new System.Random(k_Seed);
        private static DOTweenRunner s_Runner;

        static DOTween()
        {
            Engine.ResetStandIns += reset;
        }

        /// <summary>Tweens a float read by i_Getter and written by i_Setter to i_EndValue.</summary>
        public static Tweener To(DOGetter<float> i_Getter, DOSetter<float> i_Setter, float i_EndValue, float i_Duration)
        {
            return Values.Float(i_Getter, i_Setter, i_EndValue, i_Duration, null);
        }

        /// <summary>Tweens a float from i_StartValue to i_EndValue, passing each value to i_Setter.</summary>
        public static Tweener To(DOSetter<float> i_Setter, float i_StartValue, float i_EndValue, float i_Duration)
        {
            return new ValueTweener<float>(null, i_Setter, i_StartValue, i_EndValue, i_Duration, Values.s_FloatLerp, (a, b) => a + b, null);
        }

        /// <summary>An empty sequence to Insert tweens into.</summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the tweens whose id or target is i_IdOrTarget; returns how many.</summary>
        public static int Kill(object i_IdOrTarget, bool i_Complete = false)
        {
            return i_IdOrTarget == null ? 0 : killWhere(t => Equals(t.m_Id, i_IdOrTarget) || Equals(t.m_Target, i_IdOrTarget), i_Complete);
        }

        /// <summary>Kills every tween; returns how many.</summary>
        public static int KillAll()
        {
            return killWhere(t => true, false);
        }

        internal static int KillTarget(object i_Target, bool i_Complete)
        {
            return killWhere(t => Equals(t.m_Target, i_Target), i_Complete);
        }

        private static int killWhere(Func<Tween, bool> i_Match, bool i_Complete)
        {
            int count = 0;
            foreach (Tween tween in s_Tweens.ToArray())
            {
                if (tween.m_Active && i_Match(tween))
                {
                    tween.Kill(i_Complete);
                    count++;
                }
            }

            s_Tweens.RemoveAll(t => !t.m_Active);
            return count;
        }

        internal static void Register(Tween i_Tween)
        {
            if (s_Runner == null)
            {
                GameObject runner = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(runner);
                s_Runner = runner.AddComponent<DOTweenRunner>();
            }

            s_Tweens.Add(i_Tween);
        }

        /// <summary>Advances every tween by i_Delta; finished ones go (tweens made meanwhile wait a frame).</summary>
        internal static void Step(float i_Delta)
        {
            foreach (Tween tween in s_Tweens.ToArray())
            {
                tween.Goto(tween.m_Time + i_Delta);
                if (tween.m_Completed)
                {
                    tween.m_Active = false;
                }
            }

            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        private static void reset()
        {
            foreach (Tween tween in s_Tweens)
            {
                tween.m_Active = false;
            }

            s_Tweens.Clear();
            s_Runner = null;
            s_Random = new System.Random(k_Seed);
        }
    }

    /// <summary>The hidden object's script: steps the tweens once per frame with Time.deltaTime.</summary>
    internal sealed class DOTweenRunner : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(Time.deltaTime);
        }
    }

    /// <summary>Tweens that drive no object of their own.</summary>
    public static class DOVirtual
    {
        /// <summary>Calls i_Callback after i_Delay seconds.</summary>
        public static Tween DelayedCall(float i_Delay, TweenCallback i_Callback)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.m_Duration = i_Delay;
            sequence.m_OnStepComplete = i_Callback;
            return sequence;
        }

        /// <summary>Tweens a float from i_From to i_To, passing each value to i_OnUpdate.</summary>
        public static Tweener Float(float i_From, float i_To, float i_Duration, TweenCallback<float> i_OnUpdate)
        {
            return DOTween.To(x => i_OnUpdate(x), i_From, i_To, i_Duration);
        }
    }

    /// <summary>Chain settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T i_Tween, Ease i_Ease) where T : Tween
        {
            i_Tween.m_Ease = i_Ease;
            return i_Tween;
        }

        /// <summary>i_Loops = -1 loops forever; 0 counts as 1.</summary>
        public static T SetLoops<T>(this T i_Tween, int i_Loops) where T : Tween
        {
            i_Tween.m_Loops = i_Loops < 0 ? -1 : Math.Max(1, i_Loops);
            return i_Tween;
        }

        public static T SetLoops<T>(this T i_Tween, int i_Loops, LoopType i_LoopType) where T : Tween
        {
            i_Tween.m_LoopType = i_LoopType;
            return i_Tween.SetLoops(i_Loops);
        }

        public static T SetId<T>(this T i_Tween, object i_Id) where T : Tween
        {
            i_Tween.m_Id = i_Id;
            return i_Tween;
        }

        public static T SetTarget<T>(this T i_Tween, object i_Target) where T : Tween
        {
            i_Tween.m_Target = i_Target;
            return i_Tween;
        }

        public static T SetDelay<T>(this T i_Tween, float i_Delay) where T : Tween
        {
            i_Tween.m_Delay = i_Delay;
            return i_Tween;
        }

        /// <summary>The end value becomes start + the given end value.</summary>
        public static T SetRelative<T>(this T i_Tween) where T : Tween
        {
            i_Tween.m_Relative = true;
            return i_Tween;
        }

        /// <summary>Called once the delay is over, after the start values are read.</summary>
        public static T OnStart<T>(this T i_Tween, TweenCallback i_Action) where T : Tween
        {
            i_Tween.m_OnStart = i_Action;
            return i_Tween;
        }

        /// <summary>Called after the last loop (never for endless loops).</summary>
        public static T OnComplete<T>(this T i_Tween, TweenCallback i_Action) where T : Tween
        {
            i_Tween.m_OnComplete = i_Action;
            return i_Tween;
        }

        /// <summary>Called at the end of every loop.</summary>
        public static T OnStepComplete<T>(this T i_Tween, TweenCallback i_Action) where T : Tween
        {
            i_Tween.m_OnStepComplete = i_Action;
            return i_Tween;
        }
    }

    /// <summary>Shortcut tweens on Unity objects; the object is the tween's target.</summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform i_Transform, Vector3 i_EndValue, float i_Duration)
        {
            return Values.Vector(() => i_Transform.position, v => i_Transform.position = v, i_EndValue, i_Duration, i_Transform);
        }

        public static Tweener DOMoveX(this Transform i_Transform, float i_EndValue, float i_Duration)
        {
            return moveAxis(i_Transform, false, 0, i_EndValue, i_Duration);
        }

        public static Tweener DOMoveZ(this Transform i_Transform, float i_EndValue, float i_Duration)
        {
            return moveAxis(i_Transform, false, 2, i_EndValue, i_Duration);
        }

        public static Tweener DOLocalMove(this Transform i_Transform, Vector3 i_EndValue, float i_Duration)
        {
            return Values.Vector(() => i_Transform.localPosition, v => i_Transform.localPosition = v, i_EndValue, i_Duration, i_Transform);
        }

        public static Tweener DOLocalMoveX(this Transform i_Transform, float i_EndValue, float i_Duration)
        {
            return moveAxis(i_Transform, true, 0, i_EndValue, i_Duration);
        }

        public static Tweener DOLocalMoveY(this Transform i_Transform, float i_EndValue, float i_Duration)
        {
            return moveAxis(i_Transform, true, 1, i_EndValue, i_Duration);
        }

        public static Tweener DOScale(this Transform i_Transform, Vector3 i_EndValue, float i_Duration)
        {
            return Values.Vector(() => i_Transform.localScale, v => i_Transform.localScale = v, i_EndValue, i_Duration, i_Transform);
        }

        public static Tweener DOScale(this Transform i_Transform, float i_EndValue, float i_Duration)
        {
            return i_Transform.DOScale(new Vector3(i_EndValue, i_EndValue, i_EndValue), i_Duration);
        }

        /// <summary>Turns the local Euler angles to i_EndValue by the shortest way on each axis.</summary>
        public static Tweener DOLocalRotate(this Transform i_Transform, Vector3 i_EndValue, float i_Duration)
        {
            ValueTweener<Vector3> tweener = Values.Vector(() => i_Transform.localEulerAngles, v => i_Transform.localEulerAngles = v,
                i_EndValue, i_Duration, i_Transform);
            tweener.m_FixEnd = (s, e) => new Vector3(s.x + deltaAngle(s.x, e.x), s.y + deltaAngle(s.y, e.y), s.z + deltaAngle(s.z, e.z));
            return tweener;
        }

        /// <summary>Shakes the local position by up to i_Strength, i_Vibrato shakes per second, and returns to the start.</summary>
        public static Tweener DOShakePosition(this Transform i_Transform, float i_Duration, float i_Strength = 1f, int i_Vibrato = 10,
            float i_Randomness = 90f, bool i_Snapping = false, bool i_FadeOut = true)
        {
            return new ShakeTweener(i_Transform, i_Duration, i_Strength, i_Vibrato, i_Randomness, i_Snapping, i_FadeOut);
        }

        public static Tweener DOFade(this Graphic i_Graphic, float i_EndValue, float i_Duration)
        {
            return Values.Float(() => i_Graphic.color.a, a => i_Graphic.color = Values.WithAlpha(i_Graphic.color, a), i_EndValue, i_Duration, i_Graphic);
        }

        public static Tweener DOColor(this Graphic i_Graphic, Color i_EndValue, float i_Duration)
        {
            return new ValueTweener<Color>(() => i_Graphic.color, c => i_Graphic.color = c, default, i_EndValue, i_Duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
                (a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), i_Graphic);
        }

        public static Tweener DOFade(this CanvasGroup i_Group, float i_EndValue, float i_Duration)
        {
            return Values.Float(() => i_Group.alpha, a => i_Group.alpha = a, i_EndValue, i_Duration, i_Group);
        }

        public static Tweener DOFade(this Material i_Material, float i_EndValue, float i_Duration)
        {
            return Values.Float(() => i_Material.color.a, a => i_Material.color = Values.WithAlpha(i_Material.color, a), i_EndValue, i_Duration, i_Material);
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component i_Component, bool i_Complete = false)
        {
            return DOTween.KillTarget(i_Component, i_Complete);
        }

        private static Tweener moveAxis(Transform i_Transform, bool i_Local, int i_Axis, float i_EndValue, float i_Duration)
        {
            return Values.Float(() => axis(i_Transform, i_Local, i_Axis, 0f, false), x => axis(i_Transform, i_Local, i_Axis, x, true),
                i_EndValue, i_Duration, i_Transform);
        }

        /// <summary>Reads (or with i_Write, sets) one axis of the world or local position.</summary>
        private static float axis(Transform i_Transform, bool i_Local, int i_Axis, float i_Value, bool i_Write)
        {
            Vector3 position = i_Local ? i_Transform.localPosition : i_Transform.position;
            if (!i_Write)
            {
                return i_Axis == 0 ? position.x : i_Axis == 1 ? position.y : position.z;
            }

            position = new Vector3(i_Axis == 0 ? i_Value : position.x, i_Axis == 1 ? i_Value : position.y, i_Axis == 2 ? i_Value : position.z);
            if (i_Local)
            {
                i_Transform.localPosition = position;
            }
            else
            {
                i_Transform.position = position;
            }

            return i_Value;
        }

        private static float deltaAngle(float i_From, float i_To)
        {
            return ((i_To - i_From) % 360f + 540f) % 360f - 180f;
        }
    }

    /// <summary>Interpolation and addition for the value types tweened.</summary>
    internal static class Values
    {
        internal static readonly Func<float, float, float, float> s_FloatLerp = (a, b, t) => a + (b - a) * t;

        internal static Tweener Float(DOGetter<float> i_Getter, DOSetter<float> i_Setter, float i_End, float i_Duration, object i_Target)
        {
            return new ValueTweener<float>(i_Getter, i_Setter, 0f, i_End, i_Duration, s_FloatLerp, (a, b) => a + b, i_Target);
        }

        internal static ValueTweener<Vector3> Vector(DOGetter<Vector3> i_Getter, DOSetter<Vector3> i_Setter, Vector3 i_End, float i_Duration,
            object i_Target)
        {
            return new ValueTweener<Vector3>(i_Getter, i_Setter, default, i_End, i_Duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b, i_Target);
        }

        internal static Color WithAlpha(Color i_Color, float i_Alpha)
        {
            i_Color.a = i_Alpha;
            return i_Color;
        }
    }
}
