using UnityEngine;

namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// A component that works on its entity's game object.
    /// </summary>
    public interface IGameObjectComponent
    {
        GameObject GameObject { get; set; }
    }
}
