using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// Uses the player's context action on the frame ContextAttack goes down: its battle order
	/// goes to the player's battle with its entity as the target, and that entity's "targetMods"
	/// go to the player; a "MoveTo" among them ends with ContextActionSystem taking the entity out.
	/// Without a context action, the finisher offered takes its place: its order goes to the
	/// player's battle with its entity as the target.
	/// </summary>
	public class ContextAttackSystem : PlayerSystem
	{
		EventedList<ContextActionComponent> contextActionComponents;
		EventedList<BattleComponent> battleComponents;

		public ContextAttackSystem() : base(typeof(ContextActionComponent), typeof(BattleComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			contextActionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextActionComponent>();
			battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			ContextActionComponent context = contextActionComponents[entityIndex];
			if (!(context.HasEntities || context.HasFinisherEntities) || !InputManager.Instance.GetKeyboardButtonDown("ContextAttack"))
			{
				return;
			}
			BattleComponent battle = battleComponents[entityIndex];
			battle.InputAttackOrder = context.HasEntities ? context.BattleOrder : context.FinisherBattleOrder;
			battle.TargetIndex = context.HasEntities ? context.TargetEntityIndex : context.TargetFinisherEntityIndex;
			battleComponents.SetElement(entityIndex, battle);
			if (context.HasEntities)
			{
				ModHelper.ApplyModGroup(entityWorld, entityIndex, "targetMods", context.TargetEntityIndex);
			}
		}
	}
}
