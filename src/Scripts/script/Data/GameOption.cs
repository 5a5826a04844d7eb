/*
 * Saves the option record as JSON under record.gameOption; LoadContext keeps the default record
 * when nothing has been saved.
 */
namespace Data
{
	public class GameOption
	{
		public GameOptionRecord record = new GameOptionRecord();

		public void SaveContext()
		{
			PlayerPrefsHelper.strValue["record.gameOption"] = JsonFx.Json.JsonWriter.Serialize(record);
		}

		public void LoadContext()
		{
			if (PlayerPrefsHelper.HasKey("record.gameOption"))
				record = JsonFx.Json.JsonReader.Deserialize<GameOptionRecord>(PlayerPrefsHelper.strValue["record.gameOption"]);
		}
	}
}
