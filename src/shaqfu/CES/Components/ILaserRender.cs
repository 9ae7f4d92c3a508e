/*
 * Lets code place a laser by giving source and target points.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public interface ILaserRender
    {
        void SetPosition(Vector3 source, Vector3 target);
    }
}
