/*
 * Event arguments carrying one int, writable after construction.
 */
using System;

namespace com.lordazo.shaqfu.GUI.Events
{
    public class IntEventArg : EventArgs
    {
        public IntEventArg(int data)
        {
            this.IntData = data;
        }
        public int IntData { get; set; }
    }
}
