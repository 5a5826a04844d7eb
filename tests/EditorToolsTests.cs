/*
 * Runs the editor validation and package-edit tools against a private copy of the shipped text
 * data. The constructor copies Data/text into a temp Assets tree with a keys folder beside it. It
 * then points prefs and the private Application.__dataPath field at that copy and reloads the save
 * tree. Dispose restores both settings and deletes the temp folder. Error logs are collected in
 * errors, so each test can check a tool's return value and what it reported. Change edits a copied
 * file in place and first asserts that the old text exists, so a stale pattern fails instead of
 * silently changing nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EditorToolsTests : IDisposable
{
	/// <summary>
	/// dataPath is redirected through this private static field, which is reached by reflection.
	/// </summary>
	static readonly FieldInfo dataPathField = typeof(Application).GetField("__dataPath", BindingFlags.NonPublic | BindingFlags.Static);
	/// <summary>
	/// These values are captured at construction so Dispose can restore the real data path and
	/// prefs variable.
	/// </summary>
	string shippedDataPath = Application.dataPath;
	string shippedPrefs = Environment.GetEnvironmentVariable("STRINGART_PREFS");
	string temp = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	List<string> errors = new List<string>();

	public EditorToolsTests()
	{
		Engine.Reset();
		var text = Path.Combine(temp, "Assets", "Data", "text");
		Directory.CreateDirectory(text);
		Directory.CreateDirectory(Path.Combine(temp, "keys"));
		// Only the files directly inside Data/text are copied; subfolders are not.
		foreach (var file in Directory.GetFiles(Path.Combine(shippedDataPath, "Data", "text")))
			File.Copy(file, Path.Combine(text, Path.GetFileName(file)));
		Environment.SetEnvironmentVariable("STRINGART_PREFS", Path.Combine(temp, "prefs.json"));
		PlayerPrefs.Reload();
		// The redirect makes Load and the validator read and write inside temp, so edits never
		// reach the shipped files.
		dataPathField.SetValue(null, Path.Combine(temp, "Assets"));
		DataContainer<Data.Root>.Load();
		Application.logMessageReceived += OnLog;
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		dataPathField.SetValue(null, shippedDataPath);
		Environment.SetEnvironmentVariable("STRINGART_PREFS", shippedPrefs);
		PlayerPrefs.Reload();
		DataContainer<Data.Root>.Load();
		Directory.Delete(temp, true);
	}

	void OnLog(string message, string stack, LogType type)
	{
		if (type == LogType.Error)
			errors.Add(message);
	}

	void Change(string file, string from, string to)
	{
		var path = Path.Combine(temp, "Assets", "Data", "text", file);
		var text = File.ReadAllText(path);
		Assert.Contains(from, text);
		File.WriteAllText(path, text.Replace(from, to));
	}

	[Fact]
	public void ValidatePassesOnShippedDataAndWritesTheIAPKeyFiles()
	{
		// Validate writes iap.android.json and iap.ios.json under keys, next to Assets. Each file
		// lists six products in order, and the sixth is the Cedar package at 4.99.
		Assert.True(Validator.Validate());
		Assert.Empty(errors);

		foreach (var platform in new[] { "android", "ios" })
		{
			var items = JsonFx.Json.JsonReader.Deserialize<Validator.IAPInfo[]>(File.ReadAllText(Path.Combine(temp, "keys", "iap." + platform + ".json")));
			Assert.Equal(new[] { "starterPackage", "adfree", "hint10", "hint55", "hint110", "cedarpackage" }, items.Select(i => i.key));
			Assert.Equal("4.99", items[5].price);
			Assert.Equal("com.privelio.go.stringart.iap.cedar", items[5].productid);
			Assert.Equal("Cedar Package", items[5].referencename);
		}
	}

	[Fact]
	public void ValidatePackageKeyFailsOnADigitsOnlyKey()
	{
		// Renaming the oak_2 key to "2" produces a digits-only key; exactly one error is logged,
		// and it quotes the bad key.
		Change("package.txt", "\"key\":\"oak_2\"", "\"key\":\"2\"");

		Assert.False(Validator.ValidatePackageKey());
		Assert.Single(errors);
		Assert.Contains("\"key\":\"2\"", errors[0]);
	}

	[Fact]
	public void ValidateFailsNamingLevelsWhoseHintStepsMissTheAnswer()
	{
		// The first edit drops a hint step from Oak's first level, so its steps stop short of the
		// answer. The second edit changes srcDotIndex2 of a Cedar step from 12 to 24, so step 2 of
		// Cedar's first level cannot be played.
		Change("package.txt", ",{\"dstDotIndex\":1,\"srcDotIndex1\":4,\"srcDotIndex2\":7}", "");
		Change("package.txt", "{\"dstDotIndex\":10,\"srcDotIndex1\":20,\"srcDotIndex2\":12}", "{\"dstDotIndex\":10,\"srcDotIndex1\":20,\"srcDotIndex2\":24}");
		// The save tree is reloaded so that Validate sees the edited file.
		DataContainer<Data.Root>.Load();

		// The failure surfaces as a TargetInvocationException after two errors are logged, one per
		// level; its inner message ends by listing both levels in order.
		var e = Assert.Throws<TargetInvocationException>(() => Validator.Validate());

		Assert.Equal(2, errors.Count);
		Assert.Contains("Oak level 0 (oak_1) hint steps do not reach the answer", errors[0]);
		Assert.Contains("Cedar level 0 (cedar_1) hint step 2 cannot be played", errors[1]);
		Assert.EndsWith("Oak level 0 (oak_1) Cedar level 0 (cedar_1)", e.InnerException.Message);
	}

	[Fact]
	public void UpdateIAPRewardsFillsRewardsAndInventoryItems()
	{
		// The context is broken in three ways first: hint55's count is zeroed, starterPackage's
		// rewards are cut down to itself, and the inventory is null. UpdateIAPRewards restores
		// hint55 to 55, rebuilds the starter rewards as starterPackage, adfree and hint, and
		// refills the inventory with four items, where cedarpackage is non-consumable.
		var context = new UncleBillContext();
		context.GetShopItemByID("hint55").rewards[0].count = 0;
		context.GetShopItemByID("starterPackage").rewards = new[] { new PriveLio.ShopItem.Package { itemId = "starterPackage", count = 1 } };
		context.inventoryItems = null;

		Validator.UpdateIAPRewards(context);

		Assert.Equal(55, context.GetShopItemByID("hint55").rewards[0].count);
		Assert.Equal(new[] { "starterPackage", "adfree", "hint" }, context.GetShopItemByID("starterPackage").rewards.Select(r => r.itemId));
		Assert.Equal(new[] { "starterPackage", "adfree", "hint", "cedarpackage" }, context.inventoryItems.Select(i => i.id));
		Assert.False(context.inventoryItems[3].consumable);
		Assert.Empty(errors);
	}

	[Fact]
	public void PackageEditSceneSelectsLevelsAndTheInsertTarget()
	{
		// The argument PackageEditScene:Oak:Spruce fills the Top list with Oak levels and the
		// Bottom list with Spruce levels.
		var host = new GameHost(new StringWriter());
		host.Start();
		host.Execute("call UnityEngine.Application.LoadLevel PackageEditScene:Oak:Spruce");
		var handler = GameHost.Find("PackageEditScene").GetComponent<PackageEditSceneHandler>();
		var oak = DataContainer<Data.Root>.Data.FindPackage("Oak").levelArray;
		var spruce = DataContainer<Data.Root>.Data.FindPackage("Spruce").levelArray;

		foreach (var list in new[] { "Top", "Bottom" })
		{
			for (int i = 0; i < 2; i++)
			{
				var container = GameHost.Find(list + "/PackageEditContainer" + i).GetComponent<PackageEditContainer>();
				Assert.Same((list == "Top" ? oak : spruce)[i], container.level);
				Assert.Equal(i.ToString(), container.lblLevelNumber.text);
				var lines = container.packageEditCtrl.board.allLineList;
				// An answer path of n draw points contributes n - 1 lines; for example, paths of 3
				// and 2 points give 3 lines.
				Assert.Equal(container.level.answerPointArray.Sum(p => p.drawPointArray.Length - 1), lines.Count);
				Assert.All(lines, l => Assert.True(l.lineObject.ObjCached.activeInHierarchy && l.lineObject.transform.IsChildOf(container.transform)));
			}
		}

		// A plain click selects one level. A shift-click extends the selection to cover level 0. A
		// control-click removes level 1 and clears the alpha of its background.
		host.Execute("click Top/PackageEditContainer1 HandleOnClickLevel");
		Assert.Equal(new[] { oak[1] }, handler.toBeInsertedList);

		host.Execute("key LeftShift down");
		host.Execute("click Top/PackageEditContainer0 HandleOnClickLevel");
		host.Execute("key LeftShift up");
		Assert.Equal(new[] { oak[0], oak[1] }, handler.toBeInsertedList);

		host.Execute("key LeftControl down");
		host.Execute("click Top/PackageEditContainer1 HandleOnClickLevel");
		host.Execute("key LeftControl up");
		Assert.Equal(new[] { oak[0] }, handler.toBeInsertedList);
		Assert.Equal(0f, GameHost.Find("Top/PackageEditContainer1").GetComponent<PackageEditContainer>().sprBackground.color.a);

		// Clicks on the Bottom list pick the insert target; the last click wins, and only that
		// container's background is opaque.
		host.Execute("click Bottom/PackageEditContainer1 HandleOnClickLevel");
		host.Execute("click Bottom/PackageEditContainer0 HandleOnClickLevel");
		Assert.Same(spruce[0], handler.insertTarget);
		Assert.Equal(1f, GameHost.Find("Bottom/PackageEditContainer0").GetComponent<PackageEditContainer>().sprBackground.color.a);
		Assert.Equal(0f, GameHost.Find("Bottom/PackageEditContainer1").GetComponent<PackageEditContainer>().sprBackground.color.a);
	}
}
