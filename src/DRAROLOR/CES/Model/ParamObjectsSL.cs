/*
 * XML list and item types for parameterised objects. SetObjectParameters first applies each flat
 * parameter to an object instance. After that it passes any parameter groups to the object's own
 * setup method, which it finds by reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.DRAROLOR.CES.Model
{
	[Serializable]
	public class ParamObjectsSL : DataList
	{
		[XmlArray("data")]
		[XmlArrayItem("paramObject")]
		public ParamObjectSL[] data;

		#region Overriden Properties

		[XmlIgnore]
		public override DataItem[] Data {
			get {
				return data;
			}
			set {
				// Cast throws if any item is not a ParamObjectSL, so this list holds only that
				// type.
				data = value.Cast<ParamObjectSL>().ToArray();
			}
		}

		#endregion
	}

	[Serializable]
	public class ParamObjectSL : DataItem
	{
		[XmlAttribute]
		public string name;

		[XmlArray("params")]
		[XmlArrayItem("param")]
		public ParameterValueSL[] parameters;

		[XmlArray("paramGroups")]
		[XmlArrayItem("paramGroup")]
		public ParametersGroupSL[] parameterGroups;

		#region Overridden Properties
		public override string Name
		{
			get
			{
				return name;
			}
		}
		#endregion

		#region Static Methods
		public static void SetObjectParameters (Type objectType, object objectInstance, ParamObjectSL paramObjectSL)
		{
			if (paramObjectSL != null && paramObjectSL.parameters != null)
			{
				foreach (var param in paramObjectSL.parameters)
				{
					ParameterValueSL.SetObjectParameters (objectType, objectInstance, param);
				}
			}

			// Check for additional parameter groups and try to setup them
			if (paramObjectSL != null && paramObjectSL.parameterGroups != null) {
				// get the setup function
				MethodInfo mi = objectType.GetMethod ("SetupParamGroups");
				// GetMethod looks up a public method by name. If the type has no method of that
				// name, the groups are not applied. The whole group array is passed as the one
				// argument.
				if (mi != null) {
					// invoke the setup
					mi.Invoke (objectInstance, new object[] { paramObjectSL.parameterGroups });
				}
			}
		}
		#endregion
	}

	[Serializable]
	public class ParametersGroupSL : DataItem
	{
		[XmlAttribute("name")]
		public string name;
		[XmlArray("params")]
		[XmlArrayItem("param")]
		public ParameterValueSL[] parameters;
	}
}
