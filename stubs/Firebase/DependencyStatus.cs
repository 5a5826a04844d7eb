// Stand-in for Firebase.DependencyStatus (Firebase Unity SDK).
namespace Firebase
{
	/// <summary>
	/// The Firebase enum has more Unavailable members than these two.
	/// </summary>
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}
}
