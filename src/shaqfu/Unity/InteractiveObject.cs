using UnityEngine;

namespace com.lordazo.shaqfu.Unity
{
    /// <summary>
    /// Interactive object.
    /// This component marks terrain objects as interactive. This marking
    /// needs to add collider and RB interactive components, to make AI and player effect
    /// this object.
    /// </summary>
    public class InteractiveObject : MonoBehaviour
    {
        /// <summary>
        /// The type interactive.
        /// </summary>
        public const string TYPE_INTERACTIVE = "interactive";
		/// <summary>
		/// The type loot.
		/// </summary>
        public const string TYPE_LOOT = "loot";
		/// <summary>
		/// The type projectile.
		/// </summary>
        public const string TYPE_PROJECTILE = "projectile";

        /// <summary>
        /// If true object be activator.
        /// </summary>
        public bool IsActivator;

        /// <summary>
        /// If true, activation area will rotate
        /// by Y axe by object rotaion.
        /// </summary>
        public bool IsRotateChild;

        /// <summary>
        /// The default activator on ground.
        /// </summary>
        public bool ActivatorOnGround;

        /// <summary>
        /// If true objects attack controller.
        /// </summary>
        public bool IsAiAttack;

        /// <summary>
        /// The custom activator gap.
        /// </summary>
        public float CustomActivatorGap;

        /// <summary>
        /// The is right only.
        /// True if this interactive object could be
        /// acivaated only by player.
        /// </summary>
        public bool IsRightOnly;

        /// <summary>
        /// The pool count.
        /// </summary>
        public int PoolCount;

        /// <summary>
        /// The type of the entity.
        /// </summary>
        public string EntityType;

        /// <summary>
        /// The name of the entity.
        /// </summary>
        public string EntityName;

        /// <summary>
        /// The ai orders initial tweak.
        /// </summary>
        public string AiOrdersInitialTweak;

        /// <summary>
        /// The ai orders delay tweak.
        /// </summary>
        public string AiOrdersDelayTweak;
        
    }
}
