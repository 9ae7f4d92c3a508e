/*
 * Holds a queue of action names for a cutscene. ApplyDefault starts with an empty queue, index -1
 * and the HUD flag off. IsDirty is left as it is.
 */
using System.Collections.Generic;

using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct CutsceneComponent : IDefaultValueComponent
    {
        public Queue<string> ActionsQueue { get; set; }
        public int CurrentActionIndex { get; set; }
        public bool LastForceShowHud { get; set; }
        public bool IsDirty { get; set; }

        public void ApplyDefault(int entityIndex = -1)
        {
            ActionsQueue = new Queue<string>();
            CurrentActionIndex = -1;
            LastForceShowHud = false;
        }
    }
}
