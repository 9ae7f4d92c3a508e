using System;
using System.Globalization;

namespace com.lordazo.shaqfu.CES.Components.Ai
{
	public class AIBieberMovePattern
	{
		public AIBieberMovePattern()
		{
			LineIndex = 0;
			Delay = 0f;
			AttackDelay = 0f;
		}
		
		public AIBieberMovePattern(int lineIndex, float delay, float attackDelay )
		{
			LineIndex = lineIndex;
			Delay = delay;
			AttackDelay = attackDelay;
		}
		
		/// <summary>
		/// A null or empty string, or one with fewer than two parts, leaves every value at zero.
		/// Attack delay is read only when there are exactly three parts. Unparsable numbers make
		/// Parse throw.
		/// </summary>
		public AIBieberMovePattern(string rawString, char delimeter = ':' )
		{
			if (string.IsNullOrEmpty(rawString)) return;

			var splittedString = rawString.Split(delimeter);
			if ( splittedString.Length < 2) return;

			LineIndex = Int32.Parse(splittedString[0]);
			Delay = float.Parse(splittedString[1], CultureInfo.InvariantCulture);
			if ( splittedString.Length == 3)
				AttackDelay = float.Parse(splittedString[2], CultureInfo.InvariantCulture);
		}

		public int LineIndex { get; set; }
		public float Delay { get; set; }
		public float AttackDelay { get; set; }
	}
}
