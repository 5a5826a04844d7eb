/*
 * Thin wrappers over UnityEngine.Debug; Assert only logs an error for a false condition and never
 * throws.
 */
namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert(bool condition, string message = null)
		{
			if (condition == false)
				UnityEngine.Debug.LogError("[Assert] " + message);
		}

		public static void Log(string message)
		{
			UnityEngine.Debug.Log(message);
		}

		public static void LogWarning(string message)
		{
			UnityEngine.Debug.LogWarning(message);
		}
	}
}
