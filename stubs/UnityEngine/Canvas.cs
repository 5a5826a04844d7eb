// Stand-in for UnityEngine.Canvas (Unity engine): a root canvas covers the screen (overlay: in pixels; camera: in the camera's view).
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public bool isRootCanvas { get { return transform.parent is null || transform.parent.GetComponentInParent<Canvas>() is null; } }

		public static void ForceUpdateCanvases() { Engine.__Layout(); }

		/// <summary>
		/// The camera-mode canvas sits a fixed 100 units ahead of the camera and ignores its
		/// rotation, where Unity uses planeDistance.
		/// </summary>
		internal void __Fit()
		{
			var rt = transform as RectTransform;
			if (rt is null || !isRootCanvas || renderMode == RenderMode.WorldSpace) return;
			rt.sizeDelta = new Vector2(Screen.width, Screen.height);
			rt.pivot = new Vector2(0.5f, 0.5f);
			rt.localRotation = Quaternion.identity;
			var cam = renderMode == RenderMode.ScreenSpaceCamera ? worldCamera : null;
			if (cam is null || !cam)
			{
				rt.localScale = Vector3.one;
				rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
				return;
			}
			float k = 2f * cam.orthographicSize / Screen.height;
			rt.localScale = new Vector3(k, k, k);
			rt.position = cam.transform.position + new Vector3(0f, 0f, 100f);
		}
	}
}
