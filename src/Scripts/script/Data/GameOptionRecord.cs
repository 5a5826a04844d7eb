/*
 * The bgm, sfx and noti flags all default to true.
 */
namespace Data
{
	public class GameOptionRecord
	{
		public bool bgm = true;
		public bool sfx = true;
		public bool noti = true;
	}
}
