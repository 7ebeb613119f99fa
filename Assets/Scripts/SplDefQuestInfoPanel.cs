/*
 * Quest panel variant that keeps no per-target counts. SetTargetInfo ignores its input,
 * GetTargetInfo returns -1 and isQuestClear is always false. Init adds a line and marks the quest
 * cleared through the manager once progress reaches 100.
 */
using UnityEngine;

public class SplDefQuestInfoPanel : IQuestInfoPanel
{
	private string[] m_sTargetMobName = new string[QuestInfoPanelManager.TARGET_MAX];

	private int[] m_iTargetMobMax = new int[QuestInfoPanelManager.TARGET_MAX];

	private int[] m_iCurrentMobCnt = new int[QuestInfoPanelManager.TARGET_MAX];

	public void Init(QuestElement _qe, QuestAcceptInfo? _qai, InventoryListResponsePacket.Bag[] _bag = null, EquipListResponsePacket _equip = null, int[] _achieve = null)
	{
		QuestInfoPanelManager.Instance.AddLine();
		if (QuestUtil.GetQuestProgress(_qe, _qai, _bag, _equip, _achieve) >= 100)
		{
			QuestInfoPanelManager.Instance.QuestClear();
		}
	}

	public void SetTargetInfo(int _idx, int _info)
	{
	}

	public int GetTargetInfo(int _idx)
	{
		return -1;
	}

	public string GetTargetLabel()
	{
		QuestInfoPanelManager.Instance.AddLine();
		// Also adds a line to the manager before returning the label. The label joins the ingame
		// text, the normal colour code and the quest string.
		return StringTable.GetStringTable(StringTable.TableData.CaptureTheFlag_QuestIngame5) + QuestInfoPanelManager.NORMAL_COLOR + StringTable.GetStringTable(StringTable.TableData.UIString_Quest2762);
	}

	public bool isQuestClear()
	{
		return false;
	}
}
