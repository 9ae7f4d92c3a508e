using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace com.lordazo.shaqfu.GUI
{
    /// <summary>
    /// In-game HUD: health and energy bars, alerts, hints, points and the button prompts shown over
    /// entities. SessionHUDManager drives every part of it.
    /// </summary>
    public class SessionViewController : BaseViewController
    {
        /// <summary>
        /// An alert picture named by its key (SessionHUDManager.ShowAlert(key)).
        /// </summary>
        [Serializable]
        public struct AlertItem
        {
            public string Key;
            public GameObject Value;
        }

        public Animator HudAnimator;

        public Image HealthBar;
        public Image HealthBarMid;
        public Image EnemyHealthBar;
        public Image EnemyHealthBarMid;
        public Image BossHealthBar;
        public Image BossHealthBarMid;
        public Image ShaqDash1;
        public Image ShaqDash2;
        public Image DieselEnergyBar;

        public GameObject specialMoveGameObject;
        public EnergyBar EnergyBar;

        public Text BossName;
        public Text AlertText;
        public Text GamePoints;
        public Text dialogueText;

        /// <summary>
        /// 0 the total, 1 the "(count/total)" text.
        /// </summary>
        public Text[] KillEventText;
        /// <summary>
        /// Two texts that share one parent banner.
        /// </summary>
        public Text[] HitAlert;
        /// <summary>
        /// The hint lines, all under the parent of the first.
        /// </summary>
        public Text[] hintTexts;

        public AlertItem[] alerts;

        /// <summary>
        /// Pools of prompts; the first entry of each is the template that the pool grows from.
        /// </summary>
        public List<ContextActionContainer> contextActionContainers;
        public List<ContextActionContainer> contextPowerContainers;

        public GameObject contextActionFastAttack;

        /// <summary>
        /// 0 the player's dance track, 1 the opponent's.
        /// </summary>
        public DanceViewController[] danceViewControllers;

        public GameObject Arrow;

        public ContextActionContainer GetContextActionContainer(int entityIndex)
        {
            return GetContainer(contextActionContainers, entityIndex);
        }

        public ContextActionContainer GetContextPowerContainer(int entityIndex)
        {
            return GetContainer(contextPowerContainers, entityIndex);
        }

        /// <summary>
        /// The shown prompt of the entity if there is one, else a hidden prompt of the pool, else
        /// a new hidden copy of the first prompt.
        /// </summary>
        private static ContextActionContainer GetContainer(List<ContextActionContainer> pool, int entityIndex)
        {
            foreach (var container in pool)
            {
                if (container.gameObject.activeSelf && container.EntityIndex == entityIndex)
                {
                    return container;
                }
            }
            foreach (var container in pool)
            {
                if (!container.gameObject.activeSelf)
                {
                    return container;
                }
            }

            var newContainer = Instantiate(pool[0]);
            newContainer.transform.SetParent(pool[0].transform.parent);
            newContainer.transform.localScale = pool[0].transform.localScale;
            newContainer.gameObject.SetActive(false);
            pool.Add(newContainer);
            return newContainer;
        }
    }
}
