/// <summary>
/// Holds TransitionType; NONE disables the popup scale-in animation.
/// </summary>
public class UGUITransitionBase
{
	public enum TransitionType
	{
		NONE = 0,
		SCALE,
	}
}
