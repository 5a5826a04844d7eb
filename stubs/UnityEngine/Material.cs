// Stand-in for UnityEngine.Material (Unity engine).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Vector2> __scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; color = Color.white; }

		public Shader shader { get; set; }
		public Color color { get; set; }

		/// <summary>
		/// The scale is only stored here and nothing reads it back, unlike Unity, where it changes
		/// how the texture is drawn.
		/// </summary>
		public void SetTextureScale(string name, Vector2 value) { __scales[name] = value; }
	}
}
