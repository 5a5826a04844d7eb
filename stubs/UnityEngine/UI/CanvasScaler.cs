// Stand-in for UnityEngine.UI.CanvasScaler (Unity engine): gives the root canvas its scale factor.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class CanvasScaler : UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
		public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

		public ScaleMode uiScaleMode { get; set; }
		public ScreenMatchMode screenMatchMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
		public float scaleFactor { get; set; } = 1f;

		internal float __Scale()
		{
			if (uiScaleMode != ScaleMode.ScaleWithScreenSize) return scaleFactor;
			float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
			switch (screenMatchMode)
			{
				case ScreenMatchMode.Expand: return Mathf.Min(w, h);
				case ScreenMatchMode.Shrink: return Mathf.Max(w, h);
				default: return Mathf.Pow(2f, Mathf.Lerp((float)Math.Log(w, 2), (float)Math.Log(h, 2), matchWidthOrHeight));
			}
		}
	}
}
