/*
 * Keeps one static instance per subclass T. Awake claims it if the slot is empty, and Instance
 * otherwise finds one with FindObjectOfType, including after the held object is destroyed.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : CachedMonoBehaviour where T : MonoBehaviour
{
	private static T __instance;

	public static T Instance
	{
		get
		{
			if (__instance == null)
				__instance = FindObjectOfType<T>();
			return __instance;
		}
	}

	protected virtual void Awake()
	{
		if (__instance == null)
			__instance = this as T;
	}
}
