/*
 * Overrides five UGUIScene callbacks with empty bodies, so entering, leaving, escape and data
 * exchange do nothing.
 */
using UnityEngine;

public class DummySceneHandler : UGUIScene {
	public override void DoDataExchange() {
	}

	public override void OnEscape() {
	}

	public override void OnLeaveView() {
	}

	public override void OnPreEnterView(UGUIRoot.Parameter enterParameter) {
	}

	public override void OnEnterView(UGUIRoot.Parameter enterParameter) {
	}
}
