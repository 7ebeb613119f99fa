/*
 * Runs the dialog that confirms equipping or removing one inventory item from an equipment slot,
 * and can open a level-unlimit window or the AC shop from the same dialog. The owning
 * EquipSetPartsController must be assigned through Ctrl, then SetPartsName, SetItem and SetKind
 * run before Init, because SetItem reads the selected part and SetKind and Init read the item. The
 * OK button starts a put-on or take-off request, shows the server result, and hands control back
 * to the controller's selection view. Clicks are gated by m_isUpdateTask and isLoading, and the
 * back key by m_isBackKey, while dialogs or requests are pending. A per-frame countdown prefixes
 * the item description with the item's remaining special-buff time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class EquipChangeConformWindow : UiPanelControl
{
	public enum ChangeKind
	{
		Equip,
		Remove
	}

	/// <summary>
	/// The ordinals of these names are the integer keys of wordingsDic, and SetText fills the keys
	/// by ordinal, so reordering or inserting names shifts every lookup.
	/// </summary>
	public enum TEXT_KEY
	{
		EQUIP,
		REMOVE,
		OK,
		EQUIP_CHANGE,
		REM_EQ_MSG,
		EQ_MSG,
		EQ_ERR_MSG,
		EQ_ERR_FAIL,
		EQ_ERR_LV,
		EQ_ERR_JOB,
		EQ_ERR_SEX,
		EQ_EXP,
		EQ_MAX_LV
	}

	/// <summary>
	/// The bag entry being confirmed; SetItem assigns it, and Init, SetKind and both server
	/// requests read it.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Item;

	/// <summary>
	/// Item number passed to ItemDescription.SetDescription for comparison; Awake resets it to 0
	/// and SetCompareItem replaces it.
	/// </summary>
	private int m_CompareItemNo;

	private EquipListResponsePacket.EquipParts currentSelectParts;

	private GameObject m_OKButton;

	[SerializeField]
	private UILabel m_OKButtonLabel;

	private GameObject m_CancelButton;

	/// <summary>
	/// Cancel button x position recorded in Awake, restored whenever the OK button is visible; when
	/// the OK button is hidden, the cancel button moves to x = 0.
	/// </summary>
	private float m_CancelButtonPosX;

	[SerializeField]
	private UILabel m_CancelLabel;

	/// <summary>
	/// Failure text built by GetFailText and read by EquipTask once that coroutine has finished.
	/// </summary>
	private string m_ErrorMsg;

	/// <summary>
	/// When false, OnBackKey does nothing; it is cleared during the one-time notice and while
	/// PushOK runs.
	/// </summary>
	private bool m_isBackKey;

	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	private ItemDescription.ItemDescInfo m_ItemDescInfo;

	[SerializeField]
	private UILabel m_LvUnLimitLabel;

	[SerializeField]
	private UISprite m_LvUnLimitSprite;

	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private DispItemBarBase m_DispBar;

	private float m_attDeltaTime;

	/// <summary>
	/// True when some level-unlimit item in the controller's list covers the selected item's equip
	/// level; Init computes it.
	/// </summary>
	private bool m_IsFindLvUnlimitItem;

	/// <summary>
	/// Click lock set by OnChildClick; only Init and ClickLvUnlimit clear it, so after OK or Cancel
	/// it stays set until Init runs again.
	/// </summary>
	private bool m_isUpdateTask;

	/// <summary>
	/// True from SetItem until its description callback runs; ClickTask ignores buttons meanwhile.
	/// </summary>
	private bool isLoading;

	/// <summary>
	/// Seconds of special-buff time left; UpdateElapsedTime lowers it each frame and the countdown
	/// line shows only while it is above zero.
	/// </summary>
	private float elapsedTime;

	private StringBuilder stringBuilderCache;

	public CompactDictionary<int, string> wordingsDic;

	private EquipChangeConformWindow.ChangeKind m_ChangeKind;

	private EquipSetPartsController ctrl;

	private StringBuilder stringBuilder
	{
		get
		{
			if (stringBuilderCache == null)
			{
				stringBuilderCache = new StringBuilder();
			}
			return stringBuilderCache;
		}
	}

	public EquipSetPartsController Ctrl
	{
		set
		{
			ctrl = value;
		}
	}

	public GameObject DecideButton
	{
		get
		{
			return m_OKButton;
		}
	}

	public GameObject CancelButton
	{
		get
		{
			return m_CancelButton;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_CancelButton = base.gameObject.transform.Find("DialogCancel").gameObject;
		m_OKButton = base.gameObject.transform.Find("DialogOK").gameObject;
		m_CompareItemNo = 0;
		m_CancelButtonPosX = m_CancelButton.transform.localPosition.x;
		m_isBackKey = true;
		SetText();
	}

	/// <summary>
	/// Fills wordingsDic with one empty entry per TEXT_KEY name first, so each ordinal exists
	/// before the localized strings are assigned to it.
	/// </summary>
	private void SetText()
	{
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Item_Equip);
		wordingsDic = new CompactDictionary<int, string>();
		int keyCount = Enum.GetNames(typeof(TEXT_KEY)).Length;
		for (int key = 0; key < keyCount; key++)
		{
			wordingsDic.Add(key, "");
		}
		wordingsDic[0] = StringTable.GetStringTable(StringTable.TableData.Equip_Button);
		wordingsDic[1] = StringTable.GetStringTable(StringTable.TableData.Equip_RemoveButton);
		wordingsDic[2] = StringTable.GetStringTable(StringTable.TableData.OK);
		wordingsDic[3] = StringTable.GetStringTable(StringTable.TableData.Item_Equip);
		wordingsDic[4] = StringTable.GetStringTable(StringTable.TableData.Equip_RemoveMessage);
		wordingsDic[5] = StringTable.GetStringTable(StringTable.TableData.Equip_Message);
		wordingsDic[6] = StringTable.GetStringTable(StringTable.TableData.Equip_ErrorMessage);
		wordingsDic[7] = StringTable.GetStringTable(StringTable.TableData.Equip_ErrorFail);
		wordingsDic[8] = StringTable.GetStringTable(StringTable.TableData.Equip_ErrorLv);
		wordingsDic[9] = StringTable.GetStringTable(StringTable.TableData.Equip_ErrorJob);
		wordingsDic[10] = StringTable.GetStringTable(StringTable.TableData.Equip_ErrorSex);
		wordingsDic[11] = StringTable.GetStringTable(StringTable.TableData.Equip_Exp);
		wordingsDic[12] = StringTable.GetStringTable(StringTable.TableData.Equip_MaxLv);
		m_CancelLabel.text = StringTable.GetStringTable(StringTable.TableData.Cancel);
		m_LvUnLimitLabel.text = StringTable.GetStringTable(StringTable.TableData.Equip_LvUnlimit);
	}

	/// <summary>
	/// Recomputes the level-unlimit state for the current m_Item, so SetItem must have run.
	/// Example: a selected item with equipLv 50 and an unlimit item with generalValue1 60 satisfies
	/// 50 &lt;= 60 and sets the flag.
	/// </summary>
	public void Init()
	{
		m_IsFindLvUnlimitItem = false;
		ItemElement selectedItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
		foreach (InventoryListResponsePacket.Bag unlimitBag in ctrl.Mane.LvUnlimitItemList)
		{
			ItemElement itemElement = null;
			if (unlimitBag.itemElement != null)
			{
				itemElement = unlimitBag.itemElement;
			}
			else
			{
				itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(unlimitBag.itemNo);
			}
			if (selectedItem.equipLv <= itemElement.generalValue1)
			{
				m_IsFindLvUnlimitItem = true;
				break;
			}
		}
		// When the AC shop is ignored, the button is usable only if a matching item was found;
		// otherwise it stays enabled and a click with no match opens the shop instead.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if (!m_IsFindLvUnlimitItem)
			{
				m_LvUnLimitLabel.color = Color.gray;
				m_LvUnLimitSprite.color = Color.gray;
				m_LvUnLimitLabel.transform.parent.GetComponent<Collider>().enabled = false;
			}
			else
			{
				m_LvUnLimitLabel.color = Color.white;
				m_LvUnLimitSprite.color = Color.white;
				m_LvUnLimitLabel.transform.parent.GetComponent<Collider>().enabled = true;
			}
		}
		else if (currentSelectParts == EquipListResponsePacket.EquipParts.EQU_ITEM_LIMIT)
		{
			// Shows the one-time level-unlimit notice, only for the item-limit part.
			StartCoroutine(CheckFirstJem());
		}
		m_isUpdateTask = false;
	}

	/// <summary>
	/// Turns the stored remaining buff time into seconds left now. Example: 3600 remaining when
	/// InitEnableItemSpecialBufftime was recorded and 600 seconds since then give elapsedTime 3000.
	/// </summary>
	private void InitItemSpecialBuffInfo(long itemUid)
	{
		long itemSpecialBuffRemainingTime = ctrl.Mane.GetItemSpecialBuffRemainingTime(itemUid);
		if (itemSpecialBuffRemainingTime > 0)
		{
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now - ctrl.Mane.InitEnableItemSpecialBufftime;
			elapsedTime = (float)itemSpecialBuffRemainingTime - (float)timeSpan.TotalSeconds;
		}
		else
		{
			elapsedTime = 0f;
		}
	}

	private void Update()
	{
		if (m_ChangeKind == EquipChangeConformWindow.ChangeKind.Remove)
		{
			// The attribute-timer refresh runs only in remove mode.
			ItemDescription.AttributeTimeUpdate(ref m_ItemDescInfo, ref m_attDeltaTime, m_ItemDescPanel.Desc);
		}
		UpdateElapsedTime();
	}

	/// <summary>
	/// Builds the "remain" line from the label plus hours, minutes and seconds (3000 seconds gives
	/// 0H50M0S). The builder is cleared before returning, so callers that pass this result into
	/// Append on the same shared builder start from an empty buffer.
	/// </summary>
	private string GetElapsedTimeString()
	{
		string result = string.Empty;
		if (elapsedTime > 0f)
		{
			TimeSpan timeSpan = TimeSpan.FromSeconds(elapsedTime);
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append("").Append(StringTable.GetStringTable(StringTable.TableData.Chara_Skill_Local_Remain)).Append(timeSpan.Hours)
				.Append("H")
				.Append(timeSpan.Minutes)
				.Append("M")
				.Append(timeSpan.Seconds)
				.Append("S\n");
			result = stringBuilder.ToString();
			stringBuilder.Remove(0, stringBuilder.Length);
		}
		return result;
	}

	private void UpdateElapsedTime()
	{
		if (elapsedTime > 0f)
		{
			// When the countdown reaches zero, the description is reset once to the plain text,
			// and later frames skip the whole block.
			elapsedTime -= Time.deltaTime;
			if (elapsedTime > 0f)
			{
				stringBuilder.Remove(0, stringBuilder.Length);
				m_ItemDescPanel.SetDescText(stringBuilder.Append(GetElapsedTimeString()).Append(m_ItemDescInfo.desc).ToString());
				stringBuilder.Remove(0, stringBuilder.Length);
			}
			else
			{
				m_ItemDescPanel.DescText = m_ItemDescInfo.desc;
			}
		}
	}

	/// <summary>
	/// Shows a modal notice the first time each player number reaches this dialog, recorded in
	/// PlayerPrefs (-1 means never shown, 1 means shown). The back key is disabled until the notice
	/// closes.
	/// </summary>
	private IEnumerator CheckFirstJem()
	{
		m_isBackKey = false;
		string key = "EquipLvUnlimitMsg_" + PlayerController.inst.fieldPlayer.playerNo;
		int @int = PlayerPrefs.GetInt(key, -1);
		if (@int == -1)
		{
			OKWindow okWindow = OKWindow.Create();
			okWindow.SetModal();
			okWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.OK));
			okWindow.SetText(StringTable.GetStringTable(StringTable.TableData.EV_CAUTION), StringTable.GetStringTable(StringTable.TableData.EV_INFO_MESSAGE7));
			while (okWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(okWindow.gameObject);
			PlayerPrefs.SetInt(key, 1);
		}
		m_isBackKey = true;
	}

	/// <summary>
	/// Only the first click passes until m_isUpdateTask is cleared, so double taps cannot start two
	/// requests.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		if (m_isUpdateTask)
		{
			return;
		}
		m_isUpdateTask = true;
		ClickTask(component);
	}

	private void ClickTask(GameObject component)
	{
		if (!isLoading)
		{
			string buttonName = component.name;
			if (buttonName == "SpriteLvUnlimit")
			{
				// These coroutines run on GameSystem.inst instead of this component, so they are
				// tied to that object's lifetime rather than to this window's.
				GameSystem.inst.StartCoroutine(ClickLvUnlimit());
			}
			else if (buttonName == "DialogCancel")
			{
				PushCancel();
			}
			else if (buttonName == "DialogOK")
			{
				GameSystem.inst.StartCoroutine(PushOK());
				// The window is disabled right after PushOK starts, while its dialogs and request
				// continue in the coroutine.
				ctrl.DisableWindow();
			}
		}
	}

	public override void OnBackKey()
	{
		if (m_isBackKey)
		{
			PushCancel();
		}
	}

	/// <summary>
	/// With a matching item, opens the level-unlimit window seeded with this dialog's name,
	/// parameters, rank, icon and slot data; on success that window is destroyed and
	/// SuccesslvUnlimit reloads. Without a match, and only when the shop is not ignored, opens the
	/// AC shop at the configured gacha id, and CloseACShop reloads after the shop closes.
	/// </summary>
	private IEnumerator ClickLvUnlimit()
	{
		if (m_IsFindLvUnlimitItem)
		{
			EquipLvUnlimitWindow lvUnlimitWindow = EquipLvUnlimitWindow.Create();
			lvUnlimitWindow.Ctrl = ctrl;
			lvUnlimitWindow.OnLvUnlimitSuccess = delegate
			{
				ctrl.StartCoroutine(SuccesslvUnlimit());
				UnityEngine.Object.Destroy(lvUnlimitWindow.gameObject);
			};
			EquipLvUnlimitWindow.LvUnlimitInitInfo lvUnlimitInitInfo = new EquipLvUnlimitWindow.LvUnlimitInitInfo();
			lvUnlimitInitInfo.nameLabel = m_DispBar.NameLabel.text;
			lvUnlimitInitInfo.paramLabel = m_DispBar.ParamLabel.text;
			lvUnlimitInitInfo.itemRank = m_DispBar.CommonParts.ItemRank;
			lvUnlimitInitInfo.iconPath = m_DispBar.IconSprite.spriteName;
			lvUnlimitInitInfo.slotInfo = m_ItemDescInfo.slotInfo.ToArray();
			lvUnlimitInitInfo.slotCap = m_ItemDescInfo.slotCap;
			lvUnlimitInitInfo.slotCnt = m_ItemDescInfo.slotCnt;
			lvUnlimitInitInfo.preWindow = base.gameObject;
			lvUnlimitInitInfo.bag = m_Item;
			EquipLvUnlimitWindow.LvUnlimitInitInfo initInfo = lvUnlimitInitInfo;
			ctrl.DisableWindow();
			lvUnlimitWindow.Init(initInfo);
		}
		else
		{
			AvabelSetting.Data dataOnPlatform = AvabelSetting.Instance.GetDataOnPlatform();
			if (!dataOnPlatform.IgnoreACShop && !AcShopManager.ignore_ac_shop)
			{
				ctrl.DisableWindow();
				AcShopManager.Create(delegate(GameConstants.WindowResult res)
				{
					UIManager.MainUIVisible = false;
					ctrl.StartCoroutine(CloseACShop());
				}, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, dataOnPlatform.ACShopGachaIdEquipLvUnlimit);
			}
		}
		// The lock is released as soon as the other window is opened, without waiting for it to
		// close.
		m_isUpdateTask = false;
		yield break;
	}

	private IEnumerator SuccesslvUnlimit()
	{
		ctrl.SwitchEquipChange();
		yield return ctrl.Init();
		// The controller's bag list was rebuilt by ctrl.Init, so the item is located again by
		// unique number; if it is no longer found (index -1), only Init runs, with the previous
		// m_Item.
		int equipIndex = ctrl.Mane.BagItemList.FindIndex((InventoryListResponsePacket.Bag _bag) => _bag.itemUniqueNo == m_Item.itemUniqueNo);
		if (equipIndex >= 0)
		{
			ctrl.UpdateItemInfo(ctrl.Mane.BagItemList[equipIndex]);
			SetItem(ctrl.Mane.BagItemList[equipIndex]);
		}
		Init();
	}

	private IEnumerator CloseACShop()
	{
		ctrl.SwitchEquipChange();
		yield return ctrl.Init();
		Init();
	}

	/// <summary>
	/// change stays false unless the equip or remove coroutine reports true. On true the selected
	/// part is reinitialized; otherwise focus returns to the previous selection window. The back
	/// key is disabled until the whole sequence ends.
	/// </summary>
	private IEnumerator PushOK()
	{
		bool change = false;
		m_isBackKey = false;
		if (m_ChangeKind == EquipChangeConformWindow.ChangeKind.Equip)
		{
			yield return GameSystem.inst.StartCoroutine(EquipTask(delegate(bool res)
			{
				change = res;
			}));
		}
		else
		{
			yield return GameSystem.inst.StartCoroutine(RemoveEquipment(delegate(bool res)
			{
				change = res;
			}));
		}
		if (change)
		{
			ctrl.SwitchEquipSelect();
			yield return ctrl.StartCoroutine(ctrl.PartReInitialize(currentSelectParts));
		}
		else
		{
			ctrl.SwitchEquipSelect();
			ctrl.SetFocusPrevSelectWindow();
		}
		m_isBackKey = true;
	}

	private void PushCancel()
	{
		ctrl.SwitchEquipSelect();
	}

	/// <summary>
	/// Maps the selected part to the target number sent in the put-on request. Top, back, accessory
	/// and item-limit parts, and any part not listed, send 0.
	/// </summary>
	private EquipPutOnRequestPacket CreateEquipPutOnPacket(EquipListResponsePacket.EquipParts parts, long itemUid)
	{
		int inEquipTarget = 0;
		switch (parts)
		{
		case EquipListResponsePacket.EquipParts.EQU_SENS:
			inEquipTarget = 3;
			break;
		case EquipListResponsePacket.EquipParts.EQU_TOP:
		case EquipListResponsePacket.EquipParts.EQU_BACK:
		case EquipListResponsePacket.EquipParts.EQU_ACCESERY:
		case EquipListResponsePacket.EquipParts.EQU_ITEM_LIMIT:
			inEquipTarget = 0;
			break;
		case EquipListResponsePacket.EquipParts.EQU_BOTTOM:
			inEquipTarget = 6;
			break;
		case EquipListResponsePacket.EquipParts.EQU_ITEM1:
			inEquipTarget = 2;
			break;
		case EquipListResponsePacket.EquipParts.EQU_EYE:
			inEquipTarget = 1;
			break;
		case EquipListResponsePacket.EquipParts.EQU_SHURIKEN:
			inEquipTarget = 5;
			break;
		case EquipListResponsePacket.EquipParts.EQU_ITEM2:
			inEquipTarget = 4;
			break;
		}
		return new EquipPutOnRequestPacket(itemUid, inEquipTarget, false);
	}

	private IEnumerator EquipTask(Action<bool> result)
	{
		EquipPutOnResponsePacket resPacket = null;
		// For the item-limit part with a non-zero entry at index 7 of the equipped list, asks the
		// player first; answering No reports false and sends no request.
		if (currentSelectParts == EquipListResponsePacket.EquipParts.EQU_ITEM_LIMIT && ctrl.Mane.EquipListRes.inEquipItemList[7] != 0L)
		{
			YesNoWindow yesNoWindow = YesNoWindow.Create();
			yesNoWindow.SetText(StringTable.GetStringTable(StringTable.TableData.Chara_Equip_Remove), StringTable.GetStringTable(StringTable.TableData.Chara_Equip_Remove2));
			yesNoWindow.SetButtonText(StringTable.GetStringTable(StringTable.TableData.Yes), StringTable.GetStringTable(StringTable.TableData.No));
			yesNoWindow.SetModal();
			while (yesNoWindow.gameObject.activeSelf)
			{
				yield return null;
			}
			bool change = yesNoWindow.m_result;
			UnityEngine.Object.Destroy(yesNoWindow.gameObject);
			if (!change)
			{
				result(false);
				yield break;
			}
		}
		CommonUtilBase.CreateConnectDialog();
		EquipPutOnRequestPacket requestPacket = CreateEquipPutOnPacket(currentSelectParts, m_Item.itemUniqueNo);
		yield return NetManager.inst.ExchangePacket<EquipPutOnResponsePacket>(delegate(EquipPutOnResponsePacket response)
		{
			resPacket = response;
		}, requestPacket);
		CommonUtilBase.DeleteConnectDialog();
		byte inResult = resPacket.inResult;
		// Result code 16 is handled as success: it plays the equip sound, shows the success text
		// and reports true. Any other code builds the detailed failure text first.
		if (inResult == 16)
		{
			UISoundManager.PlaySound(UISoundManager.SoundType.Equipment);
		}
		GameObject okGameObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WindowSystemMessageOK");
		OKWindow compo = okGameObject.AddComponent<OKWindow>();
		compo.SetButtonText(wordingsDic[2]);
		compo.SetModal();
		if (inResult == 16)
		{
			compo.SetText(wordingsDic[3], wordingsDic[5]);
			result(true);
		}
		else
		{
			// The failure text arrives through m_ErrorMsg rather than the callback, so this wait
			// must finish before SetText reads the field.
			yield return GameSystem.inst.StartCoroutine(GetFailText(delegate(string dst)
			{
			}, m_Item));
			// Top-left pivot with an offset, for the multi-line failure text.
			compo.SetText(wordingsDic[3], m_ErrorMsg, UIWidget.Pivot.TopLeft, new Vector3(-260f, 75f, 0f));
			result(false);
		}
		// Result is reported before the dialog closes, but PushOK resumes only after this loop
		// ends and the dialog is destroyed.
		while (okGameObject.activeSelf)
		{
			yield return null;
		}
		m_isBackKey = true;
		UnityEngine.Object.DestroyImmediate(okGameObject);
	}

	private IEnumerator RemoveEquipment(Action<bool> result)
	{
		EquipTakeOffResponsePacket resPacket = null;
		// For the EQU_SENS part, shows the failure text and reports false without sending a
		// take-off request.
		if (currentSelectParts == EquipListResponsePacket.EquipParts.EQU_SENS)
		{
			GameObject failGameObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WindowSystemMessageOK");
			OKWindow failWindow = failGameObject.AddComponent<OKWindow>();
			failWindow.SetText(wordingsDic[3], wordingsDic[7]);
			failWindow.SetButtonText(wordingsDic[2]);
			failWindow.SetModal();
			while (failGameObject.activeSelf)
			{
				yield return null;
			}
			UnityEngine.Object.Destroy(failGameObject);
			result(false);
			yield break;
		}
		CommonUtilBase.CreateConnectDialog();
		yield return NetManager.inst.ExchangePacket<EquipTakeOffResponsePacket>(delegate(EquipTakeOffResponsePacket obj)
		{
			resPacket = obj;
		}, new EquipTakeOffRequestPacket(m_Item.itemUniqueNo));
		CommonUtilBase.DeleteConnectDialog();
		// As with equipping, code 16 plays the removal sound, shows the removal message and
		// reports true.
		if (resPacket.inResult == 16)
		{
			UISoundManager.PlaySound(UISoundManager.SoundType.Disarmament);
		}
		GameObject okGameObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WindowSystemMessageOK");
		OKWindow compo = okGameObject.AddComponent<OKWindow>();
		compo.SetButtonText(wordingsDic[2]);
		compo.SetModal();
		byte inResult = resPacket.inResult;
		if (inResult == 16)
		{
			compo.SetText(wordingsDic[3], wordingsDic[4]);
			result(true);
		}
		else if (inResult != 0)
		{
			compo.SetText(wordingsDic[3], wordingsDic[7]);
		}
		while (okGameObject.activeSelf)
		{
			yield return null;
		}
		m_isBackKey = true;
		UnityEngine.Object.Destroy(okGameObject);
	}

	/// <summary>
	/// Fetches the character's current stats from the server, then lists every reason found. The
	/// owner check comes first and, when it fails, exits with only the owner line. Example: base
	/// level 40 with equipLv 50, another character's name, and a matching job and gender gives the
	/// header line plus only the level line.
	/// </summary>
	private IEnumerator GetFailText(Action<string> dst, InventoryListResponsePacket.Bag item)
	{
		string errorMsg = wordingsDic[6] + "\n";
		ChrStatResponsePacket res = null;
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>(delegate(ChrStatResponsePacket obj)
		{
			res = obj;
		}, new ChrStatRequestPacket());
		int inBaseLv = res.inBaseLv;
		int inJobNo = res.inJobNo;
		int sexNo = PlayerController.inst.GetAvatar.sex_no;
		ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
		if (itemElement.fixing_owner_flg && item.released_character_no != PlayerController.inst.fieldPlayer.playerNo)
		{
			errorMsg = errorMsg + StringTable.GetStringTable(StringTable.TableData.Equip_ErrorOwner) + "\n";
			m_ErrorMsg = errorMsg;
			yield break;
		}
		bool lvError = false;
		bool jobError = false;
		bool sexError = false;
		string chara_name = CommonUtil.GetUnlockEquipLvItemCharaNameFromCharaNo(item.released_character_no);
		// A level shortfall counts only when the name found for released_character_no differs from
		// the current player's name.
		if (inBaseLv < itemElement.equipLv && chara_name != PlayerController.inst.fieldPlayer.playerName)
		{
			lvError = true;
		}
		if (!itemElement.CheckEquipJobAllTree(inJobNo))
		{
			jobError = true;
		}
		// Gender 0 accepts any avatar; otherwise gender minus 1 must equal sex_no, so gender 2
		// matches sex_no 1.
		if (itemElement.gender - 1 != (byte)sexNo && itemElement.gender != 0)
		{
			sexError = true;
		}
		if (lvError)
		{
			errorMsg = errorMsg + wordingsDic[8] + "\n";
		}
		if (jobError)
		{
			errorMsg = errorMsg + wordingsDic[9] + "\n";
		}
		if (sexError)
		{
			errorMsg = errorMsg + wordingsDic[10] + "\n";
		}
		// When no specific check failed, the generic failure line is appended instead.
		if (!lvError && !jobError && !sexError)
		{
			errorMsg = errorMsg + wordingsDic[7];
		}
		m_ErrorMsg = errorMsg;
	}

	/// <summary>
	/// Equip mode always shows the OK button with the equip label. Remove mode reads m_Item, so
	/// SetItem must run first, and it decides removability from the item kind: kind 2 is removable
	/// unless the part is EQU_SENS, kind 3 is removable unless its sub-kind is 42, and other kinds
	/// are always removable.
	/// </summary>
	public void SetKind(EquipChangeConformWindow.ChangeKind in_Kind)
	{
		m_ChangeKind = in_Kind;
		if (m_ChangeKind == EquipChangeConformWindow.ChangeKind.Equip)
		{
			CommonUtilBase.SetActiveRecursively(m_OKButton, true);
			m_OKButton.transform.Find("DialogOKLabel").GetComponent<UILabel>().text = wordingsDic[0];
			m_CancelButton.transform.localPosition = new Vector3(m_CancelButtonPosX, m_CancelButton.transform.localPosition.y, m_CancelButton.transform.localPosition.z);
		}
		else
		{
			ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Item.itemNo);
			CommonUtilBase.SetActiveRecursively(m_OKButton, true);
			m_OKButton.transform.Find("Label").GetComponent<UILabel>().text = wordingsDic[1];
			m_CancelButton.transform.localPosition = new Vector3(m_CancelButtonPosX, m_CancelButton.transform.localPosition.y, m_CancelButton.transform.localPosition.z);
			bool canRemove;
			if (itemElement.itemKind == 2)
			{
				canRemove = currentSelectParts != EquipListResponsePacket.EquipParts.EQU_SENS;
			}
			else if (itemElement.itemKind != 3)
			{
				canRemove = true;
			}
			else
			{
				canRemove = itemElement.itemsubKind != 42;
			}
			if (canRemove)
			{
				CommonUtilBase.SetActiveRecursively(m_OKButton, true);
				m_OKButton.transform.Find("DialogOKLabel").GetComponent<UILabel>().text = wordingsDic[1];
				m_CancelButton.transform.localPosition = new Vector3(m_CancelButtonPosX, m_CancelButton.transform.localPosition.y, m_CancelButton.transform.localPosition.z);
			}
			else
			{
				// With the OK button hidden, the cancel button is centered at x = 0.
				CommonUtilBase.SetActiveRecursively(m_OKButton, false);
				m_CancelButton.transform.localPosition = new Vector3(0f, m_CancelButton.transform.localPosition.y, m_CancelButton.transform.localPosition.z);
			}
		}
	}

	/// <summary>
	/// Blocks clicks on both this window and the controller until the description coroutine calls
	/// back. CompareEquipSite is set from the part chosen by SetPartsName before loading starts, so
	/// that call must come first.
	/// </summary>
	public void SetItem(InventoryListResponsePacket.Bag in_Item)
	{
		InventoryListResponsePacket.Bag item = in_Item;
		isLoading = true;
		ctrl.AllowClick = false;
		m_Item = item;
		InitItemSpecialBuffInfo(in_Item.itemUniqueNo);
		ItemDescription.CompareEquipSite = (int)currentSelectParts;
		CommonUtilBase.CreateConnectDialog();
		StartCoroutine(ItemDescription.SetDescription(in_Item, m_CompareItemNo, delegate(ItemDescription.ItemDescInfo arg1)
		{
			stringBuilder.Remove(0, stringBuilder.Length);
			// The description is shown with the remaining-time line in front of it and stored in
			// m_ItemDescInfo for the countdown, the attribute timer and the level-unlimit window.
			m_ItemDescPanel.DescText = stringBuilder.Append(GetElapsedTimeString()).AppendFormat(arg1.desc, new object[0]).ToString();
			stringBuilder.Remove(0, stringBuilder.Length);
			m_ItemDescInfo = arg1;
			m_attDeltaTime = 0f;
			ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
			m_DispBar.SetItemDescInfo(arg1, element);
			CommonUtilBase.DeleteConnectDialog();
			isLoading = false;
			ctrl.AllowClick = true;
		}, false, true));
	}

	/// <summary>
	/// The level-unlimit button's parent is shown only for the item-limit part.
	/// </summary>
	public void SetPartsName(EquipListResponsePacket.EquipParts in_PartsName)
	{
		currentSelectParts = in_PartsName;
		if (in_PartsName != EquipListResponsePacket.EquipParts.EQU_ITEM_LIMIT)
		{
			m_LvUnLimitLabel.gameObject.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_LvUnLimitLabel.gameObject.transform.parent.gameObject.SetActive(true);
		}
	}

	public void SetCompareItem(int in_ItemNo)
	{
		m_CompareItemNo = in_ItemNo;
	}

	/// <summary>
	/// Focusable objects in this order: description background, OK, Cancel and the level-unlimit
	/// button.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		return new List<GameObject>
		{
			m_ItemDescPanel.transform.Find("BGSprite").gameObject,
			m_OKButton,
			m_CancelButton,
			m_LvUnLimitLabel.transform.parent.gameObject
		};
	}

	/// <summary>
	/// Links OK, Cancel and the level-unlimit button to each other. The caller's left neighbour is
	/// reachable from the level-unlimit button and the right neighbour from Cancel.
	/// </summary>
	public void SetFocusLink(UIFocusableComponent focus, GameObject left, GameObject right)
	{
		UIFocusableItemLinkElem elem = new UIFocusableItemLinkElem(m_OKButton, null, null, m_CancelButton, m_LvUnLimitLabel.transform.parent.gameObject);
		focus.AddItemLinkElem(elem);
		elem = new UIFocusableItemLinkElem(m_CancelButton, null, null, m_OKButton, right);
		focus.AddItemLinkElem(elem);
		elem = new UIFocusableItemLinkElem(m_LvUnLimitLabel.transform.parent.gameObject, null, null, left, m_OKButton);
		focus.AddItemLinkElem(elem);
	}
}
