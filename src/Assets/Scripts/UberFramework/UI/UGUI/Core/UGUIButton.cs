/*
 * Button that sets interactable through a method call.
 */
using UnityEngine.UI;

public class UGUIButton : Button
{
	public void ChangeInteractableTo(bool interactable)
	{
		this.interactable = interactable;
	}
}
