/*
 * Gathers string keys for game modes, input contexts, entity groups, an animator parameter and
 * audio preferences, plus one float period.
 */
namespace com.lordazo.DRAROLOR.CES {
  public class Constants {
    public const string GAMEMODE_MAINMENU = "MenuGameMode";
    public const string GAMEMODE_SESSION = "SessionGameMode";
    public const string INPUT_CONTEXT_SESSION = "session";
    public const string INPUT_CONTEXT_MENU = "menu";
    public const string INPUT_CONTEXT_GENERAL = "general";

    public const float TRIGGER_STAY_PERIOD = 60f;

    /// <summary>
    /// Singular and plural names such as projectile and projectiles are separate keys with
    /// different text.
    /// </summary>
    public const string ENTITY_PROJECTILE = "projectile";
    public const string ENTITY_HELPERS = "helpers";
    public const string ENTITY_CAMERAS = "cameras";
    public const string ENTITY_EFFECT = "effect";
    public const string ENTITY_PROJECTILES = "projectiles";
    public const string ENTITY_EFFECTS = "effects";
    public const string ENTITY_CAMERA = "camera";
    public const string ENTITY_ANIMATION_OBJECTS = "animationObjects";
    public const string ENTITY_ACTIONS = "actions";

    public const string MECANIM_ABILITY_TIMER = "AbilityTimer";
    /// <summary>
    /// These four hold the same text as the matching SettingsConstants audio keys, so keep them in
    /// step wherever both name one stored value.
    /// </summary>
    public const string MUSIC_VOLUME_PREF = "musicVolume";
    public const string MUSIC_ENABLED_PREF = "musicEnabled";
    public const string SOUND_VOLUME_PREF = "soundVolume";
    public const string SOUND_ENABLED_PREF = "soundEnabled";
  }
}
