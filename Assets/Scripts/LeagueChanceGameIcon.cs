/*
 * Opens the league-chance notify panel when the question button is clicked and parents it under
 * this icon. While m_notify still holds a live panel, further clicks open nothing.
 */
using System.Collections;
using UnityEngine;

public class LeagueChanceGameIcon : UiPanelControl
{
	private GameObject m_notify;

	public LeagueChanceGameIcon()
	{
	}

	public static GameObject Create()
	{
		GameObject result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Prefab/GameModule/Leaguechance/component/LeagueChanceGameIcon.prefab");
		return result;
	}

	protected override void Awake()
	{
		base.Awake();
		m_notify = null;
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(ClickTask(component));
	}

	private IEnumerator ClickTask(GameObject component)
	{
		// Unity's null check is true once the panel has destroyed itself, so the button can open a
		// new one.
		if (component.name == "Btnquestion" && m_notify == null)
		{
			m_notify = LeagueChanceGameNotify.Create();
			m_notify.transform.parent = base.transform;
		}
		yield break;
	}
}
