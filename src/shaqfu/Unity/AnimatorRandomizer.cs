using System;
using UnityEngine;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Animator randomizer is designed to randomize animations speed
    /// and some animator's float parameters to 
    /// make it alive in level (aquariom essential).
    /// </summary>
    public class AnimatorRandomizer : MonoBehaviour
    {
        /// <summary>
        /// The float parameters
        /// If there is some plane element in level (like background decoration)
        /// this parameter could destroy plane impression. 
        /// </summary>
        public FloatParam[] FloatParams;

        /// <summary>
        /// The min speed.
        /// </summary>
        public float MinSpeed = 1;
        /// <summary>
        /// The max speed.
        /// </summary>
        public float MaxSpeed = 1;

        /// <summary>
        /// This methos called on Awake.
        /// </summary>
        public void Awake()
        {
            // An Animator on the same object is required; without one the calls below throw.
            var animator = GetComponent<Animator>();
            if (FloatParams != null)
            {
                foreach (var floatParam in FloatParams)
                {
                    // Each parameter gets a value in [MinValue, MaxValue], so nearby copies don't
                    // animate in sync.
                    animator.SetFloat(floatParam.Name,
                        UnityEngine.Random.Range(floatParam.MinValue, floatParam.MaxValue));
                }
            }
            // Speed defaults to 1..1, so with defaults nothing changes.
            animator.speed = UnityEngine.Random.Range(MinSpeed, MaxSpeed);
            // Only this component is removed, after running once; the Animator keeps the values.
            Destroy(this);
        }

        /// <summary>
        /// Float parameter.
        /// </summary>
        [System.Serializable]
        public struct FloatParam
        {
            /// <summary>
            /// Name of parameters to randomize.
            /// </summary>
            public string Name;

            /// <summary>
            /// The min value.
            /// </summary>
            public float MinValue;
            /// <summary>
            /// The max value.
            /// </summary>
            public float MaxValue;
        }
    }
}
