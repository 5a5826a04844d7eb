// Stand-in for UnityEngine.Sprite (Unity engine).
namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		Sprite() { }

		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// This stays the normalized value given to Create, whereas Unity's pivot is in pixels.
		/// </summary>
		public Vector2 pivot { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
	}
}
