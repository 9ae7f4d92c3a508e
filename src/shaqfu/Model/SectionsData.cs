using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.shaqfu.Model
{	
	/// <summary>
	/// Section data.
	/// </summary>
	public struct SectionData
	{	
	/// <summary>
	/// The style bold.
	/// </summary>
		public const string STYLE_BOLD = "bold";
		
		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="com.lordazo.shaqfu.Model.SectionData"/> is bold.
		/// </summary>
		/// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
		public bool Bold {get;set;}
		
		/// <summary>
		/// Gets or sets the title.
		/// </summary>
		/// <value>The title.</value>
		public string Title {get;set;}
		
		/// <summary>
		/// Gets or sets the members.
		/// </summary>
		/// <value>The members.</value>
		public string[] Members {get;set;}
	}
	
	/// <summary>
	/// Sections data.
	/// </summary>
	public class SectionsData : IParamGroupComponent
	{
		/// <summary>
		/// The sections.
		/// </summary>
	    public List<SectionData> sections;

		/// <summary>
		/// Setups the param groups.
		/// </summary>
		/// <param name="paramGroups">Parameter groups.</param>
		public void SetupParamGroups(ParametersGroupSL[] paramGroups)
		{
	        // Sections accumulate across calls; repeated setup appends rather than replacing
	        // earlier entries.
	        if(sections == null)
	        {
	            sections = new List<SectionData>();
	        }
	        
			// One dictionary is reused per group and cleared after each, so names only need to be
			// unique within a single group.
			Dictionary<String, System.Object> paramGroup = new Dictionary<string, System.Object>();
            // Fill group and save to dictionary
		    
	        foreach(var group in paramGroups)
	        {
	            // for each parameters in group
				if(group.parameters != null)
				{
    	            foreach(var param in group.parameters)
    	            {
    	                // Append parameter to group
    	                if(param.values != null)
    	                {
                            // Parameters with a values list are stored as string arrays, which is
                            // what lets "members" cast to string[] below.
                            paramGroup.Add(param.name, param.GetStringArray);
    	                }
    	                else
                        {
                            // A duplicate parameter name inside one group makes Add throw.
                            paramGroup.Add(param.name, param.GetString);
                        }                
    	            }
    	        }
		        // Section parameters
	            SectionData section = new SectionData()
		        {   
		            Bold    = paramGroup.ContainsKey("style")? paramGroup["style"] as string == SectionData.STYLE_BOLD: false,
		            Title   = paramGroup.ContainsKey("title") ? paramGroup["title"] as string: null,
		            Members = paramGroup.ContainsKey("members") ? paramGroup["members"] as string[]: null,
		        };
		        
		        // Every group yields a section, even with null parameters; such a section has Bold
		        // false and null Title and Members.
		        sections.Add(section);       
		        paramGroup.Clear();
	        }
		}
	} 
}
