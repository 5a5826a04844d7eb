/*
 * Keeps a set of in-flight tasks so the host can hold each frame until they finish. It enables the
 * runtime's task event source. Ids from TaskScheduled events are added when the event is raised on
 * the recorded host thread, or when its payload[1] value is already tracked, so work spawned by
 * tracked work is followed too. TaskCompleted removes the id, and any reports whether the set is
 * non-empty.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Tracing;

public class PendingTasks : EventListener
{
	private readonly HashSet<int> __tasks = new HashSet<int>();
	public int thread;

	public bool any
	{
		get { lock (__tasks) return __tasks.Count > 0; }
	}

	protected override void OnEventSourceCreated(EventSource source)
	{
		if (source.Name == "System.Threading.Tasks.TplEventSource")
		{
			EnableEvents(source, EventLevel.Informational, (EventKeywords)0x42);
		}
	}

	protected override void OnEventWritten(EventWrittenEventArgs e)
	{
		// Events can arrive on any thread, so the set is locked here and in any.
		lock (__tasks)
		{
			if (e.EventName == "TaskScheduled" && (Environment.CurrentManagedThreadId == thread || __tasks.Contains((int)e.Payload[1])))
			{
				__tasks.Add((int)e.Payload[2]);
			}
			else if (e.EventName == "TaskCompleted")
			{
				__tasks.Remove((int)e.Payload[2]);
			}
		}
	}
}
