/*
 * A serializable component record: a name, flat parameters and grouped parameters, read and
 * written as XML. Lookups match parameters by name and return a default value when nothing
 * matches. Equality and hashing use only the name and the flat parameters; groups play no part.
 * Merge and MergeOver combine two components that share a name. Because this is a struct, both
 * change the variable they are called on and return a copy of it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace com.lordazo.DRAROLOR.CES.Model
{
	[Serializable]
	public struct ComponentSL
	{
		[XmlAttribute]
		public string name;

		[XmlArray("paramGroups")]
		[XmlArrayItem("paramGroup")]
		public ParametersGroupSL[] parameterGroups;

		[XmlArray("params")]
		[XmlArrayItem("param")]
		public ParameterValueSL[] parameters;
		
		public string GetName
		{
			get
			{
				return name;
			}
		}

		/// <summary>
		/// Returns the first parameter whose name matches. Because a miss gives a default value,
		/// use HasParam to tell a miss apart from a real parameter.
		/// </summary>
		public ParameterValueSL GetParamWithName(string paramName)
		{
			if (parameters != null)
				foreach (var param in parameters)
					if (param.name == paramName)
						return param;

			return new ParameterValueSL();
		}

		public ParameterValueSL GetParamWithNameFromGroup(string paramName, int groupIndex)
		{
			// Out-of-range or negative group indexes, and a group without params, fall through to
			// the default parameter instead of throwing.
			if (parameterGroups != null && groupIndex < parameterGroups.Length && groupIndex > -1 && parameterGroups[groupIndex].parameters != null)
				foreach (var param in parameterGroups[groupIndex].parameters)
					if (param.name == paramName)
						return param;

			return new ParameterValueSL();
		}

		public bool HasParam(string paramName)
		{
			if (parameters != null)
				foreach (var param in parameters)
					if (param.name == paramName)
						return true;
			return false;
		}

		/// <summary>
		/// Replaces the first parameter with the same name in place. Otherwise it builds a new
		/// array one item longer; for example, two parameters become three, with the new one last.
		/// </summary>
		public void UpdateParameter(ParameterValueSL param)
		{
			if (parameters != null)
				for (int i = 0; i < parameters.Length; i++)
					if (parameters[i].name == param.name)
					{
						parameters[i] = param;
						return;
					}

			List<ParameterValueSL> paramsList = new List<ParameterValueSL>(1 + (parameters == null ? 0 : parameters.Length));
			if (parameters != null)
				paramsList.AddRange(parameters);

			paramsList.Add(param);
			parameters = paramsList.ToArray();
		}

		public override bool Equals(System.Object obj)
		{
			// If parameter is null return false.
			if (obj == null || GetType() != obj.GetType())
			{
				return false;
			}

			ComponentSL c = (ComponentSL)obj;

			// Return true if the fields match:
			if (c.name != name) return false;
			// The sums do not depend on order, so parameters with hashes 3 and 5 match parameters
			// with hashes 5 and 3.
			if (c.GetParametersHashCode () != GetParametersHashCode ()) return false;
			return true;
		}
		
		public override int GetHashCode()
		{
			return ((!string.IsNullOrEmpty(name) ? name.GetHashCode() : 0) + GetParametersHashCode()).GetHashCode();
		}

		/// <summary>
		/// Sums the hash codes of the flat parameters; the sum is 0 when there are none.
		/// </summary>
		public int GetParametersHashCode()
		{
			int hashCode = 0;
			if (parameters != null)
				for (int i = 0; i < parameters.Length; i++)
					hashCode += parameters[i].GetHashCode();

			return hashCode;
		}

		public static ComponentSL CreateComponent(string name, params ParameterValueSL[] parameters)
		{
			return new ComponentSL ()
			{
				name = name,
				parameters = parameters
			};
		}

		/// <summary>
		/// Keeps all of this component's parameters and adds only those from the other component
		/// whose names are not already present. Components with different names come back
		/// unchanged.
		/// </summary>
		public ComponentSL Merge(ComponentSL other)
		{
			if (name != other.name)
				return this;

			List<ParameterValueSL> parametersCopy = parameters != null ? new List<ParameterValueSL>(parameters) : new List<ParameterValueSL>();

			if (other.parameters != null)
				foreach (var p in other.parameters)
				{
					ParameterValueSL param = p;

					if(!parametersCopy.Exists((ParameterValueSL parameter) =>
					    {
						    return parameter.name == param.name;
					    }))
					{
						parametersCopy.Add(param);
					}
				}

			parameters = parametersCopy.ToArray ();

			return this;
		}

		/// <summary>
		/// This component's parameters win over the other's. The result starts from the other's
		/// parameters. A parameter found only here is appended, and a parameter in both places is
		/// replaced by this one's MergeOver applied to the other's. When the other component has no
		/// parameters, nothing changes.
		/// </summary>
		public ComponentSL MergeOver(ComponentSL other)
		{
			if (name != other.name)
				return this;
			
			if(other.parameters != null)
			{
				// Clone makes a new array, so the list never changes the other component's array.
				List<ParameterValueSL> parametersCopy = new List<ParameterValueSL>(other.parameters.Clone () as IEnumerable<ParameterValueSL>);

				if (parameters != null)
					foreach (var p in parameters)
					{
						ParameterValueSL param = p;

						if (!parametersCopy.Exists((ParameterValueSL parameter) =>
						    {
							    return parameter.name == param.name;
						    }))
						{
							parametersCopy.Add(param);
						}
						else
						{
							int otherParamIndex = parametersCopy.FindIndex((ParameterValueSL parameter) =>
							    {
								    return parameter.name == param.name;
							    });

							if(otherParamIndex >= 0)
								parametersCopy[otherParamIndex] = param.MergeOver(parametersCopy[otherParamIndex]);
						}
					}

				parameters = parametersCopy.ToArray ();
			}

			return this;
		}

		#region Static operators
		/// <summary>
		/// Equality goes through Equals, so it also compares only the name and the parameter hash
		/// sum.
		/// </summary>
		public static bool operator == (ComponentSL c1, ComponentSL c2)
		{
			return c1.Equals(c2);
		}

		public static bool operator != (ComponentSL c1, ComponentSL c2)
		{
			return !c1.Equals(c2);
		}
		#endregion
	}
}
