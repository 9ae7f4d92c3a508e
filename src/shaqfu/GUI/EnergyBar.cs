/*
 * Shows energy as a row of segments, each driven by an Animator on one target graphic. Every
 * refresh sets "IsActive" on the first count*CurrentEnergy/MaxEnergy segments, truncated, and
 * passes AvatarIndex as "Shaqtus". Refreshes happen on Start, on OnEnable, on Invalidate and when
 * AvatarIndex changes; setting CurrentEnergy or MaxEnergy alone does not redraw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    public class EnergyBar : MonoBehaviour
    {
        [SerializeField]
        private List<Graphic> _targetGraphics;

        private List<Animator> animators;

        private int avatarIndex;

        public float CurrentEnergy { get; set; }

        public float MaxEnergy { get; set; }

        public int AvatarIndex
        {
            get { return avatarIndex; }
            set
            {
                // Setting the same value skips the redraw.
                if (value == avatarIndex)
                {
                    return;
                }
                avatarIndex = value;
                Invalidate();
            }
        }
        
        public void Invalidate()
        {
            UpdateVisuals();
        }

        public void Start()
        {
            UpdateVisuals();
        }

        public void OnEnable()
        {
            UpdateVisuals();
        }

        private void UpdateVisuals()
        {
            // Animators are cached on the first refresh, so later changes to _targetGraphics are
            // not picked up.
            if (null == animators)
            {
                animators = new List<Animator>(_targetGraphics.Count);
                for (var i = 0; i < _targetGraphics.Count; i++)
                {
                    animators.Add(_targetGraphics[i].gameObject.GetComponent<Animator>());
                }
            }

            for (var i = 0; i < animators.Count; i++)
            {
                var progress = GetEnergyAmount(CurrentEnergy, MaxEnergy, animators.Count);
                var isActive = i < progress;
                animators[i].SetBool("IsActive", isActive);
                animators[i].SetInteger("Shaqtus", AvatarIndex);
            }
        }

        /// <summary>
        /// Example: 45 of 100 over 10 segments gives 4.5, truncated to 4. A full bar of 100 gives
        /// 10.
        /// </summary>
        public static int GetEnergyAmount(float value, float maxValue, int totalCount)
        {
            var energy = value / maxValue;
            return (int) (energy * totalCount);
        }
    }
}
