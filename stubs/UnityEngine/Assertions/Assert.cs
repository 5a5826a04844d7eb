// Stand-in for UnityEngine.Assertions.Assert (Unity engine): a failed check is logged as an assertion.
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition) { IsTrue(condition, null); }
		public static void IsTrue(bool condition, string message) { if (!condition) Debug.LogAssertion("Value was False. " + message); }
		public static void IsFalse(bool condition) { IsFalse(condition, null); }
		public static void IsFalse(bool condition, string message) { if (condition) Debug.LogAssertion("Value was True. " + message); }
		public static void IsNotNull<T>(T value) where T : class { IsNotNull(value, null); }
		public static void IsNotNull<T>(T value, string message) where T : class
		{
			if (value is Object o ? !o : value == null) Debug.LogAssertion("Value was Null. " + message);
		}
		public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
		public static void AreEqual<T>(T expected, T actual, string message)
		{
			if (!EqualityComparer<T>.Default.Equals(expected, actual)) Debug.LogAssertion("Values are not equal. Expected: " + expected + " == " + actual + " " + message);
		}
	}
}
