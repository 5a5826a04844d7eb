/*
 * Lets any thread queue actions for the main thread. Each frame, a persistent hidden object's
 * Update takes a snapshot of the queue under the lock, clears it and runs the actions outside the
 * lock. Actions queued while others are running wait for the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MainThreadKeeper
{
	static readonly Queue<Action> __queue = new Queue<Action>();
	static Keeper __keeper;

	public static void AddQueue(Action action)
	{
		lock (__queue)
		{
			__queue.Enqueue(action);
			if (__keeper == null)
				Attach();
		}
	}

	public static void Attach()
	{
		var go = new GameObject("MainThreadKeeper");
		UnityEngine.Object.DontDestroyOnLoad(go);
		__keeper = go.AddComponent<Keeper>();
	}

	class Keeper : MonoBehaviour
	{
		void Update()
		{
			Action[] actions;
			lock (__queue)
			{
				actions = __queue.ToArray();
				__queue.Clear();
			}

			for (int i = 0; i < actions.Length; ++i)
				actions[i]();
		}
	}
}
