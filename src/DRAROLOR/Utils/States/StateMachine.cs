/*
 * Keeps named states and switches between them, raising StateChanging before the old state is
 * deactivated and StateChanged after the new one is activated. Both events carry the same previous
 * and next states; previous is null on the first activation.
 */
using System;
using System.Collections.Generic;

namespace com.lordazo.DRAROLOR.Utils.States
{
    /// <summary>
    /// Holds states by name; activating one deactivates the current one first. Activating the
    /// current state again does nothing.
    /// </summary>
    public class StateMachine : IStateMachine
    {
        private readonly Dictionary<string, IState> states = new Dictionary<string, IState>();

        public event EventHandler<StateEventArgs> StateChanged;
        public event EventHandler<StateEventArgs> StateChanging;

        public IState CurrentState { get; private set; }

        public int Count
        {
            get { return states.Count; }
        }

        public void AddState(IState state)
        {
            // A state whose name is already held replaces the earlier entry; CurrentState keeps
            // pointing at the object it held.
            states[state.Name] = state;
        }

        public void ActivateState(string stateName)
        {
            IState next = GetState(stateName);
            // An unknown or null name is ignored too, with no events raised.
            if (next == null || next == CurrentState)
                return;
            IState previous = CurrentState;
            if (StateChanging != null)
                StateChanging(this, new StateEventArgs(previous, next));
            if (previous != null)
                previous.Deactivate();
            // CurrentState is set only after the old state's Deactivate, so during that call the
            // old state is still current.
            CurrentState = next;
            next.Activate();
            if (StateChanged != null)
                StateChanged(this, new StateEventArgs(previous, next));
        }

        public bool HasState(string stateName)
        {
            return stateName != null && states.ContainsKey(stateName);
        }

        public IState GetState(string stateName)
        {
            IState state;
            return stateName != null && states.TryGetValue(stateName, out state) ? state : null;
        }

        public bool IsCurrentState(string stateName)
        {
            return CurrentState != null && CurrentState.Name == stateName;
        }
    }
}
