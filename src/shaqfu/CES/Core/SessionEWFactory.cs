/*
 * Extends EWFactory so that, once the world is initialized and whenever new entities are
 * initialized, it rescans the entities and records the indexes the session looks up by name.
 * SaveWorld returns early when the current play state is LOSE.
 */
using com.lordazo.DRAROLOR.CES.Core;
using com.lordazo.DRAROLOR.CES.Interfaces;
using com.lordazo.shaqfu.Core;
using com.lordazo.shaqfu.Kernel.Grid;
using com.lordazo.shaqfu.Managers;
using com.lordazo.shaqfu.Model;
using com.lordazo.shaqfu.Utils;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.CES.Components;
using com.lordazo.shaqfu.CES.Components.UI;
using com.lordazo.shaqfu.CES.Entities;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Core {
	public class SessionEWFactory : EWFactory {
		#region implemented abstract members of EWFactory

		public override void OnEntityWorldInitialized() {
			base.OnEntityWorldInitialized();
			// The base call runs first so that the entities exist before the scan reads them.
			UpdateIndexes();
		}

		public override void OnNewEntitiesInitialized(bool poolable) {
			base.OnNewEntitiesInitialized(poolable);
			UpdateIndexes();
		}

		public override void SaveWorld() {
            if (ShaqFuGame.Instance.CurrentGameState.CurrentPlayState == DRAROLOR.Core.PlayStateTypes.LOSE) {
                return;
            }
		}
		#endregion

		/// <summary>
		/// Finds, among the entities that exist, those the session reaches by name: the player (the
		/// entity with an InputComponent) and the single music, dialogue, cutscene and exclamation
		/// entities. A name already given keeps its entity.
		/// </summary>
		public void UpdateIndexes() {
			// Every slot up to the bitmask count is visited, except those listed as empty.
			for (int i = 0; i < EntityWorld.EntitiesBitMask.Count; i++) {
				if (EntityWorld.EmptyEntitiesIndexes.Contains(i)) {
					continue;
				}
				// A negative PlayerIndex means no player is set yet. Since the scan goes upward,
				// the lowest index with an InputComponent becomes the player.
				if (EntityWorld.PlayerIndex < 0 && EntityWorld.EntityHasComponent(i, typeof(InputComponent))) {
					EntityWorld.PlayerIndex = i;
				}
				UpdateIndex(i, typeof(MusicProcessorComponent), "musicIndex");
				UpdateIndex(i, typeof(DialogueComponent), "dialogueIndex");
				UpdateIndex(i, typeof(CutsceneComponent), "cutsceneIndex");
				UpdateIndex(i, typeof(ExclamationComponent), "exclamationIndex");
			}
		}

		private void UpdateIndex(int entityIndex, System.Type componentType, string indexName) {
			// A negative index means the name is not set yet. A rescan after new entities
			// therefore only fills names that are still missing, and the lowest matching index
			// wins.
			if (EntityWorld.GetIndex(indexName) < 0 && EntityWorld.EntityHasComponent(entityIndex, componentType)) {
				EntityWorld.SetIndex(indexName, entityIndex);
			}
		}
	}
}
