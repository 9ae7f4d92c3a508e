/*
 * Event arguments carrying one float, set by the constructor and writable afterwards.
 */
using System;

namespace com.lordazo.shaqfu.GUI.Events
{
    public class FloatEventArg : EventArgs
    {
        public FloatEventArg(float data)
        {
            this.FloatData = data;
        }
        public float FloatData { get; set; }
    }
}
