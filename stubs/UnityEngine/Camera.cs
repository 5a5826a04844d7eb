// Stand-in for UnityEngine.Camera (Unity engine): an orthographic camera looking down +z.
namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, the point conversions ignore the camera's rotation and projection mode and
	/// always map as an orthographic view.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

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
	}
}
