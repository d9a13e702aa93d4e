// Stand-in for UnityEngine.Debug, ILogger and LogType (Unity engine): messages go to "Player.log" in the
// data folder (Application.persistentDataPath) unless Debug.logger.logEnabled is false, as in Unity.
// Errors and exceptions also go to stderr; those the engine itself reports (a script callback that threw,
// a coroutine that could not start, ...) do so even while logging is disabled, so that the host always
// sees script failures.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1; this stub defines no Assert member, so Assert values
    /// never reach Write.
    /// </summary>
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public interface ILogger
    {
        bool logEnabled { get; set; }
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; } = true;
    }

    public static class Debug
    {
        static readonly Logger theLogger = new Logger();
        static StreamWriter file;
        static string filePath;

        public static ILogger logger => theLogger;

        public static void Log(object message) => Write(LogType.Log, Str(message));
        public static void LogWarning(object message) => Write(LogType.Warning, Str(message));
        public static void LogError(object message) => Write(LogType.Error, Str(message));
        public static void LogException(Exception exception) => Write(LogType.Exception, Str(exception));

        internal static void EngineError(string message) => Write(LogType.Error, message, true);
        internal static void EngineException(Exception exception) => Write(LogType.Exception, Str(exception), true);

        static string Str(object message) => message == null ? "Null" : message.ToString();
        static string Str(Exception e) => e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;

        static void Write(LogType type, string text, bool byEngine = false)
        {
            if (!theLogger.logEnabled && !byEngine) return;
            if (type == LogType.Error || type == LogType.Exception)
            {
                System.Console.Error.WriteLine(type + ": " + text);
            }
            if (!theLogger.logEnabled) return;
            try
            {
                string path = Path.Combine(Application.persistentDataPath, "Player.log");
                if (file == null || path != filePath)
                {
                    file?.Dispose();
                    filePath = path;
                    file = new StreamWriter(path, false) { AutoFlush = true };
                }
                file.WriteLine(type == LogType.Log ? text : type + ": " + text);
            }
            catch (IOException) { }
        }

        internal static void Reset()
        {
            theLogger.logEnabled = true;
            file?.Dispose();
            file = null;
            filePath = null;
        }
    }
}
