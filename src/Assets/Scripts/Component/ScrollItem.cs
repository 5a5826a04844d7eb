/*
 * Base for list entries: caches its own RectTransform, Transform and GameObject on first access,
 * and remembers the last index it drew so it can be redrawn without being told the index again.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scroll item of abstract class.
/// That inherit this class. If you using lists.
/// </summary>
public abstract class ScrollItem : UIBehaviour
{
	private RectTransform __rtfmCached;

	private Transform __tfmCached;

	private GameObject __objCached;

	/// <summary>
	/// Set by UpdateItem(int); UpdateItem() reuses it, so before any indexed call it redraws index
	/// 0.
	/// </summary>
	private int __lastIndex;

	public RectTransform RtfmCached
	{
		get
		{
			if (__rtfmCached != null)
				return __rtfmCached;

			__rtfmCached = GetComponent<RectTransform> ();
			return __rtfmCached;
		}
	}

	public Transform TfmCached
	{
		get
		{
			if (__tfmCached == null)
				__tfmCached = transform;

			return __tfmCached;
		}
	}

	public GameObject ObjCached
	{
		get
		{
			if (__objCached != null)
				return __objCached;

			__objCached = gameObject;
			return __objCached;
		}
	}

    public void UpdateItem()
    {
        this.UpdateItemImpl(__lastIndex);
    }

	public void UpdateItem (int index)
	{
		__lastIndex = index;
		this.UpdateItemImpl (index);
	}
    public virtual float GetVirtualLength(int index)
    {
        return 0f;
    }

    public abstract void UpdateItemImpl (int index);
}
