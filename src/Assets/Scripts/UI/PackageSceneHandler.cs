/*
 * Lists one page of packages in an InfiniteScroll. The page is kept in the static LastSelectedPage
 * so PackageWidgetHandler can read it while filling rows.
 */
using UnityEngine;

public class PackageSceneHandler : UGUIScene
{
	public InfiniteScroll scroll;

	public static int LastSelectedPage { get; private set; }

	public static void MoveToPackageScene(int page)
	{
		LastSelectedPage = page;
		UGUIScene.ChangeTo("PackageScene", new UGUIRoot.Parameter().Set("page", page));
	}

	public override void DoDataExchange()
	{
	}

	public override void OnEscape()
	{
		if (UGUIPopup.IsOpen())
		{
			return;
		}
		HandleOnClickBackButton();
	}

	public override void OnLeaveView()
	{
	}

	public override void OnEnterView(UGUIRoot.Parameter enterParameter)
	{
		if (enterParameter.HasKey("page"))
		{
			LastSelectedPage = (int)enterParameter["page"];
		}

		scroll.limited.max = DataContainer<Data.Root>.Data.GetPackageByPage(LastSelectedPage).Length;
		// The first entry builds the scroll with Set; later entries only Refresh it for the new
		// item count.
		if (!scroll.started)
		{
			scroll.started = true;
			scroll.Set();
		}
		else
		{
			scroll.Refresh();
		}
	}

	public void HandleOnClickBackButton()
	{
		UGUIScene.ChangeTo("MainScene");
	}
}
