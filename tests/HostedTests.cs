/*
 * Base class for tests that drive the game through GameHost's text commands. Each instance points
 * prefs at its own temp file and copies log messages into log, tagging exceptions. On Dispose it
 * deletes the file, turns off StubBilling.pay, and reloads prefs and the save tree so the next
 * test starts clean. Run executes command lines, then fails if the host printed a line starting
 * with "! " or if any exception was logged.
 */
using System;
using System.IO;
using System.Linq;
using PriveLio;
using PriveLio.Store;
using UnityEngine;
using Xunit;

public abstract class HostedTests : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
	protected readonly StringWriter output = new StringWriter();
	protected readonly StringWriter log = new StringWriter();
	protected GameHost host;

	protected HostedTests()
	{
		Environment.SetEnvironmentVariable("STRINGART_PREFS", prefs);
		PlayerPrefs.Reload();
		Application.logMessageReceived += Log;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= Log;
		StubBilling.pay = false;
		File.Delete(prefs);
		PlayerPrefs.Reload();
		DataContainer<Data.Root>.Load();
	}

	void Log(string condition, string stackTrace, LogType type)
	{
		log.WriteLine((type == LogType.Exception ? "[Exception] " : "") + condition);
	}

	protected void Start()
	{
		host = new GameHost(output);
		host.Start();
	}

	protected void Run(params string[] lines)
	{
		foreach (var line in lines)
		{
			host.Execute(line);
		}
		// Prepending a newline lets the check also match "! " at the very start of the output.
		Assert.DoesNotContain("\n! ", "\n" + output);
		Assert.DoesNotContain("[Exception]", log.ToString());
	}

	protected void StartOfDay()
	{
		Start();
		// A fresh start opens the seven-day reward popup and the event popup; these steps dismiss
		// both.
		Run("click SevenDayRewardPopup HandleOnClickGetButton", "wait 2", "click EventPopup HandleOnClickOK");
	}

	protected static T View<T>(string name) where T : Component
	{
		return GameHost.Find(name).GetComponent<T>();
	}

	protected static bool IsOpen(string name)
	{
		return GameHost.Find(name).activeInHierarchy;
	}

	protected static int Hints
	{
		get { return Wallet.GetItemCount("hint"); }
	}

	protected void Solve(Data.Level level)
	{
		// Converts a dot index to "x y"; with width 4, index 13 becomes "1 3". Each hint step
		// becomes "pull src1 src2 dst", and the 3 s wait lets the clear sequence play out.
		Func<int, string> at = d => d % level.width + " " + d / level.width;
		Run(level.hintDataArray.Select(h => "pull " + at(h.srcDotIndex1) + " " + at(h.srcDotIndex2) + " " + at(h.dstDotIndex)).ToArray());
		Run("wait 3");
	}
}
