/*
 * Level definition whose record is saved as JSON under record.level. plus key. Loading keeps the
 * default record, locked and uncleared, when no save exists.
 */
namespace Data
{
	public class Level
	{
		public string key;
		public int levelIndex;
		public int width;
		public int height;
		public bool canBeReceivedGift;
		public int artLevelProperty;
		public DrawPoint[] startPointArray;
		public DrawPoint[] answerPointArray;
		public HintData[] hintDataArray;
		public LevelRecord record = new LevelRecord();

		public void SaveContext()
		{
			PlayerPrefsHelper.strValue["record.level." + key] = JsonFx.Json.JsonWriter.Serialize(record);
		}

		public void LoadContext()
		{
			string recordKey = "record.level." + key;
			if (PlayerPrefsHelper.HasKey(recordKey))
				record = JsonFx.Json.JsonReader.Deserialize<LevelRecord>(PlayerPrefsHelper.strValue[recordKey]);
		}
	}
}
