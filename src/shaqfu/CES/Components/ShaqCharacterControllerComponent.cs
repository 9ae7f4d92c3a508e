using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// The state of a walking character: whether it stands on the ground, which way it faces, the
    /// inputs a tutorial has locked and the input it waits for.
    /// </summary>
    public struct ShaqCharacterControllerComponent : IDefaultValueComponent
    {
        /// <summary>
        /// Height of the context prompt above the character; zero or less uses the HUD default.
        /// </summary>
        public float contextLabelOffset;

        public bool IsGrounded { get; set; }
        public bool LookAtRight { get; set; }
        public string ExpectedInput { get; set; }
        public List<string> LockedInputs { get; set; }

        /// <summary>
        /// A character is placed on the ground when it enters the level, with no input locked.
        /// </summary>
        public void ApplyDefault(int entityIndex = -1)
        {
            if (LockedInputs == null)
            {
                LockedInputs = new List<string>();
            }
            else
            {
                LockedInputs.Clear();
            }
            ExpectedInput = null;
            IsGrounded = true;
        }

        public void LockInput(string inputName)
        {
            if (LockedInputs == null)
            {
                LockedInputs = new List<string>();
            }
            if (!LockedInputs.Contains(inputName))
            {
                LockedInputs.Add(inputName);
            }
        }

        public void UnlockInput(string inputName)
        {
            if (LockedInputs != null)
            {
                LockedInputs.Remove(inputName);
            }
        }
    }
}
