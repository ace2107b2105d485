// Stand-in for CandyCoded's Vector3AnimationCurve: three AnimationCurves (x, y, z) read together as a Vector3.
using UnityEngine;

namespace CandyCoded
{
    [System.Serializable]
    public struct Vector3AnimationCurve
    {
        public AnimationCurve x { get; set; }
        public AnimationCurve y { get; set; }
        public AnimationCurve z { get; set; }

        public Vector3 Evaluate(float time)
        {
            return new Vector3(EvaluateCurve(x, time), EvaluateCurve(y, time), EvaluateCurve(z, time));
        }

        // The time of the last key over the three curves.
        public float MaxTime()
        {
            return Mathf.Max(LastKeyTime(x), Mathf.Max(LastKeyTime(y), LastKeyTime(z)));
        }

        // A copy whose curves can be edited without touching these.
        public Vector3AnimationCurve Clone()
        {
            return new Vector3AnimationCurve { x = CopyCurve(x), y = CopyCurve(y), z = CopyCurve(z) };
        }

        private static float EvaluateCurve(AnimationCurve curve, float time)
        {
            return curve == null ? 0f : curve.Evaluate(time);
        }

        private static float LastKeyTime(AnimationCurve curve)
        {
            if (curve == null)
            {
                return 0f;
            }
            Keyframe[] keys = curve.keys;
            return keys.Length == 0 ? 0f : keys[keys.Length - 1].time;
        }

        private static AnimationCurve CopyCurve(AnimationCurve curve)
        {
            return curve == null ? null : new AnimationCurve(curve.keys);
        }
    }
}
