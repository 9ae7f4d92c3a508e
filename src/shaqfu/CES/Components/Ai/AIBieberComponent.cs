/*
 * Keeps configuration and per-run counters for an AI entity with a move-pattern phase and a phase
 * driven by a rising wrong-move chance. ApplyDefault clears the current pattern and timers, resets
 * the dance counters, parses the patternMoves strings once into a list of pattern lists, rewinds
 * that list, and sets currentState to SimplePhase through Reset. The two phase reset methods
 * restart one phase each and leave the parsed patterns in place.
 */
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.shaqfu.Utils.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
	public struct AIBieberComponent : IDefaultValueComponent, IResetableComponent
	{
		//Constant params
		public int totalLines;
		public float zStart, zEnd;
		public string[] patternMoves;
		public string[] cutscene;
		public int danceWrongCount;
		public float danceWrongHpThreshold, danceWrongChanceDelta, danceWrongChanceInitial;
		public AIBieberState currentState;

		public ListWithCounter<ListWithCounter<AIBieberMovePattern>> PatternMovesList { get; set; }
		public ListWithCounter<AIBieberMovePattern> CurrentMovePatternList { get; set; }
		public AIBieberMovePattern CurrentMovePattern { get; set; }

		public float CurrentWrongChance { get; set; }
		public int TotalWrongCount { get; set; }

		public float CurrentDelay { get; set; }
		public float CurrentAttackDelay { get; set; }

		public bool IsBusy { get; set; }

		public void ResetBulletHellPhase()
		{
			this.CurrentDelay = 0;
			this.CurrentAttackDelay = 0;
			// CurrentMovePatternList must be assigned before this runs, because ApplyDefault
			// leaves it null.
			this.CurrentMovePatternList.ResetIndex();
			this.CurrentMovePattern = null;
		}

		public void ResetDancePhase()
		{
			// The wrong chance restarts from the configured initial value, not from zero.
			this.CurrentWrongChance = danceWrongChanceInitial;
			this.TotalWrongCount = 0;
		}

		public void ApplyDefault(int entityIndex = -1)
		{
			this.CurrentMovePattern = null;
			this.CurrentMovePatternList = null;

			this.CurrentDelay = 0;
			this.CurrentAttackDelay = 0;
			this.ResetDancePhase();

			// Parsing runs only while PatternMovesList is null. Later ApplyDefault calls reuse the
			// parsed lists and only rewind the outer counter.
			if (this.PatternMovesList == null)
			{
				this.PatternMovesList = new ListWithCounter<ListWithCounter<AIBieberMovePattern>>();
				for (int i = 0; i < patternMoves.Length; i++)
				{
					// Each patternMoves entry becomes one inner list. For example, "a;b;c" yields
					// three AIBieberMovePattern objects built from "a", "b" and "c", and the outer
					// list keeps the entries in array order.
					string[] splittedListByMove = patternMoves[i].Split(';');
					ListWithCounter<AIBieberMovePattern> movePatternList = new ListWithCounter<AIBieberMovePattern>();
					movePatternList.AddRange(splittedListByMove.Select(t => new AIBieberMovePattern(t)));
					this.PatternMovesList.Add(movePatternList);
				}
			}

			this.PatternMovesList.ResetIndex();

			this.Reset();
		}

		public void Reset()
		{
			this.currentState = AIBieberState.SimplePhase;
		}
	}
}
