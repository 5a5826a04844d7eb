namespace PriveLio.Geometry
{
	public static class GeometryNamespace
	{
	}
}
