// Stand-in for CommonUI's easing kinds (CommonUI.Action): the one enum that every action's int TransitionsType takes, and the easing curves.
using System;

namespace CommonUI.Action
{
    /// <summary>
    /// Easing curve of an action. The code spells the same curves in many ways; every spelling it uses
    /// is here as an alias of one value. Actions hold it as an int (<c>action.TransitionsType = 5</c>).
    /// </summary>
    public enum TransitionsType
    {
        Linear = 0,
        LINEAR = 0,
        EASE_TWEEN = 0,
        type5 = 5,
        type6 = 6,

        EaseIn = 1,
        EASE_IN = 1,
        EASEIN = 1,
        easeIn = 1,
        strongEaseIn = 1,

        EaseOut = 2,
        EASE_OUT = 2,
        Decelerate = 2,
        strongEaseOut = 2,

        EaseInOut = 3,
        EASE_IN_OUT = 3,
        EASE_IN_OUT_QUAD = 3,
        EaseInOutQuad = 3,

        BackIn = 4,
        BACK_IN = 4,
        BACKIN = 4,
        BackEaseIn = 4,
        Back_EaseIn = 4,
        EASE_BACKIN = 4,
        TT_BACK_IN = 4,
        easeInBack = 4,
        kActionTransitionBackIn = 4,
        SpringIn = 4,
        JAUNT_IN = 4,

        BackOut = 5,
        BACK_OUT = 5,
        BACKOUT = 5,
        BackEaseOut = 5,
        Back_EaseOut = 5,
        BACK_EASEOUT = 5,
        BACK_EASE_OUT = 5,
        EASE_BACKOUT = 5,
        EASE_OUT_BACK = 5,
        TT_BACK_OUT = 5,
        EaseOutBack = 5,
        easeOutBack = 5,
        Back = 5,
        SpringOut = 5,

        ElasticOut = 6,
        ELASTIC_OUT = 6,
        ELASTIC_EASEOUT = 6,
        ELASTIC_EASE_OUT = 6,
        EASE_OUT_ELASTIC = 6,
        EaseOutElastic = 6,
        Elastic_EaseOut = 6,
        kActionTransitionElasticOut = 6,

        BounceOut = 7,
        Bounce = 7,
        EASE_OUT_BOUNCE = 7,
        BOUNCE_EaseOut = 7,

        ElasticIn = 8,
        ELASTIC_IN = 8,
        EASE_IN_ELASTIC = 8,

        BounceIn = 9,
        EASE_IN_BOUNCE = 9,

        BackInOut = 10,
        Back_EaseInOut = 10,
        EASE_IN_OUT_BACK = 10,

        ElasticInOut = 11,
        ELASTICINOUT = 11,
        ELASTIC_INOUT = 11,

        SineInOut = 12,
        SINE_IN_OUT = 12,
        SINE_EASE_IN_OUT = 12,

        SineOut = 13,
        SINE_OUT = 13,
        EaseOutSine = 13,

        ExpoIn = 14,
        ExpoEaseIn = 14,
        EXPONENTIAL_EASEIN = 14,
        TRANS_EXPONENTIAL_EASE_IN = 14,

        ExpoOut = 15,
        ExpoEaseOut = 15,
        TRANS_EXPONENTIAL_EASE_OUT = 15,
        FADE_OUT = 15,

        ExpoInOut = 16,
        EASE_IN_OUT_EXPO = 16,

        CubicIn = 17,
        EaseInCubic = 17,

        CubicOut = 18,
        easeOutCubic = 18,

        QuinticIn = 19,
        Quintic = 19,
        Quint = 19,
        TT_QuinticEaseIn = 19,

        CircOut = 20,
        CIRCOUT = 20,

        Shake = 21,
        shake = 21,
    }

    /// <summary>The easing curves: value at time ratio t (0..1) for a TransitionsType.</summary>
    public static partial class Transitions
    {
        public static float GetTransitionValue(int type, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            const float s = 1.70158f;
            switch ((TransitionsType)type)
            {
                case TransitionsType.EaseIn:
                    return t * t;
                case TransitionsType.EaseOut:
                    return t * (2 - t);
                case TransitionsType.EaseInOut:
                    return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                case TransitionsType.BackIn:
                    return t * t * ((s + 1) * t - s);
                case TransitionsType.BackOut:
                    {
                        float u = t - 1;
                        return u * u * ((s + 1) * u + s) + 1;
                    }
                case TransitionsType.BackInOut:
                    return t < 0.5f ? GetTransitionValue((int)TransitionsType.BackIn, t * 2) / 2 : 0.5f + GetTransitionValue((int)TransitionsType.BackOut, t * 2 - 1) / 2;
                case TransitionsType.ElasticOut:
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * (2 * Math.PI) / 0.3) + 1);
                case TransitionsType.ElasticIn:
                    return 1f - GetTransitionValue((int)TransitionsType.ElasticOut, 1 - t);
                case TransitionsType.ElasticInOut:
                    return t < 0.5f ? GetTransitionValue((int)TransitionsType.ElasticIn, t * 2) / 2 : 0.5f + GetTransitionValue((int)TransitionsType.ElasticOut, t * 2 - 1) / 2;
                case TransitionsType.BounceOut:
                    return BounceOut(t);
                case TransitionsType.BounceIn:
                    return 1f - BounceOut(1 - t);
                case TransitionsType.SineInOut:
                    return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
                case TransitionsType.SineOut:
                    return (float)Math.Sin(t * Math.PI / 2);
                case TransitionsType.ExpoIn:
                    return (float)Math.Pow(2, 10 * (t - 1));
                case TransitionsType.ExpoOut:
                    return (float)(1 - Math.Pow(2, -10 * t));
                case TransitionsType.ExpoInOut:
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (float)(2 - Math.Pow(2, -20 * t + 10)) / 2;
                case TransitionsType.CubicIn:
                    return t * t * t;
                case TransitionsType.CubicOut:
                    {
                        float u = t - 1;
                        return u * u * u + 1;
                    }
                case TransitionsType.QuinticIn:
                    return t * t * t * t * t;
                case TransitionsType.CircOut:
                    return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case TransitionsType.Shake:
                    return (float)(t + Math.Sin(t * Math.PI * 6) * (1 - t) * 0.3);
                default:
                    return t;
            }
        }

        private static float BounceOut(float t)
        {
            if (t < 1 / 2.75f)
            {
                return 7.5625f * t * t;
            }
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
