/*
 * Keeps the game's settings as a ConfigSL taken from the internal "settings.config" resource,
 * replaced by a saved "Settings" section when one exists, and caches each parameter by name in
 * settingsDictionary, which the getters read. Init loads defaults at once, then waits for storage
 * (on PS4 through a global event) before loading the saved section asynchronously. Instant
 * parameters passed to OnParamChange are applied and saved at once; others are staged in
 * changedParameters until ApplyChanges commits them or CancelChanges drops them. ApplyChanges
 * copies the cache back into CurrentSettings, notifies listeners and can save. Loaded settings are
 * applied only after InitUI has also run.
 */
using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR;
using Events;
using UnityEngine;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.CES.Model;
using System.Xml.Serialization;
using System.Globalization;


namespace com.lordazo.DRAROLOR.Core
{
    public class GameSettings
    {
	    /// <summary>
	    /// Section key used to check for, load and save the settings in the save storage.
	    /// </summary>
	    public const string SectionName = "Settings";
        /// <summary>
        /// Staged edits by parameter name, holding raw string values; they do not touch the cache
        /// until ApplyChanges, and a second edit of the same name replaces the first.
        /// </summary>
        protected Dictionary<string, string> changedParameters = new Dictionary<string, string>();
	
	    /// <summary>
	    /// Name-to-parameter cache rebuilt by CacheSettings; it stays null until settings have been
	    /// cached once, which HasParamWithName guards against.
	    /// </summary>
	    protected Dictionary<string, SettingsParam> settingsDictionary;
        /// <summary>
        /// Listeners called with the applied value of a parameter; the dictionary is created on the
        /// first AddParamDelegate call with changed false.
        /// </summary>
        protected Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>> handlersDictionary;
        /// <summary>
        /// Listeners called with the staged value of a parameter while it waits in
        /// changedParameters; the dictionary is created on the first AddParamDelegate call with
        /// changed true.
        /// </summary>
        protected Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>> changedHandlersDictionary;

        /// <summary>
        /// Set by InitUI; TryApply does nothing until it is true.
        /// </summary>
        protected bool isCreated;

	    public GameSettings(){
	    }
	
	    public ConfigSL CurrentSettings{
		    get;
		    set;
	    }

        public virtual void Init()
        {
            // Defaults are cached right away so the getters work before the saved section has been
            // read.
            CurrentSettings = DefaultSettings;
            CacheSettings();
            // On PS4 loading waits for the storage-loaded event; other platforms continue
            // immediately with no event object.
            if (Application.platform == RuntimePlatform.PS4)
            {
                this.AddGlobalEventListener(gEvents.OnPlatformStorageLoaded, OnStorageReady);
            }
            else
            {
                OnStorageReady(null);
            }
        }

        public void OnStorageReady(EventObject eventObject)
        {
            if (SaveImplementation.HasSection(SectionName))
            {
                // Completes later through OnSettingsLoaded, which merges, caches and tries to
                // apply.
                SaveImplementation.LoadSectionAsync<ConfigSL>(SectionName, OnSettingsLoaded);
            }
            else
            {
                // With no saved section the defaults become current and TryApply runs on them.
                CurrentSettings = DefaultSettings;
                CacheSettings();
                TryApply();
            }
        }

	    /// <summary>
	    /// Rebuilds the cache from scratch out of CurrentSettings.data; the first entry for a name
	    /// wins and later duplicates are skipped. A missing or empty defaultValue falls back to the
	    /// current value, so an entry with value 5 and no default is cached with default "5". When
	    /// CurrentSettings is null the old cache is kept.
	    /// </summary>
	    private void CacheSettings(){
		    if(CurrentSettings!=null){
			    settingsDictionary = new Dictionary<string, SettingsParam>();
                foreach (ParameterValueSL p in CurrentSettings.data)
                {
                    if (!settingsDictionary.ContainsKey(p.Name))
                    {
						settingsDictionary.Add(p.Name, new SettingsParam(p.Name, p.value.ToString(), p.type, !string.IsNullOrEmpty(p.defaultValue)? p.defaultValue : p.value.ToString()));
                    }
                }
		    }
	    }

        /// <summary>
        /// Loads the internal settings.config as XML through ResourceManager on every access and
        /// returns its deserialized ConfigSL.
        /// </summary>
        private ConfigSL DefaultSettings
        {
            get
            {
                ResourceObject sres = new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, "settings.config");
                ResourceManager.Instance.LoadResource(ref sres);
                return (ConfigSL)sres.DeserializedObject;
            }
        }

	    /// <summary>
	    /// Takes the same route as settings read from storage, so the given object is merged with
	    /// defaults, cached and applied when allowed.
	    /// </summary>
	    public void ForceSetSettings(ConfigSL settings){
            OnSettingsLoaded(settings);
	    }
	
	    private void OnSettingsLoaded(ConfigSL settings){
		    // A null object or one without data is treated as no save and replaced by defaults.
		    if(settings != null && settings.data != null){
				CurrentSettings = settings;
			    // The loaded settings become current and are combined with the defaults through
			    // MergeOver before caching.
			    CurrentSettings.MergeOver(DefaultSettings);
		    }else{
			    CurrentSettings = DefaultSettings;
		    }
		    // The getters read only the cache, so it must be rebuilt after every change of
		    // CurrentSettings.
		    CacheSettings();

            TryApply();
	    }

        /// <summary>
        /// Applies and saves the cached settings only when InitUI has run and, on PS4, login is
        /// ready to start; otherwise it returns without effect.
        /// </summary>
        private void TryApply()
        {
            if (Application.platform == RuntimePlatform.PS4 && !PS4Login.Instance.ReadyToStart)
            {
                return;
            }
            else if (!isCreated)
            { 
                return; 
            }

            ApplyChanges(true);
        }

        /// <summary>
        /// Whichever of InitUI and settings loading happens last triggers the apply, since both end
        /// in TryApply.
        /// </summary>
        public virtual void InitUI()
        {
            isCreated = true;
            TryApply();
        }
	
        /// <summary>
        /// False for a null or empty name, and for any name while the cache does not exist yet.
        /// </summary>
        public bool HasParamWithName(string paramName)
        {
            if (string.IsNullOrEmpty(paramName))
            {
                return false;
            }

            return settingsDictionary != null && settingsDictionary.ContainsKey(paramName);
        }

        /// <summary>
        /// Unknown names yield a new default SettingsParam rather than null.
        /// </summary>
        public SettingsParam GetParamWithName(string paramName)
        {
            if(HasParamWithName(paramName)){
                return settingsDictionary[paramName];
            }

            return new SettingsParam();
        }

        /// <summary>
        /// Converts the cached string with the invariant culture, so "0.5" becomes 0.5f for T float
        /// on any locale; unknown names give default(T), and a string that cannot be converted
        /// makes Convert.ChangeType throw.
        /// </summary>
        public T GetParamValue<T>(string paramName)
        {
            if (HasParamWithName(paramName))
            {
                return (T)Convert.ChangeType(settingsDictionary[paramName].value, typeof(T), CultureInfo.InvariantCulture);
            }

            return default(T);
        }

        /// <summary>
        /// Returns the staged value if the parameter has been edited but not applied, otherwise the
        /// applied one.
        /// </summary>
        public T GetChangedParamValue<T>(string paramName)
        {
            if (changedParameters.ContainsKey(paramName))
            {
                return (T)Convert.ChangeType(changedParameters[paramName], typeof(T), CultureInfo.InvariantCulture);
            }

            return GetParamValue<T>(paramName);
        }

		/// <summary>
		/// Changes only the default of a cached parameter and stores the updated entry back; the
		/// current value stays, unknown names are ignored, and CurrentSettings sees the new default
		/// only when a later apply copies the cache into it.
		/// </summary>
		public virtual void OverrideParamDefault(string paramName, string value)
		{
			if (HasParamWithName(paramName))
			{
				SettingsParam p = settingsDictionary[paramName];
				p.defaultValue = value;

				settingsDictionary[paramName] = p;
			}
		}

		public T GetDefaultParamValue<T>(string paramName)
		{
			if (HasParamWithName(paramName))
			{
				return (T)Convert.ChangeType(settingsDictionary[paramName].defaultValue, typeof(T), CultureInfo.InvariantCulture);
			}

			return default(T);
		}

		/// <summary>
		/// Resets by passing the default through OnParamChange, so an Instant parameter is applied
		/// and saved at once while any other one is only staged.
		/// </summary>
		public virtual void OnParamDefault(string paramName, bool invokeChange = false)
		{
			OnParamChange(paramName, GetDefaultParamValue<string>(paramName), invokeChange);
		}

		/// <summary>
		/// A cached Instant parameter is written to the cache, its applied listeners run and it is
		/// copied into CurrentSettings; the invokeChange flag does not affect this path. Any other
		/// parameter, including an unknown name, is staged, and its staged-value listeners run only
		/// when invokeChange is true.
		/// </summary>
		public virtual void OnParamChange(string paramName, string paramValue, bool invokeChange = false){
            if (HasParamWithName(paramName) && GetParamWithName(paramName).paramType == ParamTypes.Instant )
            {
                ApplyParam(paramName, paramValue, true, true);

                // Mirrors the cache into the serializable settings so the save holds the new value
                // and default.
                ParameterValueSL p = CurrentSettings.GetItemByName<ParameterValueSL>(paramName);
                p.value = settingsDictionary[paramName].value;
				p.defaultValue = settingsDictionary[paramName].defaultValue;

                // On the PlayStation platform this path does not write the save.
                if (shaqfu.Core.ShaqFuGame.Instance.currentPlatform != shaqfu.Core.PLATFORM.PLAY_STATION)
                {
                    SerializeSettings();
                }
            }
            else
            {
                if (changedParameters.ContainsKey(paramName))
                {
                    changedParameters[paramName] = paramValue;
                }
                else
                {
                    changedParameters.Add(paramName, paramValue);
                }

                if (invokeChange)
                {
                    InvokeDelegatesOnParamChange(paramName, true);
                }
            }
	    }

        /// <summary>
        /// Commits staged edits into the cache, then copies every cached parameter into
        /// CurrentSettings and calls its applied listeners whether it changed or not; with save
        /// true the settings are written afterwards.
        /// </summary>
        public virtual void ApplyChanges(bool save = false)
        {
            if (changedParameters.Count > 0)
            {
                foreach (string paramName in changedParameters.Keys)
                {
                    // ApplyParam notifies listeners as well, so the listeners of an edited param
                    // run twice per apply. A name outside the cache has no value to change.
                    ApplyParam(paramName, changedParameters[paramName], HasParamWithName(paramName), true);
                }

                // Cleared only after the loop, because changing a Dictionary while enumerating its
                // Keys throws.
                changedParameters.Clear();
            }

			foreach (string paramName in settingsDictionary.Keys) 
			{
				ParameterValueSL p = CurrentSettings.GetItemByName<ParameterValueSL>(paramName);
				p.value = settingsDictionary[paramName].value;
				p.defaultValue = settingsDictionary[paramName].defaultValue;

				InvokeDelegatesOnParamChange(paramName);
			}

			if(save)
				SerializeSettings();
        }

		/// <summary>
		/// Drops staged edits without notifying anyone; the cache and CurrentSettings are
		/// untouched.
		/// </summary>
		public virtual void CancelChanges(){
			changedParameters.Clear ();
		}

		/// <summary>
		/// With changed false the delegate hears applied values, with changed true staged ones; a
		/// delegate already registered for the name is not added again, and delegates run in
		/// registration order.
		/// </summary>
		public void AddParamDelegate(string paramName, EventHandler<SettingsEventArgs> eventDelegate, bool changed = false){
            if (!changed)
            {
                if (handlersDictionary == null)
                {
                    handlersDictionary = new Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>>();
                }
            }
            else
            {
                if (changedHandlersDictionary == null)
                {
                    changedHandlersDictionary = new Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>>();
                }
            }

            Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>> handlers = (!changed)? handlersDictionary : changedHandlersDictionary;


			if (!handlers.ContainsKey(paramName))
		    {
                handlers.Add(paramName, new LinkedList<EventHandler<SettingsEventArgs>>());
		    }

            if (!handlers[paramName].Contains(eventDelegate))
		    {    
                handlers[paramName].AddLast(eventDelegate);
		    }
		}

        /// <summary>
        /// Does nothing if the list, the name or the delegate is not registered.
        /// </summary>
        public void RemoveParamDelegate(string paramName, EventHandler<SettingsEventArgs> eventDelegate, bool changed = false)
        {
            Dictionary<string, LinkedList<EventHandler<SettingsEventArgs>>> handlers = (!changed) ? handlersDictionary : changedHandlersDictionary;

            if (handlers == null) { return; }

            if (!handlers.ContainsKey(paramName))
            {
                return;
            }

            if (handlers[paramName].Contains(eventDelegate))
            {
                handlers[paramName].Remove(eventDelegate);
            }
        }

        /// <summary>
        /// The next node is read before each call, so a handler can remove itself during the walk
        /// without ending it. Applied listeners get the cached entry and only for cached names;
        /// staged listeners get an entry built from the staged value.
        /// </summary>
        protected void InvokeDelegatesOnParamChange(string paramName, bool changed = false)
        {
            if (!changed)
            {
                if (handlersDictionary != null && HasParamWithName(paramName) && handlersDictionary.ContainsKey(paramName))
                {
                    LinkedListNode<EventHandler<SettingsEventArgs>> current = handlersDictionary[paramName].First;
                    LinkedListNode<EventHandler<SettingsEventArgs>> next;
                    while (current != null)
                    {
                        next = current.Next;
                        if (current.Value != null)
                        {
                            current.Value(this, new SettingsEventArgs(settingsDictionary[paramName]));
                        }
                        current = next;
                    }
                }
            }
            else if(changedParameters.ContainsKey(paramName) && changedHandlersDictionary != null && changedHandlersDictionary.ContainsKey(paramName))
            {
                // For a name outside the cache the entry gets ParamTypes.Unknown and uses the
                // staged value as its default; otherwise type and default come from the cache.
                SettingsParam sp = new SettingsParam(paramName, changedParameters[paramName],
                    (HasParamWithName(paramName))? settingsDictionary[paramName].paramType : ParamTypes.Unknown,
                    (HasParamWithName(paramName))? settingsDictionary[paramName].defaultValue : changedParameters[paramName]);
                
                LinkedListNode<EventHandler<SettingsEventArgs>> current = changedHandlersDictionary[paramName].First;
                LinkedListNode<EventHandler<SettingsEventArgs>> next;
                while (current != null)
                {
                    next = current.Next;
                    if (current.Value != null)
                    {
                        current.Value(this, new SettingsEventArgs(sp));
                    }
                    current = next;
                }
            }
           
        }

	    /// <summary>
	    /// With changeValue true the name must be cached, since the indexer throws
	    /// KeyNotFoundException otherwise; ApplyChanges passes HasParamWithName as changeValue, so
	    /// unknown names only notify. With invokeChange true the applied listeners run afterwards.
	    /// </summary>
	    protected virtual void ApplyParam(string paramName, string paramValue, bool changeValue = false, bool invokeChange = false){

            if (changeValue)
            {
                SettingsParam paramSL = settingsDictionary[paramName];
                paramSL.value = paramValue;
                settingsDictionary[paramName] = paramSL;
            }

            if (invokeChange)
            {
                InvokeDelegatesOnParamChange(paramName);
            }
	    }

        /// <summary>
        /// Writes the whole current settings object as XML under SectionName.
        /// </summary>
        protected virtual void SerializeSettings()
        {
            SaveImplementation.SaveObjectToXML(SectionName, CurrentSettings);
        }

        /// Helper function to create resourceId. game settings - ID_SETTINGS_CAPCURE_THRESH_HOLD
        public static int CreateResourceID(string rName, string rType = "config")
        {
            // Looks the ID up with the fixed language code "EN", so every ID made here is resolved
            // for that language.
            return ResourceObject.GetIDByNameAndType(rName, rType, "EN");
        }
    }
}
