/*
 * Collects a map from actor to theme out of parameter groups, one pair per group, and both
 * parameters must be present.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.Model
{
	public class ExclamationData : IParamGroupComponent
	{
		public float minTime;
		public float maxTime;
		public float chance;

		public Dictionary<string, string> items;

		public ExclamationData() 
		{
		}

		#region IParamGroupComponent implementation
		public void SetupParamGroups(DRAROLOR.CES.Model.ParametersGroupSL[] paramGroups)
		{
			if (items == null) {
				items = new Dictionary<string, string>();
			}

			// One parameter dictionary is reused and cleared after each group; a repeated actor
			// makes items.Add throw ArgumentException.
			Dictionary<String, String> parameterSet = new Dictionary<string, string>();
			foreach (var paramGroup in paramGroups)
			{
				if (null != paramGroup.parameters) {
					foreach (var value in paramGroup.parameters) {
						parameterSet.Add(value.name, value.GetString);
					}
				}
				items.Add(parameterSet["actor"], parameterSet["theme"]);

				parameterSet.Clear();
			}
		}
		#endregion
	}
}
