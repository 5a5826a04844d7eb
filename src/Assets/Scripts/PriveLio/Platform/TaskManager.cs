/*
 * Queues actions on MainThreadKeeper. DoNextFrame adds one queue hop for each count above 1, so a
 * count of 3 queues two wrappers first, while 1 or less queues the action directly.
 */
using System;

namespace PriveLio
{
	public static class TaskManager
	{
		public static void DoNextFrame(Action action, int frameCount)
		{
			if (frameCount <= 1)
				MainThreadKeeper.AddQueue(action);
			else
				MainThreadKeeper.AddQueue(() => DoNextFrame(action, frameCount - 1));
		}

		public static void ExecuteOnMainThread(Action action)
		{
			MainThreadKeeper.AddQueue(action);
		}
	}
}
