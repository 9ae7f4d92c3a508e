using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Runs the mods' time on active entities, after the other systems: a running mod whose time
	/// is out moves to FinishedModifiers, where the systems see it for one frame; a delayed mod
	/// starts once its start timer is out and the mod it starts after is no longer running.
	/// Finished and interrupted mods are kept for the frame after they end, then let go.
	/// </summary>
	public class ModSystem : EntitySystem
	{
		EventedList<ModComponent> modComponents;

		public ModSystem() : base(typeof(ModComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var c = modComponents[entityIndex];
			if (!c.isCreated || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			c.FinishedModifiers.ClearIndexes();
			c.InterruptedModifiers.ClearIndexes();

			for (int i = c.CurrentModifiers.Total - 1; i >= 0; i--)
			{
				c.CurrentModifiers.InnerList[i].TimeRemain -= Time.deltaTime;
				if (c.CurrentModifiers.InnerList[i].TimeRemain > 0f)
				{
					continue;
				}
				int finished = c.FinishedModifiers.AddNewIndex();
				c.FinishedModifiers.InnerList[finished] = c.CurrentModifiers.InnerList[i];
				c.CurrentModifiers.RemoveIndexAt(i);
			}

			for (int i = c.DelayedModifiers.Count - 1; i >= 0; i--)
			{
				DelayedModWrapper delayed = c.DelayedModifiers[i];
				delayed.Time -= Time.deltaTime;
				c.DelayedModifiers[i] = delayed;
				if (delayed.Time > 0f || (!string.IsNullOrEmpty(delayed.StartAfter) && c.IsActive(delayed.StartAfter)))
				{
					continue;
				}
				c.DelayedModifiers.RemoveAt(i);
				c.AddModifier(delayed.DelayedMod, delayed.floatValueCopy, delayed.rotateTargetCopy, delayed.vectorCopy);
			}
		}
	}
}
