using System.Linq;
using UnityEngine;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Managers;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Plays the cutscene that BattleHelper.StartCutscene queues on the "cutsceneIndex" entity.
	/// Its actions, entities with an ActionComponent found by name, run one after the other while
	/// the game plays: an action shows the cutscene HUD with its alert unless
	/// dontShowCutsceneHUD, brings the stripes in when showStripes is set ("hide" plays them out)
	/// and shows each hint text once its time has passed; it is done with its last hint. After the
	/// last action the game HUD comes back and the cutscene entity goes inactive.
	/// </summary>
	public class CutsceneSystem : EntitySystem
	{
		EventedList<CutsceneComponent> cutsceneComponents;
		EventedList<ActionComponent> actionComponents;

		public CutsceneSystem() : base(typeof(CutsceneComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			cutsceneComponents = entityWorld.ComponentsManager.GetComponentsMapByType<CutsceneComponent>();
			actionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ActionComponent>();
		}

		/// <summary>
		/// A cutscene waits behind a pause, a dialogue or a movie.
		/// </summary>
		public override bool CheckProcessing()
		{
			return Game.Instance.CurrentGameState.CurrentPlayState == PlayStateTypes.PLAY;
		}

		public override void ProcessEntity(int entityIndex)
		{
			if (!entityWorld.IsEntityActive(entityIndex))
			{
				return;
			}

			var c = cutsceneComponents[entityIndex];
			if (c.IsDirty)
			{
				// A new queue replaces the action that was running.
				c.IsDirty = false;
				c.CurrentActionIndex = -1;
			}

			SessionHUDManager hud = ShaqFuGame.Instance.SessionHud;
			if (c.CurrentActionIndex < 0 || actionComponents[c.CurrentActionIndex].IsCompleted())
			{
				if (c.ActionsQueue.Count <= 0)
				{
					ZoneManager.Instance.IsCutsceneActive = false;
					hud.ShowGameHUD();
					c.CurrentActionIndex = -1;
					cutsceneComponents.SetElement(entityIndex, c);
					entityWorld.DeactivateEntity(entityIndex, true);
					return;
				}

				c.CurrentActionIndex = entityWorld.GetIndex(c.ActionsQueue.Dequeue());
				var started = actionComponents[c.CurrentActionIndex];
				started.ApplyDefault();
				actionComponents.SetElement(c.CurrentActionIndex, started);
				if (!started.dontShowCutsceneHUD)
				{
					hud.ShowCutsceneHUD(false, started.alert);
				}
				if (!string.IsNullOrEmpty(started.showStripes))
				{
					hud.ShowCutsceneStripes(false, started.showStripes == "hide");
				}
			}
			cutsceneComponents.SetElement(entityIndex, c);

			var a = actionComponents[c.CurrentActionIndex];
			while (a.HintText != null && a.HintIndex < a.HintText.Count && a.HintText.Keys.ElementAt(a.HintIndex) <= a.Timer)
			{
				hud.ShowCutsceneHint(a.HintText.Values.ElementAt(a.HintIndex));
				a.HintIndex++;
			}
			a.IsDirty = a.HintText != null && a.HintIndex < a.HintText.Count;
			a.Timer += Time.deltaTime;
			actionComponents.SetElement(c.CurrentActionIndex, a);
		}
	}
}
