/*
 * One hint, given as a destination dot index and two source dot indexes.
 */
namespace Data
{
	public class HintData
	{
		public int dstDotIndex;
		public int srcDotIndex1;
		public int srcDotIndex2;
	}
}
