/*
 * Static helpers of three kinds: small extensions for GameObjects, collections, vectors and
 * RectTransforms; scale, position and rotation effects run by HOTween; and thin wrappers over
 * PriveLio's wallet, store and ad manager. Bounce, BounceInLocal, Shake and ShakeRot all go
 * through Drive. Drive tweens a private TweenDriver's progress linearly from 0 to 1 and passes
 * each value to a lambda that sets the transform from a value read when the call starts. A
 * completion lambda then puts that value back. Gain and the purchase calls report each step
 * through SendLog.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;

public static class CBUtility
{
	private class TweenDriver
	{
		public float progress { get; set; }
	}

	private const float PI = (float)Math.PI;

	/// <summary>
	/// Does nothing for a null target or when the object's own active flag already matches,
	/// avoiding a redundant SetActive.
	/// </summary>
	public static void SetActiveOptimizely(this GameObject target, bool active)
	{
		if (target != null && target.activeSelf != active)
			target.SetActive(active);
	}

	public static void ForEach2D<T>(this T[,] array, Action<T> action)
	{
		foreach (T item in array)
			action(item);
	}

	public static void SafeArrayForEach<T>(this T[] array, Action<T> action)
	{
		if (array == null || action == null)
			return;
		for (int i = 0; i < array.Length; ++i)
			action(array[i]);
	}

	public static void AddIfNotContains<T>(this List<T> list, T item)
	{
		if (!list.Contains(item))
			list.Add(item);
	}

	public static Vector2 SetX(this Vector2 v, float x)
	{
		v.x = x;
		return v;
	}

	public static Vector2 AddY(this Vector2 v, float y)
	{
		v.y += y;
		return v;
	}

	public static Vector3 AddY(this Vector3 v, float y)
	{
		v.y += y;
		return v;
	}

	public static Vector3 SetZ(Vector3 v, float z)
	{
		v.z = z;
		return v;
	}

	/// <summary>
	/// Positive degrees turn counter-clockwise: (1, 0) rotated by 90 gives about (0, 1).
	/// </summary>
	public static Vector2 Rotate(this Vector2 v, float degrees)
	{
		float rad = degrees * PI / 180f;
		float cos = (float)Math.Cos(rad);
		float sin = Sin(rad);
		return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}

	/// <summary>
	/// Moves localPosition by the pivot change times the scaled size, turned by the local rotation,
	/// so the rect stays in place; with width 100, scale 1 and pivot x going from 0.5 to 1, it
	/// shifts 50 right.
	/// </summary>
	public static void SetPivotWithoutChangingPosition(this RectTransform rtfm, Vector2 pivot)
	{
		Vector2 size = rtfm.sizeDelta;
		Vector3 scale = rtfm.localScale;
		Vector2 delta = new Vector2((pivot.x - rtfm.pivot.x) * size.x * scale.x, (pivot.y - rtfm.pivot.y) * size.y * scale.y);
		rtfm.pivot = pivot;
		rtfm.localPosition = rtfm.localPosition + rtfm.localRotation * new Vector3(delta.x, delta.y, 0f);
	}

	public static Vector3 RectTransformToScreenSpace(RectTransform rtfm, Camera camera)
	{
		return (Vector2)camera.WorldToScreenPoint(rtfm.position);
	}

	public static void Popup(this GameObject target, float duration)
	{
		Transform tfm = target.transform;
		tfm.localScale = Vector3.zero;
		HOTween.To(tfm, duration, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack));
	}

	public static Tweener Bounce(this GameObject target, float duration, int count, float strength)
	{
		Transform tfm = target.transform;
		Vector3 origin = tfm.localScale;
		// Peak scale is 1 + 0.2 × strength, reached count times; strength 1 gives 1.2.
		return Drive(duration, t => tfm.localScale = origin * (1f + 0.2f * strength * Math.Abs(Sin(t * PI * count))), () => tfm.localScale = origin);
	}

	public static void BounceInLocal(this GameObject target, float height, int count, float duration, Action onComplete = null)
	{
		Transform tfm = target.transform;
		Vector3 origin = tfm.localPosition;
		// Runs for duration × count in total, so duration is the time of one hop.
		Drive(duration * count, t => tfm.localPosition = origin.AddY(height * Math.Abs(Sin(t * PI * count))), () =>
		{
			tfm.localPosition = origin;
			if (onComplete != null)
				onComplete();
		});
	}

	public static Tweener Shake(this GameObject target, float duration, Vector2 strength)
	{
		Transform tfm = target.transform;
		Vector3 origin = tfm.localPosition;
		return Drive(duration, t =>
		{
			float damp = 1f - t;
			// The amplitude falls linearly to zero, with 8 cycles on x and 6 on y over the whole
			// duration.
			tfm.localPosition = origin + new Vector3(strength.x * damp * Sin(t * PI * 16f), strength.y * damp * Sin(t * PI * 12f), 0f);
		}, () => tfm.localPosition = origin);
	}

	public static Tweener ShakeRot(this GameObject target, float duration, float angle)
	{
		Transform tfm = target.transform;
		Quaternion origin = tfm.localRotation;
		return Drive(duration, t => tfm.localRotation = origin * Quaternion.Euler(0f, 0f, angle * (1f - t) * Sin(t * PI * 8f)), () => tfm.localRotation = origin);
	}

	private static float Sin(float f)
	{
		return (float)Math.Sin(f);
	}

	/// <summary>
	/// Each effect reads its origin when called and restores it on completion, so starting one
	/// while another still moves the same transform makes the displaced value the rest state.
	/// </summary>
	private static Tweener Drive(float duration, Action<float> apply, Action onComplete)
	{
		TweenDriver driver = new TweenDriver();
		return HOTween.To(driver, duration, new TweenParms()
			.Prop("progress", 1f)
			.Ease(EaseType.Linear)
			.OnUpdate(() => apply(driver.progress))
			.OnComplete(() => onComplete()));
	}

	public static void Gain(string itemKey, int count)
	{
		PriveLio.Wallet.Add(itemKey, count);
		SendLog("Gain", itemKey, count.ToString());
	}

	public static string GetItemPrice(string iapKey)
	{
		PriveLio.ShopItem shopItem = PriveLio.Context.UncleBill.GetShopItemByID(iapKey);
		return shopItem != null ? shopItem.GetServerPrice() : string.Empty;
	}

	public static void ProcessBuyItem(PriveLio.ShopItem shopItem, Action<bool> callback)
	{
		ProcessBuyPackage(shopItem, shopItem.id, callback);
	}

	/// <summary>
	/// Logs the attempt with the item id, then the outcome, both under the given label; the
	/// callback is optional.
	/// </summary>
	public static void ProcessBuyPackage(PriveLio.ShopItem shopItem, string label, Action<bool> callback)
	{
		SendLog("Purchase", shopItem.id, label);
		PriveLio.Store.StoreService.ProcessPurchase(shopItem, success =>
		{
			SendLog("Purchase", success ? "Success" : "Fail", label);
			if (callback != null)
				callback(success);
		});
	}

	public static bool IsPossibleToShowVideo()
	{
		return PriveLio.Context.AdManager != null && PriveLio.Context.AdManager.IsPossibleToShowVideo();
	}

	public static void ShowVideo(string zone, Action<bool> onClosed)
	{
		// Without an ad manager, the callback gets false at once.
		if (PriveLio.Context.AdManager == null)
		{
			if (onClosed != null)
				onClosed(false);
			return;
		}
		PriveLio.Context.AdManager.ShowVideo(zone, onClosed);
	}

	public static void SendLog(string category, string action, string label = null)
	{
		// SendLog("Gain", "coin", "5") writes "Gain / coin / 5"; a null label becomes empty.
		UberDebug.LogChannel("SendLog", string.Format("{0} / {1} / {2}", category, action, label ?? string.Empty));
	}
}
