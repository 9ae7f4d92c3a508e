using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using System.Globalization;

namespace com.lordazo.shaqfu.Model
{	
	/// <summary>
	/// Subtitle data.
	/// </summary>
	public struct SubtitleData
	{	
		/// <summary>
		/// Gets or sets the time.
		/// </summary>
		/// <value>The time.</value>
		public float Time {get;set;}
		
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text {get;set;}
	}
	
	/// <summary>
	/// Subtitles data.
	/// </summary>
	public class SubtitlesData
	{
		/// <summary>
		/// The subtitles.
		/// </summary>
	    public List<SubtitleData> subtitles;

	    /// <summary>
	    /// Setups the param groups.
	    /// </summary>
	    /// <param name="paramGroups">Parameter groups.</param>
		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
	        // Subtitles append across calls, in group order; nothing sorts them by time.
	        if(subtitles == null)
	        {
	            subtitles = new List<SubtitleData>();
	        }
	        
			Dictionary<String, System.Object> paramGroup = new Dictionary<string, System.Object>();
            // Fill group and save to dictionary
		    
	        foreach(var group in paramGroups)
	        {
	            // for each parameters in group
				if(group.parameters != null)
				{
    	            // A duplicate parameter name inside one group makes Add throw.
    	            foreach(var param in group.parameters)
    	            {
    	                // Append parameter to group
    	                paramGroup.Add(param.name, param.GetString);                
    	            }
    	        }
		        // Subtitle parameters
	            SubtitleData subtitle = new SubtitleData()
		        {   
		            Time = paramGroup.ContainsKey("time")? float.Parse((string)paramGroup["time"],  CultureInfo.InvariantCulture.NumberFormat): 0,
		            Text = paramGroup.ContainsKey("text") ? paramGroup["text"] as string: string.Empty,
		        };
		        
		        // A missing time becomes 0 and missing text becomes empty; time is parsed with the
		        // invariant culture so "1.5" reads the same on every locale, and a malformed value
		        // throws.
		        subtitles.Add(subtitle);       
		        paramGroup.Clear();
	        }
		}
	} 
}
