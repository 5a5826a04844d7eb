/*
 * Enumerates line offset modes; Centered is zero and so the default value.
 */
namespace SeltaVex
{
	public enum LineOffset
	{
		Centered,
		Inner,
		Outer,
	}
}
