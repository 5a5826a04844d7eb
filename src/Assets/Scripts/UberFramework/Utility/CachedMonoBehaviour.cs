/*
 * Caches this object's Transform, GameObject and RectTransform on first use. The Transform and
 * RectTransform caches are fetched again when empty or when they belong to another GameObject, and
 * RectTransform stays null when the object has none.
 */
using System;
using UnityEngine;

public class CachedMonoBehaviour : MonoBehaviour
{
	[NonSerialized]
	private Transform __tfmCached;
	[NonSerialized]
	private GameObject __objCached;
	[NonSerialized]
	private RectTransform __rtfmCached;

	public Transform TfmCached
	{
		get
		{
			if (__tfmCached == null || __tfmCached.gameObject != gameObject)
				__tfmCached = transform;
			return __tfmCached;
		}
	}

	public GameObject ObjCached
	{
		get
		{
			if (__objCached != gameObject)
				__objCached = gameObject;
			return __objCached;
		}
	}

	public RectTransform RtfmCached
	{
		get
		{
			if (__rtfmCached == null || __rtfmCached.gameObject != gameObject)
				__rtfmCached = GetComponent<RectTransform>();
			return __rtfmCached;
		}
	}
}
