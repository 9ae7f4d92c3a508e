using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Gives the animator float parameter of an actor a random value, so that actors of one kind
    /// do not play the same animation. The range of the actor's random group (set by LevelManager
    /// from ranges) bounds the value; a new value is drawn each time the actor is enabled or its
    /// range changes.
    /// </summary>
    public class RndAnim : MonoBehaviour
    {
        /// <summary>
        /// A range of values, min included.
        /// </summary>
        [Serializable]
        public struct Range
        {
            public float min;
            public float max;
        }

        /// <summary>
        /// Name of the animator float parameter.
        /// </summary>
        public string parameterName = "Random";

        /// <summary>
        /// One range per random group.
        /// </summary>
        public List<Range> ranges;

        public float minValue;
        public float maxValue;

        private bool _applied;
        private float _appliedMin;
        private float _appliedMax;

        public void OnEnable()
        {
            _applied = false;
        }

        public void Update()
        {
            if (_applied && _appliedMin == minValue && _appliedMax == maxValue)
            {
                return;
            }

            GetComponentInChildren<Animator>().SetFloat(parameterName, UnityEngine.Random.Range(minValue, maxValue));
            _applied = true;
            _appliedMin = minValue;
            _appliedMax = maxValue;
        }
    }
}
