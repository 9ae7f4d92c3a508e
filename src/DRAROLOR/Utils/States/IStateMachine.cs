using System;
namespace com.lordazo.DRAROLOR.Utils.States
{
    /// <summary>
    /// Holds states looked up by name, with one current state at a time.
    /// </summary>
    public interface IStateMachine
    {
        /// <summary>
        /// Triggered when the state changes.
        /// </summary>
        event EventHandler<StateEventArgs> StateChanged;

        /// <summary>
        /// Triggered when the state change to activating.
        /// </summary>
        event EventHandler<StateEventArgs> StateChanging;

        /// <summary>
        /// The current state of the machine.
        /// </summary>
        IState CurrentState { get; }
        
        /// <summary>
        /// Gets states count of the machine.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Add the state to the machine.
        /// </summary>
        /// <param name="state"></param>
        void AddState(IState state);

        /// <summary>
        /// Active the state by name.
        /// </summary>
        /// <param name="stateName"></param>
        void ActivateState(string stateName);

        /// <summary>
        /// Gets a value whether the machine contains the state
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        bool HasState(string stateName);

        /// <summary>
        /// Gets the state by name
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        IState GetState(string stateName);

        /// <summary>
        /// Gets a value whether the current state is the asked one.
        /// </summary>
        /// <param name="stateName"></param>
        /// <returns></returns>
        bool IsCurrentState(string stateName);
    }
}
