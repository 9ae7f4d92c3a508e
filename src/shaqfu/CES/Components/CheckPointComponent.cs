/*
 * Plain checkpoint state: an index plus activation and display flags.
 */
using System;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct CheckPointComponent
    {
        public int Index { get; set; }
        public bool Activated { get; set; }

        public string CompletedZone { get; set; }
        public bool WasShowed { get; set; }
    }
}
