/*
 * Keeps a static registry of local notifications keyed by key. Register stores or replaces the
 * entry and logs its fire time. Cancel removes the entry and logs only when one existed.
 */
using System;
using System.Collections.Generic;
using PriveLio.Diagnostics;

namespace PriveLio
{
	public class LocalPush
	{
		public static readonly Dictionary<string, LocalPush> registered = new Dictionary<string, LocalPush>();

		public string key;
		public string title;
		public string message;
		public float seconds;

		public LocalPush(string key, string title, string message, float seconds)
		{
			this.key = key;
			this.title = title;
			this.message = message;
			this.seconds = seconds;
		}

		public void Set(string title, string message)
		{
			this.title = title;
			this.message = message;
		}

		public virtual void Register()
		{
			// The fire time only feeds the log. For example, 90 seconds registered at 10:00 logs
			// 10:01.
			DateTime fireTime = DateTime.Now.AddSeconds(seconds);
			registered[key] = this;
			Debugger.Log("[LocalPush] register " + key + " at " + fireTime.ToString("yy-MM-dd HH:mm") + ": " + title + " / " + message);
		}

		public void Cancel()
		{
			if (registered.Remove(key))
				Debugger.Log("[LocalPush] cancel " + key);
		}
	}
}
