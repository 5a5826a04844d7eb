namespace PriveLio.GameStructure
{
	public static class GameStructureNamespace
	{
	}
}
