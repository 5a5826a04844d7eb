public partial class UGUIRoot
{
	public PlaySceneHandler GetPlayScene()
	{
		return FindView<PlaySceneHandler>("PlayScene");
	}
}
