// Stand-in for the Simple Infinity Scroll plug-in's namespace, present so `using SimpleInfinityScroll;` resolves.
namespace SimpleInfinityScroll
{
	public class SimpleInfinityScrollPlugin
	{
	}
}
