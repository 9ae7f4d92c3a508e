using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Systems;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.Utils.Collections;
using com.lordazo.DRAROLOR.Utils.Extensions;
using com.lordazo.DRAROLOR.Utils.Vectors;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.Mods;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Systems
{
	/// <summary>
	/// The player's attacks. The attack entities named by the battle component's "attacks" groups
	/// are bound to the player on its first frame and wait inactive; one that collides takes its
	/// trigger box from its collider fields and records its contacts through a proxy. The Attack,
	/// PowerAttack and Dash buttons ask for the orders "attack" (the context action's ReplaceOrder
	/// while one is set), "power" and "dash"; under the
	/// "ShaqDiesel" mod the Diesel orders of the current pressure and "dieselDash" take their place.
	/// An asked order (InputAttackOrder) starts its attack when none runs: its entity is activated,
	/// stands at its socket on the player (the player itself without one) facing the way the player
	/// looks, and its energy generation goes to the player's energy. The Diesel dash lasts while its
	/// button is held; an attack ends when its entity is taken out.
	/// </summary>
	public class PlayerAttackSystem : PlayerSystem
	{
		EventedList<BattleComponent> battleComponents;
		EventedList<AttackComponent> attackComponents;
		EventedList<ShaqDieselComponent> dieselComponents;
		EventedList<EnergyComponent> energyComponents;
		EventedList<ModComponent> modComponents;
		EventedList<AttackCollisionComponent> attackCollisionComponents;
		EventedList<GameObjectComponent> goComponents;
		EventedList<ShaqCharacterControllerComponent> characterControllerComponents;
		EventedList<ContextActionComponent> contextActionComponents;

		public PlayerAttackSystem() : base(typeof(BattleComponent), typeof(InputComponent)) {}

		protected override void Begin()
		{
			base.Begin();
			battleComponents = entityWorld.ComponentsManager.GetComponentsMapByType<BattleComponent>();
			attackComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackComponent>();
			dieselComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqDieselComponent>();
			energyComponents = entityWorld.ComponentsManager.GetComponentsMapByType<EnergyComponent>();
			modComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ModComponent>();
			attackCollisionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AttackCollisionComponent>();
			goComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			characterControllerComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ShaqCharacterControllerComponent>();
			contextActionComponents = entityWorld.ComponentsManager.GetComponentsMapByType<ContextActionComponent>();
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
			string replaceOrder = HasComponent(entityIndex, typeof(ContextActionComponent)) ? contextActionComponents[entityIndex].ReplaceOrder : null;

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
					battle.InputAttackOrder = isDiesel ? dieselComponents[entityIndex].GetAttackOrder() : replaceOrder ?? BattleComponent.ORDER_ATTACK;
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
				if (HasComponent(attackIndex, typeof(AttackCollisionComponent)))
				{
					AddCollider(attackIndex, attack);
				}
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

			Transform owner = goComponents[entityIndex].transform;
			string socketName = battle.attacksObject[attackName].SocketName;
			Transform socket = string.IsNullOrEmpty(socketName) ? null : owner.FindInChildrenRecursively(socketName);
			Transform attackTransform = goComponents[attackIndex].transform;
			attackTransform.SetParent(socket ?? owner, false);
			attackTransform.localPosition = Vector3.zero;
			attackTransform.localRotation = Quaternion.Euler(0f, characterControllerComponents[entityIndex].LookAtRight ? 0f : 180f, 0f);
		}

		private void AddCollider(int attackIndex, AttackComponent attack)
		{
			GameObjectComponent go = goComponents[attackIndex];
			BoxCollider box = go.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(attack.colliderWidth, attack.colliderHeight, attack.colliderLength);
			if (!string.IsNullOrEmpty(attack.colliderPosition))
			{
				box.center = VectorUtils.ParseStrToVec3(attack.colliderPosition);
			}
			go.collider = box;
			goComponents.SetElement(attackIndex, go);

			AttackCollisionComponent collision = attackCollisionComponents[attackIndex];
			collision.Proxy = go.gameObject.AddComponent<ProxyBehaviour>();
			attackCollisionComponents.SetElement(attackIndex, collision);
		}

		private void SetDashing(int entityIndex, bool isDashing)
		{
			var diesel = dieselComponents[entityIndex];
			diesel.IsDashing = isDashing;
			dieselComponents.SetElement(entityIndex, diesel);
		}
	}
}
