using UnityEngine;

namespace com.lordazo.DRAROLOR.Utils.Vectors
{
    /// <summary>
    /// Custom interpolation.
    /// </summary>
    public interface IInterpolator
    {
        /// <summary>
        /// T value is calculated as the progress of deltaTime/totalTime
        /// /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        Vector3 Interp(float t);

        /// <summary>
        /// Point where we need to start move from.
        /// /// </summary>
        Vector3 Start { get; set; }

        /// <summary>
        /// Point where we need to end move. In case of addition we calculate it as Vector3(start, start + endPoint)
        /// /// </summary>
        Vector3 End { get; set; }

        /// <summary>
        /// Gizmo helper
        /// </summary>
        void GizmoDraw(float t);

    }
}
