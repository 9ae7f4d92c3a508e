/*
 * Sets Instance right after the base Awake, then builds state, data and modes, so code such as the
 * screens can read them through ShaqFuGame.Instance. Data files go through three helpers: LoadData
 * deserializes an internal XML resource, DataObjects turns a .paramobj list into an array that is
 * empty when the file holds none, and CreateData fills a new object from each entry. Every config
 * getter reads through GetConfigString, so a missing config or key gives null, 0 or 0f.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.CES;
using com.lordazo.DRAROLOR.CES.Model;
using com.lordazo.DRAROLOR.Core;
using com.lordazo.DRAROLOR.RIS;
using com.lordazo.DRAROLOR.RMS;
using com.lordazo.shaqfu.Model;
using com.lordazo.shaqfu.SystemManagers;
using UnityEngine;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The game object of the main scene. On Awake it builds what the game reads from it: the
    /// settings, the play state over the save read anew, the profile, the game config (game.config), the data lists
    /// (levels, bestiary, dialogues and exclamations, each a .paramobj) and the menu and session
    /// modes, and the stats API (Steam's while Steam runs), whose stats it asks for once and
    /// stores after each frame; on Start it starts the input and the menu.
    /// </summary>
    public class ShaqFuGame : Game
    {
        public const string CAMERA_NAME = "Main Camera";

        /// <summary>
        /// Hides the base class's Instance with the derived type; it stays null until Awake sets
        /// it.
        /// </summary>
        public static new ShaqFuGame Instance { get; private set; }

        public PLATFORM currentPlatform = PLATFORM.PC;

        public Profile Profile { get; private set; }
        public SessionHUDManager SessionHud { get; private set; }
        public SessionCameraManager SessionCamera { get; private set; }
        public IStatsApi StatsApi { get; private set; }

        public List<LevelData> LevelDatas { get; private set; }
        public BestiaryDatas BestiaryDatas { get; private set; }
        public Dictionary<string, DialogueData> DialogueDatas { get; private set; }
        public Dictionary<string, ExclamationData> ExclamationDatas { get; private set; }

        /// <summary>
        /// Null when game.config does not deserialize to a ConfigSL; GetConfigString checks for
        /// that.
        /// </summary>
        private ConfigSL config;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;

            CurrentGameSettings = new GameSettings();
            CurrentGameSettings.Init();
            CurrentGameState = new SFGameState();
            CurrentGameState.LoadState(new SaveData());
            CurrentGameState.OnPlayStateChanged += OnPlayStateChanged;
            Profile = Profile.Load();
            config = LoadData("game.config") as ConfigSL;
            StatsApi = ShaqSteamManager.Instance.WasInitialized ? (IStatsApi)new ShaqSteamStatsApi() : new EmptyStatsApi();
            StatsApi.RequestCurrentStats();

            LevelDatas = new List<LevelData>();
            foreach (var levelObject in DataObjects("levels.paramobj"))
                LevelDatas.Add(CreateData<LevelData>(levelObject));
            BestiaryDatas = new BestiaryDatas();
            foreach (var bestiaryObject in DataObjects("bestiary.paramobj"))
            {
                // Entries are sorted by type: "movie" goes to Movies, "special" to Special, and
                // any other type, null included, to Enemies; the match is case-sensitive, so
                // "Movie" lands in Enemies.
                var data = CreateData<BestiaryData>(bestiaryObject);
                (data.type == "movie" ? BestiaryDatas.Movies : data.type == "special" ? BestiaryDatas.Special : BestiaryDatas.Enemies).Add(data);
            }
            // Keyed by each entry's name; the indexer is used rather than Add, so a repeated name
            // replaces the earlier entry instead of throwing.
            DialogueDatas = new Dictionary<string, DialogueData>();
            foreach (var dialogueObject in DataObjects("dialogues.paramobj"))
                DialogueDatas[dialogueObject.name] = CreateData<DialogueData>(dialogueObject);
            // The same rule as the dialogues: the last entry with a given name wins.
            ExclamationDatas = new Dictionary<string, ExclamationData>();
            foreach (var exclamationObject in DataObjects("exclamations.paramobj"))
                ExclamationDatas[exclamationObject.name] = CreateData<ExclamationData>(exclamationObject);

            var menu = new MenuGameMode();
            menu.HUDManager = new MenuHUDManager(menu);
            menu.CameraManager = new MenuCameraManager(menu, CAMERA_NAME);
            AddGameMode(menu);
            // The session's HUD and camera are also public properties, the same objects the mode
            // holds; the menu's are held only by its mode.
            var session = new SessionGameMode();
            SessionHud = new SessionHUDManager(session);
            SessionCamera = new SessionCameraManager(session, CAMERA_NAME);
            session.HUDManager = SessionHud;
            session.CameraManager = SessionCamera;
            AddGameMode(session);
        }

        protected virtual void Start()
        {
            InputManager.Instance.Init();
            CurrentGameSettings.InitUI();
            CurrentGameState.SetPlayState(PlayStateTypes.PLAY);
            ActivateGameMode(Constants.GAMEMODE_MAINMENU);
        }

        protected override void LateUpdate()
        {
            base.LateUpdate();
            StatsApi.LateUpdate();
        }

        public GameMode GetGameModeByName(string modeName)
        {
            // Null when the state stored under that name is not a GameMode.
            return Modes.GetState(modeName) as GameMode;
        }

        private static object LoadData(string fileName)
        {
            // The result is whatever object the file deserialized to; callers cast it with as and
            // get null on a type mismatch.
            return ResourceManager.Instance.LazyLoadResource(new ResourceObject(ResourceTypes.XML, ResourceLocationTypes.Internal, fileName)).DeserializedObject;
        }

        private static ParamObjectSL[] DataObjects(string fileName)
        {
            var list = LoadData(fileName) as ParamObjectsSL;
            // An empty array instead of null makes the Awake loops run zero times for a missing or
            // empty list.
            return list != null && list.data != null ? list.data : new ParamObjectSL[0];
        }

        private static T CreateData<T>(ParamObjectSL paramObject) where T : new()
        {
            // The new T is held as object so that the instance filled by SetObjectParameters is
            // the same one cast back and returned, even when T is a struct.
            object data = new T();
            ParamObjectSL.SetObjectParameters(typeof(T), data, paramObject);
            return (T)data;
        }

        #region Config
        public string GetConfigString(string key)
        {
            var param = config != null ? config.GetItemByName<ParameterValueSL>(key) : null;
            return param != null ? param.GetString : null;
        }

        public string GetStringFromConfig(string key)
        {
            return GetConfigString(key);
        }

        public float GetConfigFloat(string key)
        {
            string value = GetConfigString(key);
            // Uses the invariant culture, so "1.5" reads as 1.5 under any system locale; a missing
            // key gives 0f, and a value that is not a number makes float.Parse throw a
            // FormatException.
            return value != null ? float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0f;
        }

        public int GetConfigInt(string key)
        {
            string value = GetConfigString(key);
            // Follows the same rules as GetConfigFloat: "12" gives 12 and a missing key gives 0,
            // while "12.5" throws a FormatException because int.Parse takes no decimal point.
            return value != null ? int.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : 0;
        }
        #endregion

        /// <summary>
        /// The key or gamepad button bound to the input action, as the player sees it.
        /// </summary>
        public string GetActionName(string actionName)
        {
            // Asks for the binding of the device in use at the moment of the call, so the name
            // follows a switch between keyboard and gamepad.
            return InputManager.Instance.GetKeyCode(actionName, InputManager.Instance.IsInputFromGamepad).ToString();
        }
    }
}
