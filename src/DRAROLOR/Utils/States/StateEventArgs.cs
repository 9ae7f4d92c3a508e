using System;

namespace com.lordazo.DRAROLOR.Utils.States
{
    /// <summary>
    /// The state a state machine leaves and the one it enters.
    /// </summary>
    public class StateEventArgs : EventArgs
    {
        public StateEventArgs(IState previousState, IState newState)
        {
            PreviousState = previousState;
            NewState = newState;
        }

        public IState PreviousState { get; private set; }
        public IState NewState { get; private set; }
    }
}
