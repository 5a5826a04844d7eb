using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void LevelRecordSavedWithSaveContextIsReadBackAfterReload()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		Environment.SetEnvironmentVariable("STRINGART_PREFS", path);
		PlayerPrefs.Reload();

		Data.Level level = Root.Load().FindLevel("Oak", 1);
		Assert.False(level.record.isCleared);
		level.record.isCleared = true;
		level.SaveContext();

		PlayerPrefs.Reload();
		Data.Level loaded = Root.Load().FindLevel("Oak", 1);
		Assert.NotSame(level, loaded);
		Assert.True(loaded.record.isCleared);
		File.Delete(path);
	}
}
