using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Helpers;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.GUI;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Runs a started dance (an active entity whose DanceActionQueue is built) on its HUD track,
	/// the player's or, for an enemy, the other one: its time runs, an input order (the player's
	/// key, or what its AI set) hits the next action as PERFECT or NORMAL within the gaps and
	/// scores, a wrong order within the gap misses it, an input with no action in reach misses on
	/// the track only, and an action whose gap has passed is missed.
	/// </summary>
	public class DanceSystem : EntitySystem
	{
		private static readonly string[] INPUT_ORDERS = { "Attack", "PowerAttack", "ContextAttack", "SuperAttack", "Dash" };

		EventedList<DanceComponent> danceComponents;

		public DanceSystem() : base(typeof(DanceComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			danceComponents = entityWorld.ComponentsManager.GetComponentsMapByType<DanceComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var c = danceComponents[entityIndex];
			if (c.DanceActionQueue == null || !entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}
			var hud = ShaqFuGame.Instance.SessionHud;
			bool isPlayer = !c.isEnemy;
			c.CurrentTime += Time.deltaTime;
			if (entityIndex == entityWorld.PlayerIndex)
			{
				foreach (var order in INPUT_ORDERS)
				{
					if (InputManager.Instance.GetKeyboardButtonDown(order))
					{
						c.InputOrder = order;
					}
				}
			}

			if (!string.IsNullOrEmpty(c.InputOrder))
			{
				DanceAction action = c.DanceActionQueue.Count > 0 ? c.DanceActionQueue.Peek() : null;
				if (action != null && DanceHelper.CheckGap(c.CurrentTime, c.normalGap, action))
				{
					var result = action.InputOrder != c.InputOrder ? DanceResult.MISS
						: DanceHelper.CheckGap(c.CurrentTime, c.perfectGap, action) ? DanceResult.PERFECT : DanceResult.NORMAL;
					c.CurrentScore += result == DanceResult.PERFECT ? c.perfectScore : result == DanceResult.NORMAL ? c.normalScore : 0;
					hud.HitDanceAction((int)result, c.DanceActionQueue.Count, isPlayer);
					hud.SetPoints(c.CurrentScore, isPlayer);
					c.DanceActionQueue.Dequeue();
				}
				else
				{
					hud.HitDanceAction((int)DanceResult.MISS, -1, isPlayer);
				}
				c.InputOrder = null;
			}

			while (c.DanceActionQueue.Count > 0 && c.CurrentTime > c.DanceActionQueue.Peek().Timeline + c.normalGap)
			{
				c.DanceActionQueue.Dequeue();
			}
			hud.UpdateDance(c.CurrentTime, isPlayer);
			danceComponents.SetElement(entityIndex, c);
		}
	}
}
