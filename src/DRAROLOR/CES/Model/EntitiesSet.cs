/*
 * Holds named entity lists. GetSet returns the first list with a matching name, or null if none
 * matches.
 */
using System;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.DRAROLOR.CES.Model
{
	[Serializable]
	public class EntitiesSet
	{
		[XmlArray("EntitiesSLs")]
		[XmlArrayItem("EntitiesSL")]
		public EntitiesSL[] entitiesSL;

		public EntitiesSL GetSet(string name)
		{
			foreach (var sl in entitiesSL)
				if (sl.name == name)
					return sl;

			return null;
		}
	}
}
