/*
 * Holds an actor's combat setup and its live combo state. SetupParamGroups fills lookup tables
 * from parameter groups: attack and hitbox sockets, order-to-attack mappings, attack chains,
 * per-actor finisher orders and finisher countdowns. Entity indexes for attacks and hitboxes are
 * registered with BindAttack and BindHitbox and read back through the Get methods, which return -1
 * for unknown names. Override orders live in a separate table that is changed at runtime and
 * dropped by Clear, which also resets the current series and attack.
 */
using System;
using com.lordazo.DRAROLOR.CES.Components;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.CES.Components.Mods;

namespace com.lordazo.shaqfu.CES.Components
{
	/// <summary>
	/// Count defaults to 1 for entries from attack groups and stays 0 for hitbox entries.
	/// </summary>
	public struct SocketObject
	{
		public string ItemName { get; set; }

		public string SocketName { get; set; }

		public int Count { get; set; }

		public override string ToString()
		{
			return "ItemName: " + ItemName + ", SocketName: " + SocketName;
		}
	}

	/// <summary>
	/// GetFinisherOrder offers this order only when the target's health value is at or below
	/// HealthValue.
	/// </summary>
	public struct FinisherObject
	{
		public string OrderName { get; set; }
		public float HealthValue { get; set; }
	}

	public struct BattleComponent : IParamGroupComponent
	{
		public Dictionary<string, SocketObject> attacksObject;
		public Dictionary<string, SocketObject> hitboxesObject;
		public Dictionary<string, int> attackIndexes;
		public Dictionary<string, int> hitboxIndexes;
		public Dictionary<string, string> attackOrdersDict;
		public Dictionary<string, string> attackChainDict;
		public Dictionary<string, string> overrideAttackOrdersDict;
		public Dictionary<string, List<FinisherObject>> finisherAttackOrdersDict;
		public Dictionary<string, float> finisherAttackCountdownDict;
		public float hitTiming;
		public string[] series;
		public bool ignoreHitForCombo;

		/// <summary>
		/// Set from the countdown of the last finishers group read, or to 0 if that group has none.
		/// </summary>
		public float FatalityCountdown { get; set; }
		public int CurrentArmedSeriesIndex { get; set; }

		public string CurrentAttack { get; set; }

		public int CurrentAttackIndex { get; set; }

		public int CurrentSeriesIndex { get; set; }

		public int CurrentPowerIndex { get; set; }

		public bool WasHit { get; set; }

		public float AttackSeriesTimer { get; set; }

		public string InputAttackOrder { get; set; }

		public string InputButtonName { get; set; }

		public int TargetIndex { get; set; }

		public string[] ArmedSeriesOrders { get; set; }

		public int SeriesCounter { get; set; }

		public int PowerHintIndex { get; set; }

		public string PowerHint { get; set; }

		public void BindAttack(string name, int entityIndex)
		{
			if (attackIndexes == null)
			{
				this.attackIndexes = new Dictionary<string, int>();
			}

			// A repeated name throws, because Dictionary.Add rejects a duplicate key.
			this.attackIndexes.Add(name, entityIndex);
		}

		public void BindHitbox(string name, int entityIndex)
		{
			if (hitboxIndexes == null)
			{
				this.hitboxIndexes = new Dictionary<string, int>();
			}

			this.hitboxIndexes.Add(name, entityIndex);
		}

		/// <summary>
		/// Returns -1 both when nothing has been bound yet and when the name is unknown.
		/// </summary>
		public int GetAttackIndex(string name)
		{
			if (attackIndexes == null)
			{
				return -1;
			}

			if (!attackIndexes.ContainsKey(name))
			{
				return -1;
			}
			return attackIndexes[name];
		}

		public int GetHitboxIndex(string name)
		{
			if (hitboxIndexes == null)
			{
				return -1;
			}

			if (!hitboxIndexes.ContainsKey(name))
			{
				return -1;
			}
			return hitboxIndexes[name];
		}

		/// <summary>
		/// Clear sets CurrentAttack to null, which ends the attack state.
		/// </summary>
		public bool InAttackState()
		{
			return !string.IsNullOrEmpty(this.CurrentAttack);
		}

		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
			if (attacksObject == null)
			{
				attacksObject = new Dictionary<string, SocketObject>();
			}

			if (hitboxesObject == null)
			{
				hitboxesObject = new Dictionary<string, SocketObject>();
			}

			if (attackOrdersDict == null)
			{
				attackOrdersDict = new Dictionary<string, string>();
			}

			if (attackChainDict == null)
			{
				attackChainDict = new Dictionary<string, string>();
			}

			if (finisherAttackOrdersDict == null)
			{
				finisherAttackOrdersDict = new Dictionary<string, List<FinisherObject>>();
			}

			foreach (ParametersGroupSL paramGroup in paramGroups)
			{
				// The whole ParameterValueSL is kept, so each field can be read as a string, int,
				// float or string array as needed.
				Dictionary<string, ParameterValueSL> dict = new Dictionary<string, ParameterValueSL>();
				if (paramGroup.parameters != null)
				{
					foreach (ParameterValueSL parameter in paramGroup.parameters)
					{
						dict.Add(parameter.name, parameter);
					}
				}

				if (paramGroup.name == "attacks")
				{
					SocketObject socketObject = new SocketObject
					{
						ItemName = dict["itemName"].GetString,
						SocketName = dict["socketName"].GetString,
						Count = dict.ContainsKey("count") ? dict["count"].GetInt : 1
					};

					this.attacksObject.Add(socketObject.ItemName, socketObject);

					// nextAttack maps this attack's item name to the name of the attack that
					// follows it in a chain.
					if (dict.ContainsKey("nextAttack"))
					{
						this.attackChainDict.Add(socketObject.ItemName, dict["nextAttack"].GetString);
					}
				}
				else if (paramGroup.name == "hitboxes")
				{
					SocketObject socketObject = new SocketObject
					{
						ItemName = dict["itemName"].GetString,
						SocketName = dict["socketName"].GetString
					};

					this.hitboxesObject.Add(socketObject.ItemName, socketObject);
				}
				else if (paramGroup.name == "orders")
				{
					// Maps an order key to an attack name. A duplicate key throws.
					this.attackOrdersDict.Add(dict["key"].GetString, dict["value"].GetString);
				}
				else if (paramGroup.name == "finishers")
				{
					//BatteryGunner, Security Guard
					string[] actorNames = dict["actorNames"].GetStringArray;
					//bulletAttack, batteryGiveShotAttack, leaveItemAttack
					string[] attackNames = dict["attackNames"].GetStringArray;
					//0.2
					float healthValue = dict["healthValue"].GetFloat;

					// Each finishers group overwrites this value, so only the last group's
					// countdown remains.
					this.FatalityCountdown = dict.ContainsKey("countdown") ? dict["countdown"].GetFloat : 0;

					// Every actor gets one FinisherObject per attack name. For example, two actors
					// and three attacks give six entries, three per actor.
					foreach (string actorName in actorNames)
					{
						if (!this.finisherAttackOrdersDict.ContainsKey(actorName))
						{
							this.finisherAttackOrdersDict.Add(actorName, new List<FinisherObject>());
						}

						foreach (string attackKey in attackNames)
						{
							//orderBulletAttack, orderBatteryGiveShotAttack, orderLeaveItemAttack
							string orderValue = "order" + attackKey;
							FinisherObject finisher = new FinisherObject
							{
								OrderName = orderValue,
								HealthValue = healthValue
							};

							this.finisherAttackOrdersDict[actorName].Add(finisher);

							// A mapping that already exists, such as one from an orders group, is
							// kept. A finisher only adds an order name that is not yet known.
							if (!this.attackOrdersDict.ContainsKey(orderValue))
							{
								this.attackOrdersDict.Add(orderValue, attackKey);
							}

							//batteryGiveShotAttack, leaveItemAttack etc.
							if (!this.attacksObject.ContainsKey(attackKey))
							{
								SocketObject socketObject = new SocketObject
								{
									ItemName = attackKey,
									SocketName = string.Empty,
									Count = 1
								};

								this.attacksObject.Add(attackKey, socketObject);
							}
						}
					}
				}
				else if (paramGroup.name == "finisherMods")
				{
					if (this.finisherAttackCountdownDict == null)
					{
						this.finisherAttackCountdownDict = new Dictionary<string, float>();
					}

					// The key uses the same "order" prefix as the finisher order names, so each
					// countdown lines up with the matching finisher order.
					this.finisherAttackCountdownDict.Add("order" + dict["attackName"].GetString, dict["countdown"].GetFloat);
				}

				dict.Clear();
			}
		}

		/// <summary>
		/// Setting an existing key overwrites its value instead of throwing.
		/// </summary>
		public void AddOverrideOrder(string key, string value)
		{
			if (this.overrideAttackOrdersDict == null)
			{
				this.overrideAttackOrdersDict = new Dictionary<string, string>();
			}

			if (this.overrideAttackOrdersDict.ContainsKey(key))
			{
				this.overrideAttackOrdersDict[key] = value;
			}
			else
			{
				this.overrideAttackOrdersDict.Add(key, value);
			}
		}

		public void RemoveOverrideOrder(string key, string value)
		{
			if (this.overrideAttackOrdersDict == null || !this.overrideAttackOrdersDict.ContainsKey(key))
			{
				return;
			}

			// The override is removed only when the stored value matches. A key that was since
			// overridden with another value keeps it.
			if (this.overrideAttackOrdersDict[key] != value)
			{
				return;
			}

			this.overrideAttackOrdersDict.Remove(key);
		}

		public void AddOverrideOrdersFromDict(Dictionary<string, string> dict)
		{
			if (dict == null)
			{
				return;
			}

			foreach (var kv in dict)
			{
				this.AddOverrideOrder(kv.Key, kv.Value);
			}
		}

		public void RemoveOverrideOrdersFromDict(Dictionary<string, string> dict)
		{
			if (dict == null)
			{
				return;
			}

			foreach (var kv in dict)
			{
				this.RemoveOverrideOrder(kv.Key, kv.Value);
			}
		}

		public string GetOverrideOrder(string key)
		{
			if (this.overrideAttackOrdersDict == null || !this.overrideAttackOrdersDict.ContainsKey(key))
			{
				return null;
			}

			return this.overrideAttackOrdersDict[key];
		}

		public void Clear()
		{
			this.WasHit = false;
			this.AttackSeriesTimer = 0;
			this.InputAttackOrder = null;
			this.CurrentSeriesIndex = 0;
			this.CurrentAttack = null;
			this.CurrentAttackIndex = -1;
			// Setting the table to null drops every override. The next AddOverrideOrder creates a
			// new table.
			this.overrideAttackOrdersDict = null;
		}

		public const string ORDER_ATTACK = "attack";
		public const string ORDER_SUPER = "super";
		public const string ORDER_POWER = "power";
		public const string ORDER_PROJECTILE = "projectile";
		public const string ORDER_DASH = "dash";
		public const string ORDER_FREE_DASH = "freeDash";
		public const string ORDER_DIESEL_DASH = "dieselDash";
		public const string ORDER_JUMP = "jump";
		public const string ORDER_CONTEXT = "context";
		public const string ORDER_POST = "postAttack";
		public const string ORDER_BACK = "backAttack";

		public string GetArmedOrder()
		{
			// The index wraps to the start once it reaches the end. With three orders, index 3
			// reads order 0 and stores 0. This method only resets the index; it never advances it.
			if (this.CurrentArmedSeriesIndex >= this.ArmedSeriesOrders.Length)
			{
				this.CurrentArmedSeriesIndex = 0;
			}

			return this.ArmedSeriesOrders[this.CurrentArmedSeriesIndex];
		}

		public string GetFinisherOrder(string actorName, float healthValue, ModComponent modComponent)
		{
			// Actors with no finisher entries get null.
			if (!this.finisherAttackOrdersDict.ContainsKey(actorName))
			{
				return null;
			}

			List<string> orderNamesList = new List<string>();

			foreach (FinisherObject finisher in this.finisherAttackOrdersDict[actorName])
			{
				// An order qualifies when the health value is at or below its threshold and its
				// mod is not active. For example, at 0.15 with thresholds 0.2 and 0.1, only the
				// 0.2 entry qualifies.
				if (healthValue <= finisher.HealthValue && !modComponent.IsActive(finisher.OrderName))
				{
					orderNamesList.Add(finisher.OrderName);
				}
			}

			// With integer bounds, Random.Range excludes the upper bound, so each qualifying order
			// has the same chance of being picked.
			return orderNamesList.Count > 0 ? orderNamesList[UnityEngine.Random.Range(0, orderNamesList.Count)] : null;
		}
	}
}
