/*
 * Package definition whose record is saved as JSON under record.package. plus its name.
 */
namespace Data
{
	public class Package
	{
		public string packageName;
		public int page;
		public bool listedOnPackageScene;
		public UnlockCondition unlockCondition = new UnlockCondition();
		public Level[] levelArray;
		public PackageRecord record = new PackageRecord();

		public string GetIAPKey()
		{
			// Appends package to the lowercased name, so Animals gives animalspackage.
			return packageName.ToLower() + "package";
		}

		public void SaveContext()
		{
			PlayerPrefsHelper.strValue["record.package." + packageName] = JsonFx.Json.JsonWriter.Serialize(record);
		}

		public void LoadContext()
		{
			string key = "record.package." + packageName;
			if (PlayerPrefsHelper.HasKey(key))
				record = JsonFx.Json.JsonReader.Deserialize<PackageRecord>(PlayerPrefsHelper.strValue[key]);

			for (int i = 0; i < levelArray.Length; ++i)
			{
				// levelIndex is set from the array position on every load and overwrites any value
				// from the data file.
				levelArray[i].levelIndex = i;
				levelArray[i].LoadContext();
			}
		}
	}
}
