/*
 * Enumerates item kinds; Cash2Item is zero and so the default value.
 */
namespace PriveLio
{
	public enum ItemType
	{
		Cash2Item,
		Action2Item,
	}
}
