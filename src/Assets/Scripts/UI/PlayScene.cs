/// <summary>
/// Holds the GameMode enum, whose only value is PackageSelectMode.
/// </summary>
public class PlayScene
{
	public enum GameMode
	{
		PackageSelectMode
	}
}
