/*
 * InfiniteScroll client hooks: one after the items are set up, one per item update.
 */
using UnityEngine;

public interface IInfiniteScrollSetup
{
	void OnPostSetupItems(InfiniteScroll scroll);
	void OnUpdateItem(int itemCount, ScrollItem obj);
}
