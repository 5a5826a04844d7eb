/*
 * Supplies shared UI resources. On Awake it pads the line materials to LINE_COLOR_COUNT. It keeps
 * one cached instance each of the undo effect and the two hint pointers, and each moves to
 * whichever parent asks for it; drag pointers are created fresh on every call. Every created
 * object starts inactive at its parent's origin.
 */
using System.Collections.Generic;
using UnityEngine;

public class UGUIResourceLinker : SingletonMonoBehaviour<UGUIResourceLinker>
{
	public const int LINE_COLOR_COUNT = 5;

	public List<Material> matLineResourceList = new List<Material>();

	private GameObject __objUndoEffect;
	private GameObject __objHintPointer;
	private GameObject __objPlaySceneHintPointer;

	protected override void Awake()
	{
		base.Awake();
		PrepareLineMaterials();
	}

	private void PrepareLineMaterials()
	{
		// Pads and never trims: with two assigned materials it adds matLine2 to matLine4, and a
		// list of seven stays at seven.
		while (matLineResourceList.Count < LINE_COLOR_COUNT)
		{
			Material material = new Material(Shader.Find("UI/Default"));
			material.name = "matLine" + matLineResourceList.Count;
			matLineResourceList.Add(material);
		}
	}

	public GameObject GetUndoEffect(Transform parent)
	{
		if (__objUndoEffect == null)
		{
			__objUndoEffect = CreateBlank("UndoEffect", parent);
			__objUndoEffect.AddComponent<Animator>();
		}
		// The single cached instance is reparented on each call, so a second caller takes it away
		// from the first.
		return Attach(__objUndoEffect, parent);
	}

	public GameObject GetHintPointer(Transform parent)
	{
		if (__objHintPointer == null)
			__objHintPointer = CreatePointer("HintPointer", parent);
		return Attach(__objHintPointer, parent);
	}

	public GameObject GetPlaySceneHintPointer(Transform parent)
	{
		if (__objPlaySceneHintPointer == null)
			__objPlaySceneHintPointer = CreatePointer("PlaySceneHintPointer", parent);
		return Attach(__objPlaySceneHintPointer, parent);
	}

	public GameObject CreateDragPointer(Transform parent)
	{
		return CreatePointer("DragPointer", parent);
	}

	private GameObject CreatePointer(string name, Transform parent)
	{
		GameObject pointer = CreateBlank(name, parent);
		pointer.AddComponent<Animator>();
		GameObject trail = CreateBlank("Trail", pointer.transform);
		trail.AddComponent<TrailRenderer>();
		// The trail child is active but stays hidden until the caller activates the inactive
		// pointer.
		trail.SetActive(true);
		return pointer;
	}

	private GameObject Attach(GameObject obj, Transform parent)
	{
		if (obj.transform.parent != parent)
			obj.transform.SetParent(parent);
		return obj;
	}

	private GameObject CreateBlank(string name, Transform parent)
	{
		GameObject obj = new GameObject(name);
		obj.AddComponent<RectTransform>();
		obj.transform.SetParent(parent);
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		obj.SetActive(false);
		return obj;
	}
}
