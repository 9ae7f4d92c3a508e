/*
 * Static helpers that join a category, level and message with spaces into one line and write it
 * through Unity's Debug.Log.
 */
using UnityEngine;

public class Log {
    public enum Category {
        Console,
        Network,
        System
    };

    public enum Level {
        Trivial,
        Minor,
        Normal,
        Important,
        Critical
    };

    public Log() {
    }

    /// <summary>
    /// Enum values print by name, so Record(Category.Network, Level.Critical, "lost") logs "Network
    /// Critical lost"; level does not filter output.
    /// </summary>
    public static void Record(Category category, Level level, string message) {
        Debug.Log(category + " " + level + " " + message);
    }

    /// <summary>
    /// Builds and writes exactly the same line as Record.
    /// </summary>
    public static void RecordNoTime(Category category, Level level, string message) {
        Debug.Log(category + " " + level + " " + message);
    }
}
