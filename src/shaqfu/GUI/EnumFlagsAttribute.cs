/*
 * Empty Unity property attribute that only marks a field.
 */
using UnityEngine;

namespace com.lordazo.shaqfu.GUI
{
	public class EnumFlagsAttribute : PropertyAttribute
	{
		public EnumFlagsAttribute()
		{
		}
	}
}
