/*
 * Tells whether a time lies within gap of a dance action's Timeline point, both bounds included.
 */
using com.lordazo.shaqfu.CES.Components;

namespace com.lordazo.shaqfu.CES.Helpers {
	public static class DanceHelper {
		public static bool CheckGap (float currentTime, float gap, DanceAction action) {
			return (currentTime >= action.Timeline - gap) && (currentTime <= action.Timeline + gap);
		}
	}
}
