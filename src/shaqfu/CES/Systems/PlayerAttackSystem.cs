using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// The player's attacks. The attack entities named by the battle component's "attacks" groups
	/// are bound to the player on its first frame and wait inactive. The Attack, PowerAttack and
	/// Dash buttons ask for the orders "attack", "power" and "dash"; under the "ShaqDiesel" mod the
	/// Diesel orders of the current pressure and "dieselDash" take their place. An asked order
	/// (InputAttackOrder) starts its attack when none runs: its entity is activated and its energy
	/// generation goes to the player's energy. The Diesel dash lasts while its button is held;
	/// an attack ends when its entity is taken out.
	/// </summary>
	public class PlayerAttackSystem : PlayerSystem
	{
		EventedList<BattleComponent> battleComponents;
		EventedList<AttackComponent> attackComponents;
		EventedList<ShaqDieselComponent> dieselComponents;
		EventedList<EnergyComponent> energyComponents;
		EventedList<ModComponent> modComponents;

		public PlayerAttackSystem() : base(typeof(BattleComponent), typeof(InputComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
			attackComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
			dieselComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqDieselComponent>();
			energyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EnergyComponent>();
			modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
		}

		public override void ProcessEntity(int entityIndex)
		{
			var battle = battleComponents[entityIndex];
			if (battle.attackIndexes == null && battle.attacksObject != null)
			{
				Bind(entityIndex, ref battle);
			}
			bool hasDiesel = HasComponent(entityIndex, typeof(ShaqDieselComponent));
			bool isDiesel = hasDiesel && modComponents[entityIndex].IsActive("ShaqDiesel");
			var input = InputManager.Instance;

			if (battle.InAttackState())
			{
				int current = battle.GetAttackIndex(battle.CurrentAttack);
				if (hasDiesel && dieselComponents[entityIndex].IsDashing && !input.GetKeyboardButton("Dash"))
				{
					SetDashing(entityIndex, false);
					entityWorld.DeactivateEntity(current);
				}
				if (current < 0 || !entityWorld.IsEntityActiveStrict(current))
				{
					battle.CurrentAttack = null;
				}
			}

			if (string.IsNullOrEmpty(battle.InputAttackOrder))
			{
				if (input.GetKeyboardButtonDown("Attack"))
					battle.InputAttackOrder = isDiesel ? dieselComponents[entityIndex].GetAttackOrder() : BattleComponent.ORDER_ATTACK;
				else if (input.GetKeyboardButtonDown("PowerAttack"))
					battle.InputAttackOrder = isDiesel ? dieselComponents[entityIndex].GetPowerOrder() : BattleComponent.ORDER_POWER;
				else if (input.GetKeyboardButtonDown("Dash"))
					battle.InputAttackOrder = isDiesel ? BattleComponent.ORDER_DIESEL_DASH : BattleComponent.ORDER_DASH;
			}

			if (!string.IsNullOrEmpty(battle.InputAttackOrder) && !battle.InAttackState())
			{
				StartAttack(entityIndex, ref battle, battle.InputAttackOrder);
			}
			battle.InputAttackOrder = null;
			battleComponents.SetElement(entityIndex, battle);
		}

		private void Bind(int entityIndex, ref BattleComponent battle)
		{
			foreach (string attackName in battle.attacksObject.Keys)
			{
				int attackIndex = entityWorld.GetIndex(attackName);
				if (attackIndex < 0)
				{
					continue;
				}
				battle.BindAttack(attackName, attackIndex);
				var attack = attackComponents[attackIndex];
				attack.ActorId = entityIndex;
				attack.AttackName = attackName;
				attackComponents.SetElement(attackIndex, attack);
				entityWorld.DeactivateEntity(attackIndex);
			}
		}

		private void StartAttack(int entityIndex, ref BattleComponent battle, string order)
		{
			string attackName = battle.GetOverrideOrder(order);
			if (attackName == null && (battle.attackOrdersDict == null || !battle.attackOrdersDict.TryGetValue(order, out attackName)))
			{
				return;
			}
			int attackIndex = battle.GetAttackIndex(attackName);
			if (attackIndex < 0)
			{
				return;
			}
			battle.CurrentAttack = attackName;
			var attack = attackComponents[attackIndex];
			attack.ClearTargets();
			attackComponents.SetElement(attackIndex, attack);
			if (energyComponents != null && HasComponent(entityIndex, typeof(EnergyComponent)))
			{
				var energy = energyComponents[entityIndex];
				energy.AddEnergy(attack.energyGeneration);
				energyComponents.SetElement(entityIndex, energy);
			}
			if (order == BattleComponent.ORDER_DIESEL_DASH)
			{
				SetDashing(entityIndex, true);
			}
			entityWorld.ActivateEntity(attackIndex);
		}

		private void SetDashing(int entityIndex, bool isDashing)
		{
			var diesel = dieselComponents[entityIndex];
			diesel.IsDashing = isDashing;
			dieselComponents.SetElement(entityIndex, diesel);
		}
	}
}
