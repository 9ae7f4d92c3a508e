/*
 * Holds an exclamation and a countdown value.
 */
using System;

using com.lordazo.shaqfu.Model;

using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ExclamationComponent
    {
        public ExclamationData Exclamation { get; set; }
        public float Timer { get; set; }

        /// <summary>
        /// The timer is a random float between minTime and maxTime. With null, the exclamation is
        /// cleared but Timer keeps its old value.
        /// </summary>
        public void Setup(ExclamationData exclamation)
        {
            Exclamation = exclamation;
            if (exclamation != null)
            {
                Timer = UnityEngine.Random.Range(exclamation.minTime, exclamation.maxTime);
            }
        }
    }
}
