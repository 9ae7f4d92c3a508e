/*
 * Event arguments carrying one string, set by the constructor and writable afterwards.
 */
using System;

namespace com.lordazo.shaqfu.GUI.Events
{
    public class StrEventArg : EventArgs
    {
        public StrEventArg(string data)
        {
            this.StringData = data;
        }
        public string StringData { get; set; }
    }
}
