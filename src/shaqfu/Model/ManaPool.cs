/*
 * Tracks named integer resource amounts. The single-key methods do the adding, setting and
 * checking, and the dictionary versions loop over them.
 */
using System.Collections.Generic;

namespace com.lordazo.shaqfu.Model
{
	public class ManaPool
	{
		/*
		таблица ресурсов
		*/
		public Dictionary<string, int> generatedResources;

		public ManaPool() 
		{
			generatedResources = new Dictionary<string, int>();
		}

		public void Clear()
		{
			generatedResources.Clear();
		}

		/// <summary>
		/// A missing key is added only for a positive amount. An existing one is changed and
		/// floored at 0, so 3 plus -5 leaves 0 and the key stays present.
		/// </summary>
		public void ChangeResource(string key, int amount)
		{
			if (!generatedResources.ContainsKey(key)) {
				if (amount <= 0) {
					return;
				}
				generatedResources.Add(key, amount);
				return;
			}

			generatedResources[key] += amount;
			if (generatedResources[key] < 0) {
				generatedResources[key] = 0;
			}
		}
			
		/// <summary>
		/// With ignoreZero false, a missing key is added with the amount as given; an existing key
		/// is overwritten and floored at 0.
		/// </summary>
		public void SetResource(string key, int amount, bool ignoreZero = true)
		{
			if (!generatedResources.ContainsKey(key)) {
				if (ignoreZero && amount <= 0) {
					return;
				}
				generatedResources.Add(key, amount);
				return;
			}
			generatedResources[key] = amount;
			if (generatedResources[key] < 0) {
				generatedResources[key] = 0;
			}
		}

		/// <summary>
		/// With invert set, each amount is subtracted instead; null input does nothing.
		/// </summary>
		public void ChangeResources(Dictionary<string, int> resources, bool invert = false)
		{
			if (resources == null) {
				return;
			}
			foreach (var resource in resources) {
				var amount = invert ? -resource.Value : resource.Value;
				ChangeResource(resource.Key, amount);
			}
		}

		/// <summary>
		/// A missing key fails even for amount 0, whereas CheckResourceCount treats a missing key
		/// as 0.
		/// </summary>
		public bool HasResource(string key, int amount)
		{
			if (!generatedResources.ContainsKey(key)) {
				return false;
			}
			return generatedResources[key] >= amount;
		}

		public bool CheckResourceCount(string key, int amount)
		{
			if (!generatedResources.ContainsKey(key)) {
				if (amount == 0) {
					return true;
				}
				return false;
			}
			return generatedResources[key] == amount;
		}

		/// <summary>
		/// True only when every listed amount is met; null or empty input passes.
		/// </summary>
		public bool HasResources(Dictionary<string, int> resources)
		{
			if (resources == null) {
				return true;
			}
			foreach (var resource in resources) {
				if (!HasResource(resource.Key, resource.Value)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Requires an exact match for each key; null or empty input passes.
		/// </summary>
		public bool CheckResources(Dictionary<string, int> resources)
		{
			if (resources == null) {
				return true;
			}
			foreach (var resource in resources) {
				if (!CheckResourceCount(resource.Key, resource.Value)) {
					return false;
				}
			}
			return true;
		}
	}
}
