/*
 * Enumerates price kinds; Cash is zero and so the default value.
 */
namespace PriveLio
{
	public enum PriceType
	{
		Cash,
		Action,
	}
}
