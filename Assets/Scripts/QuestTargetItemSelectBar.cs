/*
 * Shows one selectable bar for a quest's required item. InfoUpdate stores the event target, index
 * and item and quest data, then fills the name, effect, element icon, rank and icon sprite from
 * the bag entry whose UniqueID matches SelectUniqueID. When the quest leaves no real choice,
 * NoSelect locks the bar: it greys the bar, disables its collider and makes SelectExec ignore
 * later highlight changes. A click sends the bar itself to the stored event object, and
 * SelectUpdate redraws the bar from the saved data after the selection fields change.
 */
using UnityEngine;

public class QuestTargetItemSelectBar : MonoBehaviour {
	[SerializeField]
	private UILabel m_itemNameLabel = null;

	[SerializeField]
	private UILabel m_itemEffectLabel = null;

	[SerializeField]
	private UISlicedSprite m_backSprite = null;

	[SerializeField]
	private UISprite m_itemSprite = null;

	[SerializeField]
	private UISprite m_frameSprite = null;

	[SerializeField]
	private UISprite m_elementIcon = null;

	[SerializeField]
	private UIGrid m_rankRoot = null;

	[SerializeField]
	private UILabel m_slashLabel = null;

	/// <summary>
	/// InfoUpdate stores the target object and message name, and OnClick sends that message only
	/// when the target is not null.
	/// </summary>
	private GameObject m_eventObj = null;
	private string m_eventName = string.Empty;
	private int m_idx = 0;

	private QuestUtilInfo.FinishItemMultiSlotInfo m_finishItemInfo = null;
	private QuestTargetInfo m_targetItem = null;
	private QuestElement m_questElement = null;

	protected ItemBarCommonParts CommonParts = default(ItemBarCommonParts);
	/// <summary>
	/// Only NoSelect sets this, and nothing here clears it, so once a bar is locked it stays
	/// greyed.
	/// </summary>
	private bool m_noChange = false;
	/// <summary>
	/// Zero means no item is chosen, and InfoUpdate then shows placeholder text instead of item
	/// details.
	/// </summary>
	private long m_selectUniqueID = 0;
	private int m_selectCount = 0;
	private bool m_isGarage = false;

	//非選択時の色
	private readonly Color32 OFF_COLOR = new Color32(121, 121, 121, 255);

	public long SelectUniqueID {
		get{ return m_selectUniqueID; }
		set{ m_selectUniqueID = value; }
	}

	public int SelectCount {
		get{ return m_selectCount; }
		set{ m_selectCount = value; }
	}

	public bool isGarage {
		get{ return m_isGarage; }
		set{ m_isGarage = value; }
	}

	public int TargetIndex {
		get{ return m_idx; }
	}

	public QuestUtilInfo.FinishItemMultiSlotInfo FinishItemMultiSlotInfo {
		get{ return m_finishItemInfo; }
	}

	/// <summary>
	/// The rank icons are fetched here, before any InfoUpdate call passes entries to
	/// CommonParts.SetInfoEx.
	/// </summary>
	private void Awake() {
		// ランク
		CommonParts.GetRankIcon(m_rankRoot, m_slashLabel);
	}

	public void InfoUpdate(GameObject _eventObj, string _eventName, int _idx, QuestUtilInfo.FinishItemMultiSlotInfo _finishItemInfo, QuestTargetInfo _targetItem, QuestElement _questElement) {

		m_eventObj = _eventObj;
		m_eventName = _eventName;
		m_idx = _idx;

		m_finishItemInfo = _finishItemInfo;
		m_targetItem = _targetItem;
		m_questElement = _questElement;

		// For ordinary quests, a single candidate bag item is selected automatically and the bar
		// is locked.
		if (m_questElement.isWorldQuest == false && m_questElement.isEventColQuest == false) {
			//１つ目の要求アイテムを初期スロットとして位置調整
			if (m_finishItemInfo.BagUniqueInfoList.Count == 1) {
				SelectUniqueID = m_finishItemInfo.BagUniqueInfoList[0].UniqueID;
				NoSelect();
			}
		}

		// For world or event collection quests, an empty candidate list locks the bar. With the
		// default ID of 0, it then shows the placeholder text.
		if (m_questElement.isWorldQuest == true || m_questElement.isEventColQuest == true) {
			if (m_finishItemInfo.BagUniqueInfoList.Count == 0) {
				NoSelect();
			}
		}

		//アイテムが選択されていない場合
		if (m_selectUniqueID == 0) {
			// Unselected, the label sits centred vertically. Selected, it moves up to leave room
			// for the effect line.
			m_itemNameLabel.transform.localPosition = new Vector3(-110, 0, -1);
			m_itemNameLabel.text = StringTable.GetStringTable(StringTable.TableData.ST_QUEST_WORD_09);
			m_elementIcon.enabled = false;
		}
		else {
			m_itemNameLabel.transform.localPosition = new Vector3(-120, 27, -1);
			m_itemNameLabel.text = string.Empty;
			m_itemEffectLabel.text = string.Empty;

			// If no entry matches the ID, the name and effect stay empty and the element icon
			// keeps its previous state.
			foreach(var info in m_finishItemInfo.BagUniqueInfoList) {
				if (info.UniqueID == m_selectUniqueID) {

					m_itemNameLabel.text = QuestUtil.ConvertTargetItemName(m_finishItemInfo.ItemElement, info);

					if(m_questElement.isWorldQuest == false && m_questElement.isEventColQuest == false) {
						m_itemEffectLabel.text = QuestUtil.ConvertTargetItemEffect(m_finishItemInfo.ItemElement, info, m_targetItem);
					} else {
						// These quest types build the effect text from SelectCount rather than
						// from the quest target.
						m_itemEffectLabel.text = QuestUtil.ConvertWorldTargetItemEffect(info, SelectCount);
					}

					m_elementIcon.enabled = info.ElementIconPath != string.Empty;
					m_elementIcon.spriteName = info.ElementIconPath;
					CommonParts.SetInfoEx(info);
				}
			}
		}

		AtlasResources.inst.SetItemSpriteAtlas(m_itemSprite, _finishItemInfo.IconPath);

		if(_finishItemInfo.isAvatar == true) {
			m_frameSprite.spriteName = "Common_Frame_File_Model_Side";
		}
		else {
			m_frameSprite.spriteName = "Common_Frame_File_Side";
		}
	}

	/// <summary>
	/// This reuses the arguments saved by the last InfoUpdate, so it needs InfoUpdate to have run
	/// first.
	/// </summary>
	public void SelectUpdate() {
		InfoUpdate(m_eventObj, m_eventName, m_idx, m_finishItemInfo, m_targetItem, m_questElement);
	}

	public void SelectExec(bool _select) {
		//選択情報の更新を拒否されている場合
		if (m_noChange == true) {
			return;
		}
		QuestUtil.ChangeBarSpriteColor(_select, m_backSprite);
	}

	private void NoSelect() {
		m_noChange = true;

		gameObject.GetComponent<Collider>().enabled = false;
		m_backSprite.spriteName = "Common_Frame_QuestSelectable";
		m_backSprite.color = OFF_COLOR;
		m_itemNameLabel.color = OFF_COLOR;
		m_itemEffectLabel.color = OFF_COLOR;
		m_itemSprite.color = OFF_COLOR;
		m_frameSprite.color = OFF_COLOR;
	}

	/// <summary>
	/// The bar's collider drives this click handler. NoSelect disables that collider, so a locked
	/// bar forwards no clicks.
	/// </summary>
	private void OnClick() {
		if(m_eventObj != null) {
			m_eventObj.SendMessage(m_eventName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
}
