/*
 * Builds a dialogue's lines from parameter groups, one DialogueItem per group, where only the text
 * parameter is required.
 */
using System;
using System.Collections.Generic;
using System.Text;
using com.lordazo.DRAROLOR.CES.Components;
using UnityEngine;

namespace com.lordazo.shaqfu.Model
{
	public struct DialogueItem
	{
		public string Name
		{
			get;
			set;
		}//Имя актера

		public string Picture
		{
			get;
			set;
		}//Иконка спикера

		public string Text
		{
			get;
			set;
		}//Текст сообщения

		public string Side
		{
			get;
			set;
		}//Сторона на которой должна быть иконка left, right или undefined(левая/правая взависимости от положения)

		public int Width
		{
			get;
			set;
		}//Ширина блока сообщения в процентах 0-100 или -1 если не указана.(Будет растянута на возможный максимум.)

		public string VoiceOver
		{
			get;
			set;
		}//VoiceOver
	}

	public class DialogueData : IParamGroupComponent
	{
		public string alert;

		public bool notPauseGame;

		public List<DialogueItem> items;

		public DialogueData() 
		{
		}

		#region IParamGroupComponent implementation
		/// <summary>
		/// Items are appended, so a second call adds to earlier lines. A group without text makes
		/// the indexer throw KeyNotFoundException, and a parameter name repeated within a group
		/// throws ArgumentException from Add. Missing optional strings become null.
		/// </summary>
		public void SetupParamGroups(DRAROLOR.CES.Model.ParametersGroupSL[] paramGroups)
		{
			if (items == null) {
				items = new List<DialogueItem>();
			}

			foreach (var paramGroup in paramGroups)
			{
				Dictionary<String, String> parameterSet = new Dictionary<string, string>();
				if (null != paramGroup.parameters) {
					foreach (var value in paramGroup.parameters) {
						parameterSet.Add(value.name, value.GetString);
					}
				}
				// Width is read with Int32.Parse, so a non-numeric value throws FormatException,
				// and an absent width becomes -1.
				var item = new DialogueItem
				{
					Name			= parameterSet.ContainsKey("name") ? parameterSet["name"] : null,
					Picture			= parameterSet.ContainsKey("picture") ? parameterSet["picture"] : null,
					Text			= parameterSet["text"],
					Side			= parameterSet.ContainsKey("side") ? parameterSet["side"] : null,
					Width			= parameterSet.ContainsKey("width") ? Int32.Parse(parameterSet["width"]) : -1,
					VoiceOver		= parameterSet.ContainsKey("voiceOver") ? parameterSet["voiceOver"] : null,
				};
				items.Add(item);
				parameterSet.Clear();
			}
		}
		#endregion
	}
}
