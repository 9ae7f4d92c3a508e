using System;
using System.Collections.Generic;
using com.lordazo.DRAROLOR.RMS;

namespace com.lordazo.shaqfu.Core
{
    /// <summary>
    /// The player's progress, kept in the save's Profile section: difficulty, unlocked chapters
    /// ("level:chapter"; the first chapter of the first level is always open), points per level,
    /// movies played and characters met. Every change is written at once.
    /// </summary>
    [Serializable]
    public class Profile
    {
        public int Difficulty = Core.Difficulty.Medium;
        public List<string> UnlockedChapters = new List<string>();
        public List<string> LevelPoints = new List<string>();
        public List<string> PlayedMovies = new List<string>();
        public List<string> UnlockedCharacters = new List<string>();

        /// <summary>
        /// The profile of the current save, or a new one.
        /// </summary>
        public static Profile Load()
        {
            return SaveManager.Instance.CurrentSave.GetSection<Profile>(SaveSections.Profile) ?? new Profile();
        }

        public bool DoesProgressExist()
        {
            return UnlockedChapters.Count > 0 || LevelPoints.Count > 0;
        }

        public void Reset()
        {
            Difficulty = Core.Difficulty.Medium;
            UnlockedChapters.Clear();
            LevelPoints.Clear();
            PlayedMovies.Clear();
            UnlockedCharacters.Clear();
            Save();
        }

        public bool IsChapterUnlocked(int level, int chapter)
        {
            return (level == 0 && chapter == 0) || UnlockedChapters.Contains(level + ":" + chapter);
        }

        public void UnlockChapter(int level, int chapter)
        {
            Add(UnlockedChapters, level + ":" + chapter);
        }

        public void UnlockLevel(int level)
        {
            UnlockChapter(level, 0);
        }

        public int GetPoints(int level)
        {
            string entry = LevelPoints.Find(e => e.StartsWith(level + ":"));
            return entry != null ? int.Parse(entry.Substring(entry.IndexOf(':') + 1)) : 0;
        }

        public void SetPoints(int level, int points)
        {
            LevelPoints.RemoveAll(e => e.StartsWith(level + ":"));
            LevelPoints.Add(level + ":" + points);
            Save();
        }

        /// <summary>
        /// Marks the movie as played; true when it had not been played before.
        /// </summary>
        public bool CanPlayMovie(string movie)
        {
            return Add(PlayedMovies, movie);
        }

        public bool WasMoviePlayed(string movie)
        {
            return PlayedMovies.Contains(movie);
        }

        public void UnlockCharacter(string character)
        {
            Add(UnlockedCharacters, character);
        }

        public bool WasCharacterUnlocked(string character)
        {
            return UnlockedCharacters.Contains(character);
        }

        private bool Add(List<string> list, string entry)
        {
            if (list.Contains(entry))
                return false;
            list.Add(entry);
            Save();
            return true;
        }

        private void Save()
        {
            SaveData save = SaveManager.Instance.CurrentSave;
            save.SetSection(SaveSections.Profile, this);
            save.Flush();
        }
    }
}
