namespace PriveLio.UI
{
	public static class UINamespace
	{
	}
}
