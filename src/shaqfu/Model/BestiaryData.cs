/*
 * Data holders for bestiary entries: each entry turns parameter groups into display sections, and
 * BestiaryDatas keeps entries in enemy, movie and special lists.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.Model
{
	public struct BestiarySection
	{
		public string Name {
			get;
			set;
		}//Название

		public string Icon {
			get;
			set;
		}//Иконка

		public string Picture {
			get;
			set;
		}//Картинка

		public string Description {
			get;
			set;
		}//описание

		public string UnlockName {
			get;
			set;
		}//название закрытого контента

	}

	public class BestiaryData
	{
		public string name;
		public string type;//enemy,movie,

		public List<BestiarySection> Sections; 

		public BestiaryData()
		{
		}

		/// <summary>
		/// Each group becomes one appended section, so repeated calls add to earlier ones. A
		/// missing name, icon, picture or description makes the indexer throw KeyNotFoundException,
		/// while unlockName is optional and null when absent. A parameter name repeated within one
		/// group makes Add throw ArgumentException.
		/// </summary>
		public void SetupParamGroups(DRAROLOR.CES.Model.ParametersGroupSL[] paramGroups)
		{
			if (Sections == null) {
				Sections = new List<BestiarySection>();
			}

			foreach (var paramGroup in paramGroups)
			{
				Dictionary<String, String> parameterSet = new Dictionary<string, string>();
				if (null != paramGroup.parameters) {
					foreach (var value in paramGroup.parameters) {
						parameterSet.Add(value.name, value.GetString);
					}
				}
				BestiarySection section = new BestiarySection
				{
					Name		= parameterSet["name"],
					Icon		= parameterSet["icon"],
					Picture		= parameterSet["picture"],
					Description	= parameterSet["description"],
					UnlockName	= parameterSet.ContainsKey("unlockName") ? parameterSet["unlockName"] : null
				};

				Sections.Add(section);

				parameterSet.Clear();
			}
		}

	}

	public class BestiaryDatas
	{
		public List<BestiaryData> Enemies = new List<BestiaryData>();
		public List<BestiaryData> Movies = new List<BestiaryData>();
		public List<BestiaryData> Special = new List<BestiaryData>();
		public BestiaryDatas() 
		{
		}
	}

}
