namespace PriveLio.Extension
{
	public static class ExtensionNamespace
	{
	}
}
