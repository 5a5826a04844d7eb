using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class ObjectBaseEventTrigger<T> : MonoBehaviour where T : RecycledPrefab
{
	public static Action<T, PointerEventData> onPointerDown;
	public static Action<T, PointerEventData> onPointerUp;
	public static Action<T, PointerEventData> onPointerClick;

	public T Target
	{
		get { return GetComponentInParent<T>(); }
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		Dispatch(onPointerDown, eventData);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Dispatch(onPointerUp, eventData);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Dispatch(onPointerClick, eventData);
	}

	private void Dispatch(Action<T, PointerEventData> handler, PointerEventData eventData)
	{
		if (handler != null)
			handler(Target, eventData);
	}
}
