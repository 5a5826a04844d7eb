// Stand-in for Firebase.Messaging.Error (Firebase Cloud Messaging for Unity).
namespace Firebase.Messaging
{
	public enum Error
	{
	}
}
