using System;

namespace com.lordazo.DRAROLOR.Utils.Actions.Flow
{
    /// <summary>
    /// The action of a flow that started or finished.
    /// </summary>
    public class FlowEventArgs : EventArgs
    {
        public FlowEventArgs(IAction action)
        {
            Action = action;
        }

        public IAction Action { get; private set; }
    }
}
