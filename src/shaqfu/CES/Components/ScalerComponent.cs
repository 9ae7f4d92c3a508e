/*
 * Holds a start and end scale built from per-axis fields, plus a timer that returns to the
 * configured time whenever the pair is set or swapped. The vectors stay zero until ApplyDefault or
 * ApplyCustom sets them.
 */
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    public struct ScalerComponent : IDefaultValueComponent
    {
        public float scaleFromX;
        public float scaleFromY;
        public float scaleFromZ;

        public float scaleToX;
        public float scaleToY;
        public float scaleToZ;

        public bool disabled;
        public float time;

        public float Timer { get; set; }
        public Vector3 OrigScale { get; private set; }
        public Vector3 ScaleFrom { get; private set; }
        public Vector3 ScaleTo { get; private set; }

        public bool IsDisabled;
        public bool IsCreated { get; set; }

        public bool IsInverted;


        public void ApplyDefault(int entityIndex = -1)
        {
            IsDisabled = disabled;
            IsInverted = false;

            Timer = time;
            ScaleFrom = new Vector3(scaleFromX, scaleFromY, scaleFromZ);
            ScaleTo = new Vector3(scaleToX, scaleToY, scaleToZ);
            // OrigScale keeps the start scale. InvertScale swaps the pair but leaves OrigScale, so
            // it still holds the start from before the inversion.
            OrigScale = ScaleFrom;
            IsCreated = true;
        }

        /// <summary>
        /// Replaces the pair without touching IsDisabled or IsCreated.
        /// </summary>
        public void ApplyCustom(Vector3 scaleFrom, Vector3 scaleTo)
        {
            Timer = time;
            IsInverted = false;
            ScaleFrom = scaleFrom;
            ScaleTo = scaleTo;
            OrigScale = ScaleFrom;
        }

        public void InvertScale()
        {
            Timer = time;
            IsInverted = true;
            Vector3 from = ScaleFrom;
            ScaleFrom = ScaleTo;
            ScaleTo = from;
        }
    }
}
