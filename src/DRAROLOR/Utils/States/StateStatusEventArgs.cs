using System;

namespace com.lordazo.DRAROLOR.Utils.States
{
    /// <summary>
    /// A state's status before and after a change.
    /// </summary>
    public class StateStatusEventArgs : EventArgs
    {
        public StateStatusEventArgs(StateStatusEnum prevStatus, StateStatusEnum status)
        {
            PrevStatus = prevStatus;
            Status = status;
        }

        public StateStatusEnum PrevStatus { get; private set; }
        public StateStatusEnum Status { get; private set; }
    }
}
