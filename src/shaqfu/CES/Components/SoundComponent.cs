/*
 * Builds sound source settings from parameter groups named audioSources and appends one
 * CustomSoundSource per group to SoundSources. Each source records a theme, a socket, loop and
 * delay settings, and an animator bool name. Its AudioSource, Animator and TimeToNextTrack are not
 * set here.
 */
using System.Collections.Generic;
using System.Globalization;
using com.lordazo.DRAROLOR.CES.Components;
using com.lordazo.DRAROLOR.CES.Model;
using UnityEngine;

namespace com.lordazo.shaqfu.CES.Components
{
    /// <summary>
    /// A class, so each entry in SoundSources is shared by reference and edits made through it are
    /// seen via the list.
    /// </summary>
    public class CustomSoundSource
    {
        public CustomSoundSource()
        {
        }

        public float TimeToNextTrack { get; set; }
        public AudioSource AudioSource { get; set; }
        public Animator Animator { get; set; }
    
        public bool customLoop;
        public float nextDelayMin;
        public float nextDelayMax;
        public string themeName;
        public string socketName;
        public string animBoolName;
    }

    public struct SoundComponent : IParamGroupComponent
    {
        public string soundTrigger;

        public List<CustomSoundSource> SoundSources { get; set; }

        public void SetupParamGroups(ParametersGroupSL[] paramGroups)
        {
            Dictionary<string, string> paramMap = new Dictionary<string, string>();

            for (int i = 0; i < paramGroups.Length; i++)
            {
                var paramGroup = paramGroups[i];
                // Groups with other names are ignored, and so is an audioSources group with no
                // parameters.
                if (paramGroup.name != "audioSources")
                    continue;

                paramMap.Clear();

                if (paramGroup.parameters == null)
                    continue;

                for (int index = 0; index < paramGroup.parameters.Length; index++)
                {
                    ParameterValueSL param = paramGroup.parameters[index];
                    paramMap.Add(param.name, param.GetString);
                }

                // themeName is required. A missing socket gives an empty string, but a missing
                // animBoolName gives null. customLoop is parsed only when present, so it defaults
                // to false. Both delays default to 0 and are parsed with invariant culture.
                CustomSoundSource sound = new CustomSoundSource
                {
                    themeName = paramMap["themeName"],
                    socketName = paramMap.ContainsKey("socket") ? paramMap["socket"] : string.Empty,
                    customLoop = paramMap.ContainsKey("customLoop") && bool.Parse(paramMap["customLoop"]),
                    animBoolName = paramMap.ContainsKey("animBoolName") ? paramMap["animBoolName"] : null,
                    nextDelayMin = paramMap.ContainsKey("nextDelayMin") ? float.Parse(paramMap["nextDelayMin"], CultureInfo.InvariantCulture) : 0f,
                    nextDelayMax = paramMap.ContainsKey("nextDelayMax") ? float.Parse(paramMap["nextDelayMax"], CultureInfo.InvariantCulture) : 0f,
                };

                // Created with the first source, so with no usable groups SoundSources stays null;
                // later setup calls append.
                if (SoundSources == null)
                {
                    SoundSources = new List<CustomSoundSource>();
                }

                SoundSources.Add(sound);
            }
        }
    }
}
