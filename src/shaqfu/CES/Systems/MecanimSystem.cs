using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Hands what the systems set on an active entity's MecanimComponent to its game object's
	/// Animator, once a frame while the component is dirty: the floats, ints and bools, then the
	/// triggers, which are fired once and let go.
	/// </summary>
	public class MecanimSystem : EntitySystem
	{
		EventedList<MecanimComponent> mecanimComponents;
		EventedList<GameObjectComponent> goComponents;

		public MecanimSystem() : base(typeof(MecanimComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			mecanimComponents = entityWorld.ComponentsManager.GetComponentsMapByType<MecanimComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var c = mecanimComponents[entityIndex];
			Animator animator = goComponents[entityIndex].animator;
			if (!c.IsCreated || !c.IsDirty || animator == null || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			for (int i = 0; i < c.Floats.Total; i++)
			{
				animator.SetFloat(c.Floats.InnerList[i].Key, c.Floats.InnerList[i].Value);
			}
			for (int i = 0; i < c.Ints.Total; i++)
			{
				animator.SetInteger(c.Ints.InnerList[i].Key, c.Ints.InnerList[i].Value);
			}
			for (int i = 0; i < c.Bools.Total; i++)
			{
				animator.SetBool(c.Bools.InnerList[i].BoolParam, c.Bools.InnerList[i].Value);
			}
			for (int i = 0; i < c.Triggers.Total; i++)
			{
				animator.SetTrigger(c.Triggers.InnerList[i].Key);
			}
			c.Triggers.ClearIndexes();
			c.IsDirty = false;
			mecanimComponents.SetElement(entityIndex, c);
		}
	}
}
