// Stand-in for Firebase.Unity.Editor.FirebaseEditorExtensions (Firebase Unity SDK).
namespace Firebase.Unity.Editor
{
	public static class FirebaseEditorExtensions
	{
		public static void SetEditorDatabaseUrl(this FirebaseApp app, string databaseUrl)
		{
			app.databaseUrl = databaseUrl;
		}
	}
}
