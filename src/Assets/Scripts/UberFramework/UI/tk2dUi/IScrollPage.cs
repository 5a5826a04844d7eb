/*
 * Page callbacks for tk2dUIScrollPage. IScrollLevel adds a per-level update that returns an enable
 * flag through an out parameter.
 */
using UnityEngine;

public interface IScrollLevel : IScrollPage
{
	void OnUpdateLevel(tk2dUIScrollPage scrollPage, GameObject level, int pageIndex, int levelIndex, out bool enable);
}

public interface IScrollPage
{
	void OnChangedPage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
	void OnUpdatePage(tk2dUIScrollPage scrollPage, GameObject page, int pageIndex);
}
