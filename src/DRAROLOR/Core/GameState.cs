/*
 * Holds the current save and play state. LoadState stores the save both here and as SaveManager's
 * current save, SetPlayState raises OnPlayStateChanged with the previous and new state only on a
 * real change, and the profile ConfigSL and EntitiesSL fields are exposed read-only. The remaining
 * virtual methods have empty bodies here.
 */
using System.Xml.Serialization;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.shaqfu.Core;


namespace com.lordazo.DRAROLOR.Core
{
    public class GameState
    {
        public delegate void PlayStateChangedDelegate(PlayStateTypes prevState, PlayStateTypes newState);
        public event PlayStateChangedDelegate OnPlayStateChanged;

	    public SaveData CurrentStateData{
		    get;
		    set;
	    }
        public PlayStateTypes CurrentPlayState;

        protected EntitiesSL profileEntitiesSL;
        protected ConfigSL profileDamageTypesSL;
        protected ConfigSL profileManningsSL;

        public GameState()
        {
        }

        public virtual void CreateDefault(){

        }

        public virtual void LoadState(SaveData save)
        {
		    CurrentStateData = save;
            SaveManager.Instance.CurrentSave = save;
        }

        public virtual void SaveState()
        {

        }

        public virtual void SaveStateToSave(SaveData save)
        {

        }


        public virtual void ClearCurrentState()
        {
            // Removes the profile section from SaveManager's current save, which after LoadState
            // is the same object as CurrentStateData.
            SaveManager.Instance.CurrentSave.RemoveSection(SaveSections.Profile);
        }

        public void SetPlayState(PlayStateTypes newState)
        {
            // Setting the same state again raises no event.
            if (CurrentPlayState == newState) { return; }

            var prevState = CurrentPlayState;
            CurrentPlayState = newState;

            if (OnPlayStateChanged != null)
                OnPlayStateChanged(prevState, newState);
        }

        public ConfigSL ProfileDamageTypesSL
        {
            get { return profileDamageTypesSL; }
        }

        public ConfigSL ProfileManningsSL
        {
            get { return profileManningsSL; }
        }

        public virtual EntitiesSL GetEntitiesSL()
        {
            return profileEntitiesSL;
        }

    }
}
