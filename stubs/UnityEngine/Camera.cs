// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera looking down +z.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; }

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var c in FindObjectsOfType<Camera>())
				{
					if (c.CompareTag("MainCamera") || c.name == "Main Camera") return c;
					if (first is null) first = c;
				}
				return first;
			}
		}

		float __PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var c = transform.position;
			float k = __PixelsPerUnit;
			return new Vector3((position.x - c.x) * k + Screen.width / 2f, (position.y - c.y) * k + Screen.height / 2f, position.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			var c = transform.position;
			float k = __PixelsPerUnit;
			return new Vector3((position.x - Screen.width / 2f) / k + c.x, (position.y - Screen.height / 2f) / k + c.y, position.z + c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }
		public Vector3 WorldToViewportPoint(Vector3 position) { var s = WorldToScreenPoint(position); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
	}
}
