// Stand-in for HighlightingSystem.Highlighter (Highlighting System plug-in), present so `using HighlightingSystem;` resolves.
namespace HighlightingSystem
{
	public class Highlighter
	{
	}
}
