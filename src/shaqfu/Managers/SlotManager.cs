/*
 * Hands out attack positions around the player to AI entities so that no two of them claim the
 * same spot, and tracks one separate spot behind the player. Start publishes the instance, reads
 * the line count, slot length and slot width from game config, and creates the dictionary and path
 * object that the other methods need. TakeSlot picks the nearest reachable free position and
 * stores it as an offset from the player. GetSlotPosition turns a stored offset into a current
 * world point, and ReleaseSlot or Clear frees entries. The behind-player spot is tracked only by
 * its occupant id and that occupant's starting position.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.Utils.Core;
using com.lordazo.shaqfu.CES.Components.Ai;
using com.lordazo.shaqfu.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Managers
{
	public class SlotManager : BaseManager
	{
		/// <summary>
		/// One claimed position: Position is an offset from the player rather than a world point,
		/// and EntityId is the entity index of the claimant.
		/// </summary>
		struct Slot
		{
			public Vector3 Position;
			public Vector3 OrigPosition;
			public int EntityId;
		}

		/// <summary>
		/// Assigned in Start, so Instance is null until then.
		/// </summary>
		static SlotManager _instance;

		/// <summary>
		/// Claimed slots keyed by the packed value built in TakeSlot; a key absent here is free.
		/// </summary>
		Dictionary<long, Slot> _slots;
		/// <summary>
		/// A negative EntityId marks the behind-player spot as free.
		/// </summary>
		Slot _backstabSlot;

		int _slotLineCount;
		float _slotLength;
		float _slotWidth;

		/// <summary>
		/// Path corners are read into this buffer without allocating, and its length of 50 caps how
		/// many are written.
		/// </summary>
		[System.NonSerialized]
		public Vector3[] Corners = new Vector3[50];
		[System.NonSerialized]
		public NavMeshPath Path;

		protected Camera battleCamera;

		public SlotManager()
		{
		}

		public static SlotManager Instance {
			get {
				return _instance;
			}
		}

		/// <summary>
		/// Looks the player up through the entity world on every read, so slot positions follow the
		/// player's current placement.
		/// </summary>
		public Transform playerTransform {
			get {
				EntityWorld entityWorld = ((SessionGameMode)Game.Instance.CurrentGameMode).EntityWorld;
				var gameObjectComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
				var index = entityWorld.PlayerIndex;
				return gameObjectComponents[index].transform;
			}
		}

		public override void Start()
		{
			base.Start();
			_instance = this;
			_slotLineCount = ShaqFuGame.Instance.GetConfigInt("slotLineCount");
			_slotLength = ShaqFuGame.Instance.GetConfigFloat("slotLength");
			_slotWidth = ShaqFuGame.Instance.GetConfigFloat("slotWidth");
			_slots = new Dictionary<long, Slot>();
			_backstabSlot = new Slot { EntityId = -1, Position = new Vector3(0, 0, -1.5f) };

			if (null == battleCamera) {
				battleCamera = Camera.main;
			}

			Path = new NavMeshPath();
		}

		/// <summary>
		/// Checks every step-th line, where step is slotStep plus one, with one candidate on each
		/// side of the player. A candidate counts if it is free or already held by this entity and
		/// a NavMesh path to it has more than one corner. The one with the smallest squared
		/// distance from the entity is stored and its key returned; if none qualifies, null is
		/// returned and nothing changes.
		/// </summary>
		public long? TakeSlot(int entityIndex)
		{
			EntityWorld entityWorld = ((SessionGameMode)Game.Instance.CurrentGameMode).EntityWorld;
			var gameObjectComponents = entityWorld.ComponentsManager.GetComponentsMapByType<GameObjectComponent>();
			var aiBattleHelperComponents = entityWorld.ComponentsManager.GetComponentsMapByType<AIBattleHelperComponent>();

			var gameObjectComponent = gameObjectComponents[entityIndex];
			var entityPosition = gameObjectComponent.transform.position;
			var playerPosition = playerTransform.position;
			float distance = Mathf.Infinity;
			long? result = null;
			float range = aiBattleHelperComponents[entityIndex].AttackRange;
			int step = aiBattleHelperComponents[entityIndex].slotStep + 1;
			// Range bucket used only in the key: for range 2 and slot length 1.5, dz is 2.
			int dz = Mathf.CeilToInt(range / _slotLength);
			Slot nslot = default(Slot);
			for (int i = 0; i < _slotLineCount; i += step) {
				for (int j = -1; j <= 1; j += 2) {
					var z = dz * j;
					var slotName = ((long)((ulong)z << 32 | (uint)i));
					if (_slots.ContainsKey(slotName)) {
						var slot = _slots[slotName];
						// A slot held by another entity is skipped, while one held by this entity
						// stays a candidate.
						if (slot.EntityId != entityIndex) {
							continue;
						}
					}
					// Lines are centred on the player: with 5 lines, i 0 sits two widths back
					// along forward and i 4 two widths ahead.
					var offset = j * range * Vector3.right + (i - (_slotLineCount - 1) * 0.5f) * _slotWidth * Vector3.forward;
					var newDelta = playerPosition + offset - entityPosition;
					var newDistance = newDelta.sqrMagnitude;
					// The distance test runs first, so the path query is made only for candidates
					// that beat the current best.
					if (newDistance >= distance) {
						continue;
					}
					if (NavMesh.CalculatePath(entityPosition, playerPosition + offset, -1, Path)) {
						var numCorners = Path.GetCornersNonAlloc(Corners);
						if (numCorners <= 1) {
							continue;
						}
						distance = newDistance;
						result = slotName;
						nslot = new Slot {
							Position = offset,
							EntityId = entityIndex
						};
					}
				}
			}
			if (!result.HasValue) {
				return result;
			}
			// The winning key can already be present only if this entity holds it, and in that
			// case it is overwritten.
			if (!_slots.ContainsKey(result.Value)) {
				_slots.Add(result.Value, nslot);
			} else {
				_slots[result.Value] = nslot;
			}
			return result;
		}

		/// <summary>
		/// Returns Vector3.zero for a null or unclaimed key. Otherwise it adds the offset to the
		/// player's current position and clamps the viewport x of that point to 0.05–0.95 through
		/// the battle camera.
		/// </summary>
		public Vector3 GetSlotPosition(long? slotName)
		{
			Vector3 result = Vector3.zero;
			if (!slotName.HasValue || !_slots.ContainsKey(slotName.Value)) {
				return result;
			}
			result = _slots[slotName.Value].Position + playerTransform.position;
			var vp = battleCamera.WorldToViewportPoint(result);
			vp.x = Mathf.Clamp(vp.x, 0.05f, 0.95f);
			result = battleCamera.ViewportToWorldPoint(vp);
			return result;
		}

		public void ReleaseSlot(long? slotName)
		{
			if (!slotName.HasValue || !_slots.ContainsKey(slotName.Value)) {
				return;
			}
			_slots.Remove(slotName.Value);
		}

		/// <summary>
		/// Entities still holding old keys get Vector3.zero from GetSlotPosition after this.
		/// </summary>
		public void Clear()
		{
			_slots = new Dictionary<long, Slot>();
			_backstabSlot.EntityId = -1;
		}

		public bool CanTakeBackstabSlot()
		{
			return _backstabSlot.EntityId < 0;
		}

		public void ReleaseBackstabSlot()
		{
			_backstabSlot.EntityId = -1;
		}

		/// <summary>
		/// dz runs along the player's local forward axis, so a negative value lands behind the
		/// player and turns with them.
		/// </summary>
		public Vector3 GetBackstabSlotPosition(float dz)
		{
			var localPos = new Vector3(0, 0, dz);
			return playerTransform.TransformPoint(localPos);
		}

		public Vector3 GetBackstabOrigPosition()
		{
			return _backstabSlot.OrigPosition;
		}

		/// <summary>
		/// Overwrites any current occupant without checking; CanTakeBackstabSlot is the separate
		/// test.
		/// </summary>
		public void TakeBackstabSlot(int entityId, Vector3 origPosition)
		{
			_backstabSlot.EntityId = entityId;
			_backstabSlot.OrigPosition = origPosition;
		}
	}
}
