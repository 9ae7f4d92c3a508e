using System;
namespace com.lordazo.DRAROLOR.Utils.States
{

    /// <summary>
    /// A named state whose status runs through the StateStatusEnum values and is announced by
    /// StatusChangedEvent.
    /// </summary>
    public interface IState
    {
        /// <summary>
        /// Triggered when the state changes.
        /// </summary>
        event EventHandler<StateStatusEventArgs> StatusChangedEvent;

        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the state of the previous.
        /// </summary>
        StateStatusEnum PrevStatus { get; }
        
        /// <summary>
        /// Gets the state.
        /// </summary>
        StateStatusEnum Status { get; }
        
        /// <summary>
        /// Activate the sstate.
        /// </summary>
        void Activate();
        
        /// <summary>
        /// Deactivate the state.
        /// </summary>
        void Deactivate();
    }
}
