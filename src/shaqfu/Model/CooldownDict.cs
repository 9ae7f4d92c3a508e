/*
 * Keeps named countdown timers that drop by Time.deltaTime on each Update and are removed once
 * they reach zero, so HasCooldown is true only while positive time remains.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Model
{
	public class CooldownDict : IUpdateable
	{
		List<string> toRemove = new List<string>();
		public CooldownDict()
		{
			Cooldowns = new Dictionary<string, float>();
		}

		public Dictionary<string, float> Cooldowns {
			get;
			set;
		}
			
		/// <summary>
		/// Non-positive values are ignored, and an existing key is overwritten rather than
		/// extended.
		/// </summary>
		public void AddCooldown(string key, float value)
		{
			if (value <= 0) {
				return;
			}
			if (Cooldowns.ContainsKey(key)) {
				Cooldowns[key] = value;
				return;
			}
			Cooldowns.Add(key, value);
		}

		public bool HasCooldown(string key)
		{
			if (!Cooldowns.ContainsKey(key)) {
				return false;
			}
			return Cooldowns[key] > 0;
		}

		#region IUpdateable implementation

		public void Update()
		{
			toRemove.Clear();
			// Iterates a copy of the keys because the dictionary is written during the pass;
			// expired keys are removed only after it.
			foreach (var key in new List<string>(Cooldowns.Keys)) {
				Cooldowns[key] -= Time.deltaTime;
				if (Cooldowns[key] <= 0) {
					toRemove.Add(key);
				}
			}
			for (var i = 0; i < toRemove.Count; i++) {
				Cooldowns.Remove(toRemove[i]);
			}
		}

		public void LateUpdate()
		{
		}

		public void Clear()
		{
			Cooldowns = new Dictionary<string, float>();
		}

		#endregion
	}
}
