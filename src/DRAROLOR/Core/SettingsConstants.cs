/*
 * Names the settings keys as string constants: gameplay toggles, screen and fullscreen,
 * anisotropic filtering, antialiasing, quality and brightness, post-effects and shadow, a shader
 * flag, audio volumes and switches, sound categories, and three buttons. Several keys come in
 * plural and singular pairs, such as screenResolutions and screenResolution, and each pair uses
 * different text. All values are compile-time constants, so code built against them embeds the
 * strings directly.
 */
namespace com.lordazo.DRAROLOR.Core {
  public class SettingsConstants {
    public const string SETTINGS_SHIP_ANIMATION = "shipAnimation";
    public const string SETTINGS_SHOW_NAMES = "showNames";
    public const string SETTINGS_AUTO_PAUSE = "autoPause";
    public const string SETTINGS_SHOW_PATH = "showPath";
    public const string SETTINGS_SHOW_HINTS = "showHints";

    /// <summary>
    /// A plural key and its singular partner differ only by the trailing s, so a typo between them
    /// yields a different key.
    /// </summary>
    public const string SETTINGS_SCREEN_RESOLUTIONS = "screenResolutions";
    public const string SETTINGS_SCREEN_RESOLUTION = "screenResolution";
    public const string SETTINGS_FULLSCREEN = "fullscreen";

    public const string SETTINGS_ANISOTROPIC_LEVELS = "anisotropicLevels";
    public const string SETTINGS_ANISOTROPIC_LEVEL = "anisotropicLevel";

    public const string SETTINGS_ANTIALIASING_LEVELS = "antialiasingLevels";
    public const string SETTINGS_ANTIALIASING_LEVEL = "antialiasingLevel";

    public const string SETTINGS_GRAPHIC_QUALITY = "graphicQuality";
    public const string SETTINGS_GRAPHIC_BRIGHTNESS = "graphicBrightness";

    public const string SETTINGS_DEPTH_OF_FIELD_EFFECT = "depthOfFieldEffect";
    public const string SETTINGS_BLOOM_EFFECT = "bloomEffect";
    public const string SETTINGS_BLUR_EFFECT = "blurEffect";
    public const string SETTINGS_GLOW_EFFECT = "glowEffect";
    public const string SETTINGS_SHADOW = "shadow";
    public const string SETTINGS_LIGHT_EFFECT = "lightEffect";

    public const string SETTINGS_SHADER_HIGH = "shaderHigh";

    /// <summary>
    /// These volume and enabled keys share their text with the audio preference keys in the CES
    /// Constants class.
    /// </summary>
    public const string SETTINGS_MUSIC_VOLUME = "musicVolume";
    public const string SETTINGS_SOUND_VOLUME = "soundVolume";

    public const string SETTINGS_MUSIC_ENABLED = "musicEnabled";
    public const string SETTINGS_SOUND_ENABLED = "soundEnabled";

    public const string SETTINGS_VOLUME_MODES = "volumeModes";
    public const string SETTINGS_VOLUME_MODE = "volumeMode";

    public const string SETTINGS_SOUND_WARNING = "soundWarning";
    public const string SETTINGS_SOUND_EVENTS = "soundEvents";
    public const string SETTINGS_SOUND_CREW = "soundCrew";
    public const string SETTINGS_SOUND_DOOR = "soundDoor";

    /// <summary>
    /// Unlike the other keys, these three values end in Button, matching the constant names only
    /// loosely.
    /// </summary>
    public const string SETTINGS_APPLY = "applyButton";
    public const string SETTINGS_OK = "okButton";
    public const string SETTINGS_CANCEL = "cancelButton";
  }
}
