/*
 * Editing scene that shows the source package in the top scroll and the destination package in the
 * bottom one, both named by the srcPackage and dstPackage enter parameters. Each entry clears the
 * pending insert list and the insert target so no selection carries over between visits.
 */
using System.Collections.Generic;
using UnityEngine;
using Data;

public class PackageEditSceneHandler : UGUIScene
{
	public InfiniteScroll topScroll;
	public InfiniteScroll bottomScroll;

	public Package srcPackage;
	public Package dstPackage;
	public List<Level> toBeInsertedList = new List<Level>();
	public Level insertTarget;

	public override void DoDataExchange()
	{
	}

	public override void OnEscape()
	{
	}

	public override void OnLeaveView()
	{
	}

	public override void OnEnterView(UGUIRoot.Parameter enterParameter)
	{
		srcPackage = DataContainer<Data.Root>.Data.FindPackage((string)enterParameter["srcPackage"]);
		dstPackage = DataContainer<Data.Root>.Data.FindPackage((string)enterParameter["dstPackage"]);
		toBeInsertedList.Clear();
		insertTarget = null;

		ShowPackage(topScroll, srcPackage);
		ShowPackage(bottomScroll, dstPackage);
	}

	private void ShowPackage(InfiniteScroll scroll, Package package)
	{
		scroll.limited.max = package.levelArray.Length;
		// Set runs only the first time a scroll is shown; later visits Refresh it with the new
		// level count.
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

	public void SetAllTopContainerAsInactive()
	{
		// GetComponentsInChildren returns only active containers, so only those are reset.
		foreach (PackageEditContainer container in topScroll.GetComponentsInChildren<PackageEditContainer>())
			container.SetColor(false);
	}

	public void UpdateAllTopContainer()
	{
		topScroll.Refresh();
	}

	public void SetAllBottomContainerAsInactive()
	{
		foreach (PackageEditContainer container in bottomScroll.GetComponentsInChildren<PackageEditContainer>())
			container.SetColor(false);
	}
}
