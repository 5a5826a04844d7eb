/*
 * Wraps a single string field named str.
 */
namespace Data
{
	public class StringElement
	{
		public string str;
	}
}
