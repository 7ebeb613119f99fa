/*
 * Shows an upgrade-type selection menu that hides the main UI and marks gameplay as blocked while
 * it is open. Start keeps every child hidden until CheckEquipArousalRelease has fetched the
 * character stats and shown any one-time unlock notice, then reactivates them. Button clicks
 * arrive through OnChildClick, which maps the clicked object's name to a handler. Most handlers
 * open another screen and destroy this menu. The element-grant and help handlers only hide it and
 * wait for a callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeUISelectMenu : UiPanelControl
{
	[SerializeField] UILabel m_TitleLabel;
	[SerializeField] UILabel m_UpgradeButtonLabel;
	[SerializeField] UILabel m_EvolutionButtonLabel;
	[SerializeField] UILabel m_ArousaButtonLabel;
	[SerializeField] UILabel m_ElementGranrButtonLabel;
	[SerializeField] UILabel m_TypeEnhanceButtonLabel;
	[SerializeField] UILabel m_CloseButtonLabel;
	
	/// <summary>
	/// Set by the first handled click and cleared in every Update, so at most one button acts per
	/// frame.
	/// </summary>
	bool m_isClick;
	
	[SerializeField] GameObject m_helpBookButton = null;
	private HelpBookElement m_helpBookElement = null;
	/// <summary>
	/// Cleared while the one-time unlock notice is open, so OnBackKey cannot close the menu
	/// underneath it.
	/// </summary>
	private bool m_backKeyEnable = true;

	protected override void Awake()
	{
		base.Awake();
		
		// ClickClose sets both flags back, either directly or after an OK from the element-grant
		// window. The other navigation handlers destroy the menu and leave the flags as set here.
		SceneManager.invalidGamePlay = true;

		UIManager.MainUIVisible = false;
 
		SetText();
		
		SetHelpBookElement();
		
		//フォーカス
		SetFocus();

		m_isClick = false;
	}

	private IEnumerator Start()
	{ 
		// Start runs after Awake. Every child stays hidden until the network check finishes, so no
		// button can be pressed before the stat response and any notice.
		TransformExtend.SetLocalPosZ(transform, 0f);
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}

		//装備強化開放チェック
		yield return CheckEquipArousalRelease(() => 
		{
			for (int i=0; i < transform.childCount; ++i)
			{
				transform.GetChild(i).gameObject.SetActive(true);
			}
		});

		//ヘルプボタン
		if (m_helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
	}

	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TLE_UPGRADE_SELECT);
		m_UpgradeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTL_EVOLUTION);
		m_EvolutionButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTL_UPGRADE);
		m_ArousaButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TIP_EQUIP_AWAKE_MENU);
		m_ElementGranrButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTL_ELEMENTGRANR_ACTION);
		m_TypeEnhanceButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TIP_EQUIP_TYPE_INTENSIFY);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_CLOSE);
	}

	/// <summary>
	/// ヘルプ本要素セット
	/// </summary>
	private void SetHelpBookElement()
	{
		// The lookup result is nullable. The help element is fetched only when an entry exists and
		// is enabled; otherwise it stays null and the button is hidden.
		var help = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.HELP_BOOK);
		if (help.HasValue && help.Value.isEnable)
		{
			m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(help.Value.help_book_id);
		}
		if (m_helpBookElement == null)
		{
            m_helpBookButton.SetActive(false);
        }
	}
	public override void OnChildClick(GameObject component)
	{
		if (m_isClick)return;
		m_isClick = true;
		var name = component.name;

		// Names missing from this map, and a null name, do nothing. m_isClick still stays latched
		// until the next Update.
		var components = new Dictionary<String, int>()
		{
			{"Upgrade",0},
			{"Evolution",1},
			{"elementGranrButton",3},
			{"Enhance",4},
			{"Close",5},
			{"button_Help",6},
			{"Arousal",2},
		};

		int kind;
		if (name != null && components.TryGetValue(name, out kind))
		{
			switch (kind)
			{
			case 0:
				ClickEvolution();
				break;
			case 1:
				ClickUpgrade();
				break;
			case 2:
				ClickArousal();
				break;
			case 3:
				ClickElementGranr();
				break;
			case 4:
				ClickTypeEnhance();
				break;
			case 5:
				ClickClose();
				break;
			case 6:
				ClickHelpBook();
				break;

			default:
				break;
			}
		}
	}
	/// <summary>
	/// Clearing the flag here lets the next frame accept a click again.
	/// </summary>
	void Update()
	{
		m_isClick = false;
	}

	public override void OnBackKey()
	{
		if(m_backKeyEnable)
        {
            ClickClose();
        }
	}
	
	/// <summary>
	/// 「進化」ボタン押下
	/// </summary>
	private void ClickEvolution()
	{
		var prefab = Resources.Load("Prefabs/UI/EvolutionLevelUpEnchant");
		var instance = Instantiate(prefab);

		Destroy(this.gameObject);
	}

	/// <summary>
	/// 「強化」ボタン押下
	/// </summary>
	private void ClickUpgrade()
	{
		var prefab = Resources.Load("Prefabs/UI/ChangeDemonEnchantMenu");
		var instance = Instantiate(prefab);

		Destroy(this.gameObject);
	}

	/// <summary>
	/// 「覚醒」ボタン押下
	/// </summary>
	private void ClickArousal()
	{
		EquipArousalManager.Create ();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 「属性付与」ボタン押下
	/// </summary>
	private void ClickElementGranr()
	{
		this.gameObject.SetActive(false);
		// The menu is hidden rather than destroyed, so the callback can close it fully on OK or
		// show it again on any other result.
		ElementGranrWindow.Create((GameConstants.WindowResult res) =>
		{
			if (res == GameConstants.WindowResult.OK)
			{
				ClickClose();
			}
			else
			{
				this.gameObject.SetActive(true);
			}
		});
	}

	/// <summary>
	/// 「装備強化(タイプ)」ボタン押下
	/// </summary>
	private void ClickTypeEnhance()
	{
		EquipTypeEnhanceManager.Create ();
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 「閉じる」ボタン押下
	/// </summary>
	private void ClickClose()
	{
		SceneManager.invalidGamePlay = false;
		UIManager.MainUIVisible = true;
		Destroy(this.gameObject);
	}

	/// <summary>
	/// 「ヘルプ」ボタン押下
	/// </summary>
	private void ClickHelpBook()
	{
		if (m_helpBookElement == null)
		{
			//基本入らないルート。無秩序なタッチを止める
			return;
		}
		this.gameObject.SetActive(false);
		// The menu is reactivated when help closes, whatever the result.
		HelpContentExec exec = HelpContentExec.Create((bool res) =>
		{
			this.gameObject.SetActive(true);
		}, m_helpBookElement);
	}

	/// <summary>
	/// フォーカスを設定する
	/// </summary>
	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ORDINARY_MENU, this.gameObject);
	}

	/// <summary>
	/// フォーカスオブジェクトの一覧を取得する
	/// </summary>
	/// <returns>フォーカスオブジェクトの一覧</returns>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusTargets = new List<GameObject>();
		// Each button is taken as the parent object of its label, and the targets are added in
		// this order.
		focusTargets.Add(m_UpgradeButtonLabel.transform.parent.gameObject);
		focusTargets.Add(m_EvolutionButtonLabel.transform.parent.gameObject);
		focusTargets.Add(m_ArousaButtonLabel.transform.parent.gameObject);
		focusTargets.Add(m_ElementGranrButtonLabel.transform.parent.gameObject);
		focusTargets.Add(m_TypeEnhanceButtonLabel.transform.parent.gameObject);
		focusTargets.Add(m_CloseButtonLabel.transform.parent.gameObject);
		return focusTargets;
	}

	/// <summary>
	/// 装備の覚醒の開放をチェックする
	/// </summary>
	/// <returns>次の処理を行う為の待機処理</returns>
	private IEnumerator CheckEquipArousalRelease(Action dst)
	{
		var chrStatPacket = new ChrStatRequestPacket();
		ChrStatResponsePacket responseChrStat = null;
		// responseChrStat is filled in by the callback before the exchange finishes.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((chrStat) =>
		{
			responseChrStat = chrStat;
		}, chrStatPacket);

		ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("EQUIP_AWAKE_RELEASE_LV");
		int releaceLv;
		// The threshold is parsed from the first value of the constant. If the constant is missing
		// or that value is empty, it falls back to 55. For example, with "60" a level-59 character
		// without reincarnation gets no notice.
		if (element != null && !string.IsNullOrEmpty(element.value[0]))
		{
			releaceLv = int.Parse(element.value[0]);
		}
		else
		{
			releaceLv = 55;
		}

		// Any reincarnation count above zero unlocks the feature regardless of base level.
		if (responseChrStat.inBaseLv >= releaceLv || responseChrStat.inReincarnationCount > 0)
		{
			//開放の通知は一度だけ表示する
			string key = "Reisou" + PlayerController.inst.fieldPlayer.playerNo;
			if (PlayerPrefs.GetInt(key, -1) == -1)
			{
				m_backKeyEnable = false;
				var exec = OkWindowExec.CreateLabelScrollMenu((bool res) =>
				{
					return;
				},
					StringTable.GetStringTable(StringTable.TableData.TIP_EQUIP_AWAKE_MENU),
					StringTable.GetStringTable(StringTable.TableData.TIP_UI_CONFIRM_RELEASE_NOT_RELEASE)
					);

				//OkWindowが閉じられるまで待機
				while (exec != null && exec.gameObject != null)
				{
					yield return null;
				}

				m_backKeyEnable = true;
				PlayerPrefs.SetInt(key, 1);
			}
		}

		// The callback runs whether or not the notice was shown, so the menu's children always
		// become visible.
		dst();
		yield break;
	}
}
