// Stand-in for the BMSound sound plug-in's namespace, present so `using BMSound;` resolves.
namespace BMSound
{
	public class BMSoundPlugin
	{
	}
}
