// Stand-in for UnityEngine.Application (Unity engine).
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, isEditor is always false, platform is always Android, and dataPath comes from
	/// STRINGART_DATA or the nearest src/Assets folder found upward.
	/// </summary>
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static string __dataPath;

		public static event LogCallback logMessageReceived;
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; internal set; } = "";

		public static string dataPath
		{
			get
			{
				if (__dataPath != null) return __dataPath;
				var env = Environment.GetEnvironmentVariable("STRINGART_DATA");
				if (!string.IsNullOrEmpty(env)) return __dataPath = env;
				foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
					for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return __dataPath = Path.Combine(d.FullName, "src", "Assets");
				return __dataPath = Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
			}
		}

		public static void LoadLevel(string name) { Engine.__RequestLoad(name); }
		public static AsyncOperation LoadLevelAsync(string levelName) { return Engine.__RequestLoadAsync(levelName); }
		public static void Quit() { Engine.quitRequested = true; Debug.Log("Application.Quit"); }

		internal static void __Raise(string condition, string stackTrace, LogType type)
		{
			var h = logMessageReceived;
			if (h != null) h(condition, stackTrace, type);
		}
	}
}
