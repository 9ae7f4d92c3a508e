/*
 * Holds one mod together with a countdown timer and copies of float, vector and rotate-target
 * values.
 */
using System;
using com.lordazo.shaqfu.CES.Components.Mods;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Structs
{
    public struct ModStruct
    {
        public IMod mod;
        public float TimeRemain;
        public float TimeInitial;
        public float FloatValueCopy;
        public Vector3 VectorCopy;
        public string RotateTargetCopy;

        public bool IsActive()
        {
            // A remaining time of zero or less counts as inactive.
            return TimeRemain > 0.0f;
        }

        public bool IsStarted()
        {
            // True while TimeRemain still equals TimeInitial within 0.001. For example, this holds
            // right after SetTime(5f) until the timer is reduced.
            return Math.Abs(TimeRemain - TimeInitial) < 0.001f;
        }

        public void SetTime(float time)
        {
            this.TimeRemain = time;
            this.TimeInitial = time;
        }
    }
}
