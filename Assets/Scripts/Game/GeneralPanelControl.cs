using System;
using UnityEngine;
using UGUI;

/// <summary>
/// Panel made by CommonApiBase.CreateGeneralUi: hands every child button click to the delegate
/// the caller set, as (this panel's GameObject, clicked child's GameObject).
/// </summary>
public class GeneralPanelControl : UiPanelControl
{
	public Action<GameObject, GameObject> onClickAction;

	public override void OnChildClick(GameObject component)
	{
		if (onClickAction != null)
		{
			onClickAction(gameObject, component);
		}
	}
}
