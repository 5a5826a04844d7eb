// Stand-in for UnityEngine.Material (Unity engine).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Vector2> __scales = new Dictionary<string, Vector2>();

		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source)
		{
			shader = source.shader;
			color = source.color;
			mainTexture = source.mainTexture;
			__scales = new Dictionary<string, Vector2>(source.__scales);
			name = source.name;
		}

		public Shader shader { get; set; }
		public Color color { get; set; }
		public Texture mainTexture { get; set; }

		public void SetTextureScale(string name, Vector2 value) { __scales[name] = value; }
	}
}
