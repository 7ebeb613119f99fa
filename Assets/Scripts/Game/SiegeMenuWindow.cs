using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Fort list of the siege NPC: one bar per fort with the fort's name and the guild holding it.
/// Choosing a fort hands it to SiegeMenuWindowManager (move to an owned fort, or join the attack
/// on one); closing reports to the manager, which then ends.
/// </summary>
public class SiegeMenuWindow : UiPanelControl
{
	/// <summary>How the list was opened: from the NPC's first menu, or for an owner / non-owner alliance.</summary>
	public enum CreateMode
	{
		Home,
		FortsOwner,
		FortsNotOwner,
	}

	private const string WINDOW_PATH = "UI/Siege/SiegeMenuWindow";
	private const string BAR_PATH = "UI/Siege/SiegeFortsBar";

	[SerializeField] private ScrollBarPanel_lambda m_BarPanel;

	private Action<GameConstants.WindowResult> m_Result;
	private CreateMode m_Mode;

	public static SiegeMenuWindow Create(Action<GameConstants.WindowResult> result, CreateMode mode)
	{
		SiegeMenuWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, WINDOW_PATH).GetComponent<SiegeMenuWindow>();
		window.m_Result = result;
		window.m_Mode = mode;
		window.StartCoroutine(window.CreateBars());
		return window;
	}

	private IEnumerator CreateBars()
	{
		SiegeFortsElement[] forts = GlobalResources.GLOBAL_RESOURCES.siegeFortsData.elements;
		SiegeFortSimpleInfo[] infos = (SiegeMenuWindowManager.inst != null) ? SiegeMenuWindowManager.inst.SiegeFortSimpleInfos : null;
		int myAllianceNo = NetManager.inst.mainPlayer.alliNo;
		m_BarPanel.BarClickFunc = OnClickFortBar;
		SiegeFortsBar[] bars = null;
		m_BarPanel.CreateAndSetBar<SiegeFortsBar>((bar, index) => bar.FortElement = forts[index], list => bars = list.ToArray(), forts.Length, BAR_PATH);
		m_BarPanel.BarRoot.repositionNow = true;
		m_BarPanel.ScrollReset();

		for (int i = 0; i < bars.Length; i++)
		{
			SiegeFortsBar bar = bars[i];
			SiegeFortSimpleInfo info = (infos != null) ? Array.Find(infos, item => item.fort_no == bar.FortElement.fort_no) : default(SiegeFortSimpleInfo);
			// An owner alliance can only move to the forts it holds.
			if (m_Mode == CreateMode.FortsOwner && info.owner_allience_no != myAllianceNo)
			{
				bar.SetOffMode();
			}
			if (SiegeMenuWindowManager.inst != null)
			{
				yield return SiegeMenuWindowManager.inst.GetAllianceNames(name => bar.OwnerName = name, info);
			}
		}
	}

	private void OnClickFortBar(GameObject obj)
	{
		SiegeFortsBar bar = obj.GetComponent<SiegeFortsBar>();
		if (bar == null || bar.IsOffMode || bar.FortElement == null || SiegeMenuWindowManager.inst == null)
		{
			return;
		}
		SiegeMenuWindowManager.inst.FortsSelectTask(m_Mode, bar.FortElement);
	}

	public override void OnBackKey()
	{
		if (m_Result != null)
		{
			m_Result(GameConstants.WindowResult.CLOSE);
		}
		Destroy(gameObject);
	}
}
