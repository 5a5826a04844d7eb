/*
 * Fields-only data: one int value and an int array.
 */
namespace Data
{
	public class DrawPoint
	{
		public int value;
		public int[] drawPointArray;
	}
}
