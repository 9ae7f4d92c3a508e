/*
 * Describes a level: its scene, pools, music and camera settings are held in fields, and an
 * ordered chapter list is built from parameter groups. SceneName falls back to name when sceneName
 * is null or empty, and notDebugchapters leaves out chapters typed as debug.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using com.lordazo.DRAROLOR.CES.Components;

namespace com.lordazo.shaqfu.Model
{
	public struct LevelChapter
	{
		/// <summary>
		/// Values compared against Type, which is null for a chapter without a type parameter.
		/// </summary>
		public const string TYPE_DEBUG = "debug";
		public const string TYPE_MOVIE = "movie";
		public string CheckPointName {
			get;
			set;
		}

		public string Name {
			get;
			set;
		}

		public string CompletedZone {
			get;
			set;
		}

		public string Picture {
			get;
			set;
		}

		public string Type {
			get;
			set;
		}

		public string Movie {
			get;
			set;
		}

		public int Index {
			get;
			set;
		}
	}

	public class LevelData : IParamGroupComponent
	{
		public string name;
		public string nameUI;
		public string sceneName;
		public bool isFinalLevel;
		public bool isHellEffect;//Адские уровни. "hell_1" отображаются в бастиарии как "hell_1","hell_2".
		public string level;
		public string waves;
		public List<LevelChapter> chapters;
		public string musicTheme;
		public string[] actorsPool;
		public string[] disablePoolMask;
		public string[] projectilesPool;
		public string debugColor;
		public string cameraPath;
		public float spawnOffset;
		public string introMovie;

		public LevelData() 
		{
		}

		public string SceneName {
			get {
				return !String.IsNullOrEmpty(sceneName) ? sceneName : name;
			}
		}

		#region IParamGroupComponent implementation

		/// <summary>
		/// Each group becomes a chapter appended to the list: name and picture are required, and
		/// the other string fields default to null. Index counts from 0 in group order within this
		/// call.
		/// </summary>
		public void SetupParamGroups(DRAROLOR.CES.Model.ParametersGroupSL[] paramGroups)
		{
			if (chapters == null) {
				chapters = new List<LevelChapter>();
			}

			int index = 0;
			foreach (var paramGroup in paramGroups)
			{
				Dictionary<String, String> parameterSet = new Dictionary<string, string>();
				if (null != paramGroup.parameters) {
					foreach (var value in paramGroup.parameters) {
						parameterSet.Add(value.name, value.GetString);
					}
				}
				LevelChapter chapter = new LevelChapter
				{
					Name			= parameterSet["name"],
					Picture			= parameterSet["picture"],
					CheckPointName 	= parameterSet.ContainsKey("checkpoint") ? parameterSet["checkpoint"] : null,
					CompletedZone	= parameterSet.ContainsKey("completedZone") ? parameterSet["completedZone"] : null,
					Type			= parameterSet.ContainsKey("type") ? parameterSet["type"] : null,
					Movie			= parameterSet.ContainsKey("movie") ? parameterSet["movie"] : null,
					Index			= index++,
				};
				chapters.Add(chapter);

				parameterSet.Clear();
			}
		}
		#endregion

		/// <summary>
		/// Builds a new list on every read, and a null Type counts as not debug. Chapters keep
		/// their original Index, so from [debug, normal] the result holds one chapter with Index 1.
		/// </summary>
		public List<LevelChapter> notDebugchapters {
			get {
				return chapters.Where(chapter => chapter.Type != LevelChapter.TYPE_DEBUG).ToList();
			}
		}
	}
}
