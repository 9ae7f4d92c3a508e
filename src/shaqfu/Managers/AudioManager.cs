/*
 * Plays music, ambient loops and one-shot sounds through AudioSources kept under one root
 * GameObject, which is built on first use and survives scene loads. Music and each ambient theme
 * are sources on the root itself; every one-shot sound gets its own child object that destroys
 * itself when its clip ends. Clips come from Resources by name. The volume settings are read each
 * time a source is set up, and a change to either one updates music and ambients. A sound can be
 * stopped early by the id that PlaySound returns.
 */
using System.Collections.Generic;
using com.lordazo.DRAROLOR.Core;
using UnityEngine;

namespace com.lordazo.shaqfu.Managers
{
    /// <summary>
    /// Plays the game's audio: one main theme (music), ambient themes and sounds, each a clip
    /// from Resources/Audio by name. The volumes follow the settings musicVolume and soundVolume; a
    /// mixer snapshot is recorded by name.
    /// </summary>
    public class AudioManager
    {
        private static AudioManager instance;

        public static AudioManager Instance
        {
            // Built lazily on first access; this is a plain class, so it needs the root object to
            // hold its components.
            get { return instance ?? (instance = new AudioManager()); }
        }

        private GameObject root;
        private AudioSource music;
        /// <summary>
        /// An entry stays until StopSound or Clear, even after its object has destroyed itself, so
        /// its source may compare equal to null.
        /// </summary>
        private readonly Dictionary<uint, AudioSource> sounds = new Dictionary<uint, AudioSource>();
        private readonly Dictionary<string, AudioSource> ambients = new Dictionary<string, AudioSource>();
        /// <summary>
        /// Ids are pre-incremented, so the first sound gets 1 and 0 can mean no sound.
        /// </summary>
        private uint lastSoundId;
        private GameSettings listenedSettings;

        public string CurrentMainTheme { get; private set; }

        public string CurrentSnapshot { get; private set; }

        public AudioRolloffMode DefaultRollOff
        {
            get { return AudioRolloffMode.Linear; }
        }

        private GameObject Root
        {
            get
            {
                EnsureRoot();
                return root;
            }
        }

        private void EnsureRoot()
        {
            // The root is made only once, but the settings check below runs on every call.
            if (root == null)
            {
                root = new GameObject("AudioManager");
                Object.DontDestroyOnLoad(root);
                music = root.AddComponent<AudioSource>();
                music.loop = true;
            }
            GameSettings settings = Game.Instance != null ? Game.Instance.CurrentGameSettings : null;
            // This subscribes only when the settings object differs from the last one seen, so
            // each settings object gets its two delegates once.
            if (settings != null && settings != listenedSettings)
            {
                listenedSettings = settings;
                settings.AddParamDelegate("musicVolume", OnVolumeChange);
                settings.AddParamDelegate("soundVolume", OnVolumeChange);
            }
        }

        private static float Volume(string paramName)
        {
            var settings = Game.Instance != null ? Game.Instance.CurrentGameSettings : null;
            // The volume falls back to 1 when there is no game, no settings or no such parameter.
            return settings != null && settings.HasParamWithName(paramName) ? settings.GetParamValue<float>(paramName) : 1f;
        }

        private void OnVolumeChange(object sender, SettingsEventArgs e)
        {
            // A change to either parameter resets both kinds of volume; one-shot sounds keep the
            // volume they started with.
            music.volume = Volume("musicVolume");
            foreach (var source in ambients.Values)
                source.volume = Volume("soundVolume");
        }

        private static AudioClip LoadClip(string clipName)
        {
            // A null or empty name loads nothing and gives null.
            return string.IsNullOrEmpty(clipName) ? null : Resources.Load<AudioClip>("Audio/" + clipName);
        }

        public void SetMainTheme(string theme)
        {
            EnsureRoot();
            CurrentMainTheme = theme;
            music.clip = LoadClip(theme);
            music.volume = Volume("musicVolume");
            // A missing clip, or a null or empty theme, stops the music instead of playing it.
            if (music.clip != null)
                music.Play();
            else
                music.Stop();
        }

        public void TransitionToSnapshots(string snapshotName, float time)
        {
            CurrentSnapshot = snapshotName;
        }

        public float PlaySound(string soundName)
        {
            uint id;
            return PlaySound(soundName, Vector3.zero, out id);
        }

        public float PlaySound(string soundName, Vector3 position)
        {
            uint id;
            return PlaySound(soundName, position, out id);
        }

        /// <summary>
        /// Plays the sound at the position and gives its id; returns its length in seconds, 0 when
        /// there is no such clip (the id is then 0).
        /// </summary>
        public float PlaySound(string soundName, Vector3 position, out uint soundId)
        {
            soundId = 0;
            AudioClip clip = LoadClip(soundName);
            if (clip == null)
                return 0f;
            var go = new GameObject("Sound " + soundName);
            go.transform.SetParent(Root.transform);
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = Volume("soundVolume");
            source.rolloffMode = DefaultRollOff;
            source.Play();
            // For example, the third sound played gets id 3.
            soundId = ++lastSoundId;
            sounds[soundId] = source;
            // This frees the object after one play of the clip; its id stays in sounds until
            // StopSound or Clear.
            Object.Destroy(go, clip.length);
            return clip.length;
        }

        public void StopSound(uint soundId)
        {
            AudioSource source;
            if (sounds.TryGetValue(soundId, out source))
            {
                sounds.Remove(soundId);
                if (source != null)
                    Object.Destroy(source.gameObject);
            }
        }

        /// <summary>
        /// Gives the source the clip of the theme, with the sound volume; play starts it, loop
        /// repeats it.
        /// </summary>
        public void SetupAudioSource(AudioSource source, string theme, bool play, bool loop = false)
        {
            source.clip = LoadClip(theme);
            source.volume = Volume("soundVolume");
            // This can turn looping on but never off, so a source already set to loop keeps
            // looping.
            source.loop = loop || source.loop;
            if (play && source.clip != null)
                source.Play();
        }

        public void AddAmbientThemes(string[] themes)
        {
            if (themes == null)
                return;
            foreach (var theme in themes)
            {
                // Duplicate theme names are skipped, so each theme has at most one source.
                if (ambients.ContainsKey(theme))
                    continue;
                var source = Root.AddComponent<AudioSource>();
                SetupAudioSource(source, theme, true, true);
                ambients.Add(theme, source);
            }
        }

        public void RemoveAmbientThemes(string[] themes)
        {
            if (themes == null)
                return;
            foreach (var theme in themes)
            {
                AudioSource source;
                if (ambients.TryGetValue(theme, out source))
                {
                    ambients.Remove(theme);
                    source.Stop();
                    // Only the component is destroyed; the root and its other sources remain.
                    Object.Destroy(source);
                }
            }
        }

        /// <summary>
        /// Stops every sound and ambient theme of the level; the main theme plays on.
        /// </summary>
        public void Clear()
        {
            // The keys are copied first because StopSound removes entries from the dictionary
            // being walked.
            foreach (uint id in new List<uint>(sounds.Keys))
                StopSound(id);
            // The keys are copied here too, because RemoveAmbientThemes removes them from
            // ambients.
            RemoveAmbientThemes(new List<string>(ambients.Keys).ToArray());
        }
    }
}
