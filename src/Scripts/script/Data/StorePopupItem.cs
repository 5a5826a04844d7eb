/*
 * itemType is stored as an int, next to the ItemType enum.
 */
namespace Data
{
	public class StorePopupItem
	{
		public enum ItemType
		{
			Normal, Sale, Best, SpecialOffer, ArtPackages, FreeVideoAds
		}

		public string itemKey;
		public string displayName;
		public int itemType;
	}
}
