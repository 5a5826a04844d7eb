/*
 * On Awake or Apply, uniformly scales each center rect by min(1, width/720, height/1280) with the
 * default reference size, so it never enlarges. A 540 by 1280 rect gives 0.75, and zero or
 * negative sizes skip scaling.
 */
using UnityEngine;

public class UGUICenterScaler : CachedMonoBehaviour
{
	public RectTransform[] rtfmCenterArray;
	public Vector2 referenceSize = new Vector2(720f, 1280f);

	private void Awake()
	{
		Apply();
	}

	public void Apply()
	{
		Vector2 size = RtfmCached != null ? RtfmCached.sizeDelta : Vector2.zero;
		if (size.x <= 0f || size.y <= 0f)
			return;

		float scale = System.Math.Min(1f, System.Math.Min(size.x / referenceSize.x, size.y / referenceSize.y));
		rtfmCenterArray.SafeArrayForEach(rtfm => rtfm.localScale = new Vector3(scale, scale, 1f));
	}
}
