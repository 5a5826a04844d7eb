/*
 * Button that passes its parameter name list, two empty strings by default, to the handler when it
 * is interactable and a handler is set.
 */
using System;
using System.Collections.Generic;

public class ParameterizedButton : UGUIButton
{
	public List<string> parameterNameList = new List<string> { string.Empty, string.Empty };

	public Action<List<string>> onClickWithParameter;

	public void HandleOnClick()
	{
		if (interactable && onClickWithParameter != null)
			onClickWithParameter(parameterNameList);
	}
}
