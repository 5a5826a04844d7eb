// Stand-in for Firebase.FirebaseException (Firebase Unity SDK).
using System;

namespace Firebase
{
	public class FirebaseException : Exception
	{
		public FirebaseException(int errorCode, string message) : base(message)
		{
			ErrorCode = errorCode;
		}

		public int ErrorCode { get; private set; }
	}
}
