using System;
using System.Collections.Generic;

namespace com.lordazo.shaqfu.Model
{	
	/// <summary>
	/// Scale coefficient.
	/// </summary>
	public class ScaleCoeff
	{	
	/// <summary>
	/// Initializes a new instance of the <see cref="com.lordazo.shaqfu.Model.ScaleCoeff"/> class.
	/// </summary>
		public ScaleCoeff()
		{
			Scales = new Dictionary<Int32, float>();
		}
			
		/// <summary>
		/// Gets or sets the scales.
		/// </summary>
		/// <value>The scales.</value>
		public Dictionary<Int32, float> Scales {get;set;}

		/// <summary>
		/// Adds the scale.
		/// </summary>
		/// <param name="key">Key.</param>
		/// <param name="value">Value.</param>
		public void AddScale(Int32 key, float value)
		{
		    // Adding an existing key overwrites it, so the last value read for a key wins.
		    if(!Scales.ContainsKey(key))
			{
				Scales.Add(key, value);
				return;
			}
			Scales[key] = value;
		}

		/// <summary>
		/// Gets the scale.
		/// </summary>
		/// <returns>The scale.</returns>
		/// <param name="key">Key.</param>
		public float GetScale(Int32 key)
		{
			if(!Scales.ContainsKey(key))
			{
				// A missing key yields 1, the neutral factor, so unscaled entries need no entry at
				// all.
				return 1f;
			}
			return Scales[key];
		}	    
	}

}
