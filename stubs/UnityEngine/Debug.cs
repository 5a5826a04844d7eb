// Stand-in for UnityEngine.Debug (Unity engine): writes to the console and raises Application.logMessageReceived.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static void __Write(LogType type, string tag, object message, string stack)
		{
			var text = message == null ? "Null" : message.ToString();
			Console.Out.WriteLine("[" + tag + "] " + (type == LogType.Exception ? stack : text));
			Application.__Raise(text, stack, type);
		}
		public static void Log(object message) { __Write(LogType.Log, "Log", message, ""); }
		/// <summary>
		/// The context overloads ignore the context object, which Unity uses to link the message to
		/// that object.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { __Write(LogType.Warning, "Warning", message, ""); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { __Write(LogType.Error, "Error", message, Environment.StackTrace); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogException(Exception exception) { __Write(LogType.Exception, "Exception", exception.GetType().Name + ": " + exception.Message, exception.ToString()); }
	}
}
