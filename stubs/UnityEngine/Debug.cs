// Stand-in for the Unity engine: Debug (logging to the console; Debug.logger.logEnabled as in Unity 5.3).
using System;
namespace UnityEngine {
	public class Logger {
		public bool logEnabled = true;
		internal void Write(LogType type, object message) {
			if (!logEnabled) return;
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Log) Console.WriteLine(text);
			else Console.Error.WriteLine((type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ") + text);
		}
	}
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug {
		static readonly Logger log = new Logger();
		public static Logger logger { get { return log; } }
		/// <summary>
		/// This is always true here; Unity gives false in a release player and true in the editor
		/// and development builds.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { log.Write(LogType.Log, message); }
		public static void Log(object message, Object context) { log.Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { log.Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { log.Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { log.Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { log.Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { log.Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { log.Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { log.Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception e) { log.Write(LogType.Exception, e); }
		public static void LogException(Exception e, Object context) { log.Write(LogType.Exception, e); }
		public static void Assert(bool condition) { if (!condition) log.Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) log.Write(LogType.Assert, message); }
		/// <summary>
		/// The Draw and Break calls do nothing here, whereas Unity draws lines in the Scene view
		/// and pauses the editor.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
		public static void Break() { }
	}
}
