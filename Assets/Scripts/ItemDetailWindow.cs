/*
 * Drives the detail popup for one inventory bag entry. SetInfo looks up the item's master data,
 * works out whether the item is worn, sets which buttons work, and fills the description panel
 * through a coroutine. Update counts down a special-buff timer and refreshes the attribute text of
 * worn items. Clicks arrive through OnChildClick, are serialized by m_isUseClick, and are routed
 * by OnClickTask to use, equip/remove, shortcut, slot, destroy or lock flows. Most of these flows
 * hide this window and the owning ItemBagWindow, open another dialog, and in its callback
 * reactivate both, reapply m_WindowMode and usually reload the bag through ItemBagWindow.Init.
 * Create must be used so m_ItemBagWindow is set before SetInfo runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// アイテム詳細ウィンドウ.
/// </summary>
public class ItemDetailWindow : UiPanelControl
{
	/// <summary>手</summary>
	public enum Hand : byte
	{
		RIGHT = 0,
		LEFT,
		MAX,
	}

	/// <summary>ウィンドウ表示モード</summary>
	public enum ItemDetailWindowMode
	{
		Normal = 0,
		SlotAttachItem,		//スロットに使用するアイテム詳細表示
		SlotDetachItem,		//スロットから外すアイテム詳細表示
		SlotUnLockItem,		//スロットの封印解除に使うアイテム詳細表示
	}

	/// <summary>
	/// Current button layout. Restore callbacks throughout pass it back to ChangeWindowMode, so a
	/// slot-operation layout survives a return from another dialog.
	/// </summary>
	private ItemDetailWindowMode m_WindowMode = ItemDetailWindowMode.Normal;

	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_UseButtonLabel;
	[SerializeField]
	private UILabel m_DestroyButtonLable;
	[SerializeField]
	private UILabel m_ShortcutButtonLabel;
	[SerializeField]
	private UILabel m_ItemLockButtonLabel;

	[SerializeField]
	private DispItemBarBase m_DispItemBar;
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel;

	[SerializeField]
	private GameObject m_UseButtonObj;
	[SerializeField]
	private UISprite m_UseButtonBack;
	[SerializeField]
	private GameObject m_DestroyButtonObj;
	[SerializeField]
	private UISprite m_DestroyButtonBack;
	[SerializeField]
	private GameObject m_ShortCutButtonObj;
	[SerializeField]
	private UISprite m_ShortCutButtonBack;
	[SerializeField]
	private GameObject m_ItemLockButtonObj;

	/// <summary>
	/// Bag entry last passed to SetInfo. Every click flow reads its unique number, count, lock flag
	/// or trade state.
	/// </summary>
	private InventoryListResponsePacket.Bag m_Bag;
	private ItemElement m_Element;
	private ItemElementBase.NewItemKind m_SelectItemCategory;
	private ItemElementBase.NewItemSubKind m_SelectItemSubCategory;
	/// <summary>
	/// True when the bag window reports this weapon, or this armor, avatar or appeal item, as worn.
	/// It controls the use-button label, whether destroy is allowed, and the per-frame attribute
	/// refresh in Update.
	/// </summary>
	private bool m_isEquip;
	private ItemBagWindow m_ItemBagWindow;
	private ItemDescription.ItemDescInfo m_ItemDescInfo;
	/// <summary>
	/// Timer passed by ref to ItemDescription.AttributeTimeUpdate. SetInfo's description callback
	/// resets it to 0 when new info arrives.
	/// </summary>
	private float m_AttDeltaTime;
	/// <summary>
	/// Busy flag. It is true from SetInfo until its description coroutine finishes, and from a
	/// click until OnClickTask reports false; OnChildClick ignores clicks while it is set.
	/// </summary>
	private bool m_isUseClick;
	/// <summary>閉じるとき通知してよいか</summary>
	public bool IsUseClick { get { return m_isUseClick; } }

	[SerializeField]
	private GameObject m_SlotUseButtonObj;
	[SerializeField]
	private UILabel m_SlotUseButtonLabel;
	[SerializeField]
	private UISprite m_SlotItemInfoWindow;
	[SerializeField]
	private UILabel m_SlotItemInfoLabel;

	private string m_BuffInfoText;
	/// <summary>
	/// Item chosen for a slot operation. OnClickTask stores it before calling ChangeWindowMode,
	/// which reads its item number for the SlotAttachItem buff text; the slot dialogs receive it
	/// later.
	/// </summary>
	private ItemInfo m_SlotItemInfo;
	/// <summary>
	/// Item numbers read from constant data in Awake. They stay 0 when the constant entry is
	/// missing.
	/// </summary>
	private int m_WhitePaperItemNo;
	private int m_MapChangeItemNo;
	/// <summary>
	/// Computed once in Awake from the channel field current at that moment. ButtonModeSet uses it
	/// to block items of sub kind 13.
	/// </summary>
	private bool isRecoveryInvalidField;

	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 0, 0);
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 430, 300);

	/// <summary>
	/// Grey tint for disabled buttons. It is only visual; OnChildClick checks the Collider that is
	/// toggled beside it.
	/// </summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(0x79, 0x79, 0x79, 0xFF);

	private readonly float SLOT_ICON_BASE_X = -60f;
	private readonly float SLOT_ICON_WIDTH = 20f;

	/// <summary>
	/// Create.
	/// </summary>
	public static ItemDetailWindow Create(ItemBagWindow in_bag_window)
	{
		// Instantiates the prefab and sets the owner before returning. SetInfo and every click
		// flow dereference m_ItemBagWindow, so they must run after Create.
		ItemDetailWindow ret = CommonApiBase.CreateUi("ItemDetailWindow", "ItemDetailWindow").GetComponent<ItemDetailWindow>();
		ret.m_ItemBagWindow = in_bag_window;

		CommonApiBase.AddDeleteUIObject(ret.gameObject);

		return ret;
	}

	protected override void Awake()
	{
		// Base setup runs first, then the fixed label texts are read from the string table.
		base.Awake();

		//文言設定

		//アイテム詳細ウィンドウ
		m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.TITLE_ITEM_DETAIL);
		//使用
		m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_USE);
		//廃棄
		m_DestroyButtonLable.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_DESTROY);
		//ショートカット登録
		m_ShortcutButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_SHORT_CUT);
		//アイテム固定
		m_ItemLockButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_ITEM_LOCK);

		// int.Parse throws if the first constant value is not numeric. A missing entry leaves the
		// number at 0.
		int whitePaperItemNo = 0;
		ConstElement constElementStr = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.COLLECT_BOOK_WHITE_PAPER_ITEM_ID);
		if (constElementStr != null) whitePaperItemNo = int.Parse(constElementStr.value[0]);
		m_WhitePaperItemNo = whitePaperItemNo;

		int mapChangeItemNo = 0;
		ConstElement transportItemStr = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.MAIN_TOWER_TRANSPORT_ITEM_NO);
		if (transportItemStr != null) mapChangeItemNo = int.Parse(transportItemStr.value[0]);
		m_MapChangeItemNo = mapChangeItemNo;

		// A non-null entry for the current field number marks it as a field where recovery items
		// are blocked.
		RecoveryInvalidFieldElement recoveryInvalidFieldElement = GlobalResources.GLOBAL_RESOURCES.recoveryInvalidFieldData.find(NetManager.inst.channelFieldNo);
		isRecoveryInvalidField = recoveryInvalidFieldElement != null;
	}

	/// <summary>
	/// Update.
	/// </summary>
	private void Update()
	{
		//装備中アイテムステータスの定期更新
		if (m_isEquip)
			ItemDescription.AttributeTimeUpdate(ref m_ItemDescInfo, ref m_AttDeltaTime, m_ItemDescPanel.Desc);

		// Runs every frame whether or not the item is worn, so the buff countdown continues for
		// any item with time remaining.
		UpdateElapsedTime();
	}

	/// <summary>
	/// 情報更新.
	/// </summary>
	public void SetInfo(InventoryListResponsePacket.Bag in_Bag)
	{
		// Receives, through the callback below, the description built by the weapon or armor
		// helper.
		ItemDescription.EQItemDesc? eq_desc = null;

		// Blocks clicks until the description coroutine at the end of this method clears the flag.
		m_isUseClick = true;

		m_ItemDescPanel.ScrollReset();

		m_Bag = in_Bag;

		// Master record for the bag's item number. The category and sub category below are cast
		// from it.
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);

		m_SelectItemCategory = (ItemElementBase.NewItemKind)m_Element.itemKind;
		m_SelectItemSubCategory = (ItemElementBase.NewItemSubKind)m_Element.itemsubKind;

		//詳細取得
		if (m_SelectItemCategory == ItemElementBase.NewItemKind.WEAPON)
		{
			// Weapons and wearable kinds are checked against different equip lists. Every other
			// category counts as not worn.
			m_isEquip = m_ItemBagWindow.IsWeaponEquip(m_Bag.itemUniqueNo);
		}
		else if (m_SelectItemCategory == ItemElementBase.NewItemKind.ARMOR
			|| m_SelectItemCategory == ItemElementBase.NewItemKind.AVATAR
			|| m_SelectItemCategory == ItemElementBase.NewItemKind.APPEAL)
		{
			m_isEquip = m_ItemBagWindow.IsAvatarEquip(m_Bag.itemUniqueNo);
		}
		else
		{
			m_isEquip = false;
		}

		//スペシャルバフ情報のセットアップ
		InitItemSpecialBuffInfo(m_Bag.itemUniqueNo);

		// Callback for the weapon and armor description helpers; it only stores the result in
		// eq_desc.
		System.Action<ItemDescription.EQItemDesc> eqGetResPacketCallback = (ItemDescription.EQItemDesc desc) => {
			eq_desc = desc;
		};

		if (m_SelectItemCategory == ItemElementBase.NewItemKind.WEAPON) {
			// Unique data for the selected weapon, as returned by the bag window.
			CommonUtilBase.WeaponUniqueInfos weapon_unique_packet = m_ItemBagWindow.GetWeaponUniqueInfo(m_Bag.itemUniqueNo);
			ItemInfoWeaponResponsePacket weoin_packet = weapon_unique_packet.wepPacket;

			//装備中の武器
			ItemInfoWeaponResponsePacket weapon_packet = null;
			ItemElement weapon_element = null;
			// When a weapon is equipped, its packet and master record are looked up as well.
			// Otherwise both stay null and the helper receives nulls.
			var wep_info = m_ItemBagWindow.GetEquipWeaponInfo();
			if (wep_info != null) {
				CommonUtilBase.WeaponUniqueInfos unique_info = m_ItemBagWindow.GetWeaponUniqueInfo(wep_info.Value.itemUniqueNo);
				weapon_packet = unique_info.wepPacket;
				weapon_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(wep_info.Value.itemNo);
			}

			// A null arousal_count is passed as 0.
			ItemBagUIManager.SetWeaponDesc(eqGetResPacketCallback, weoin_packet, m_Element, m_Bag.uneven_reduce, weapon_element, weapon_packet, in_Bag.arousal_count ?? 0);
		}
		else if (m_SelectItemCategory == ItemElementBase.NewItemKind.ARMOR) {
			CommonUtilBase.ClothUniqueInfos cloth_unique_packet = m_ItemBagWindow.GetClothUniqueInfo(m_Bag.itemUniqueNo);
			ItemInfoClothingResponsePacket cloth_packet = cloth_unique_packet.clothPacket;

			//装備中の防具
			ItemInfoClothingResponsePacket armor_packet = null;
			ItemElement armor_element = null;
			// The slot to compare against comes from EquipPartsCheck on the item's kind and sub
			// kind, so only armor in the same part is fetched.
			var armor_info = m_ItemBagWindow.GetEquipArmorInfo(ItemBagUIManager.EquipPartsCheck((byte)m_Element.itemKind, m_Element.itemsubKind));
			if (armor_info != null) {
				CommonUtilBase.ClothUniqueInfos unique_info = m_ItemBagWindow.GetClothUniqueInfo(armor_info.Value.itemUniqueNo);
				armor_packet = unique_info.clothPacket;
				armor_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(armor_info.Value.itemNo);
			}

			ItemBagUIManager.SetArmorDesc(eqGetResPacketCallback, cloth_packet, m_Element, m_Bag.uneven_reduce, armor_element, armor_packet, in_Bag.arousal_count ?? 0);
		}

		// Buttons are set now, before the asynchronous description finishes.
		ButtonModeSet();

		// Builds the description asynchronously. The callback fills every label and then clears
		// m_isUseClick, and clicks are accepted only from that point.
		StartCoroutine(ItemDescription.SetDescription(m_Bag, 0, (ItemDescription.ItemDescInfo info) => {

			m_ItemDescInfo = info;

			//解説
			m_AttDeltaTime = 0;
			stringBuilder.Remove(0, stringBuilder.Length);
			// The remaining buff time line, if there is one, is placed before the description
			// text.
			m_ItemDescPanel.DescText = stringBuilder.Append(GetElapsedTimeString()).Append(info.desc).ToString();

			//名前表示
			stringBuilder.Remove(0, stringBuilder.Length);
			m_DispItemBar.NameLabel.text = info.name;

			//効果表示
			if (m_Element.itemKind == (int)ItemElementBase.NewItemKind.ARMOR && m_Element.itemsubKind == 4)
			{
				// Armor of sub kind 4 shows no parameter text.
				m_DispItemBar.ParamLabel.text = string.Empty;
			}
			else
			{
				m_DispItemBar.ParamLabel.text = info.param;
			}

			//アイコンセット
			m_DispItemBar.SetItemIcon(m_Element);
			m_DispItemBar.ElementIconPath = info.attIconName;
			//タイトル表示
			m_DispItemBar.CommonParts.SetDescription(info);

			// Clicks are accepted from here on.
			m_isUseClick = false;
		}));
	}

	//残りスペシャルバフ時間
	private float elapsedTime = 0;
	private StringBuilder stringBuilderCache;
	/// <summary>
	/// One builder is shared by SetInfo's callback, GetElapsedTimeString and UpdateElapsedTime, and
	/// is created on first use.
	/// </summary>
	private StringBuilder stringBuilder
	{
		get {
			return stringBuilderCache = stringBuilderCache ?? new StringBuilder();
		}
	}

	//残りスペシャルバフ時間の初期化
	void InitItemSpecialBuffInfo(long itemUid)
	{
		if (ItemBagUIManager.m_inst.EnableItemSpecialBuffRes != null) {
			// Remaining seconds are the stored remaining time minus the seconds since
			// ItemBagUIManager recorded its buff data. For example, 600 remaining, recorded 120
			// seconds ago, gives 480. Without buff data the timer is 0 and no time line is shown.
			elapsedTime = ItemBagUIManager.m_inst.GetItemSpecialBuffRemainingTime(itemUid) - (float)(System.DateTime.Now - ItemBagUIManager.m_inst.ItemSpecialBuffInitTime).TotalSeconds;
		} else {
			elapsedTime = 0;
		}
	}

	//残り時間文字列を生成する
	private string GetElapsedTimeString()
	{
		// Zero or negative time yields an empty string, so callers can always prepend the result.
		if (elapsedTime > 0)
		{
			string result = string.Empty;
			// Writes only the hours, minutes and seconds components, each followed by its unit
			// text from the table. For example, 3725 seconds gives 1, 2 and 5.
			System.TimeSpan ts = System.TimeSpan.FromSeconds((double)elapsedTime);
			stringBuilder.Remove(0, stringBuilder.Length);
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)2859));
			stringBuilder.Append(ts.Hours);
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)1110));
			stringBuilder.Append(ts.Minutes);
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)1108));
			stringBuilder.Append(ts.Seconds);
			stringBuilder.Append(StringTable.GetStringTable((StringTable.TableData)1111));
			result = stringBuilder.ToString();
			// The shared builder is emptied again before returning, because callers append this
			// result to the same builder right after the call.
			stringBuilder.Remove(0, stringBuilder.Length);
			return result;
		}
		return string.Empty;
	}

	//残り時間を更新する
	private void UpdateElapsedTime()
	{
		// Once the timer reaches zero this block stops running, so the description is rewritten at
		// most once after expiry.
		if (elapsedTime > 0)
		{
			// Counts down by frame time and rebuilds the text every frame while time remains.
			elapsedTime -= Time.deltaTime;
			stringBuilder.Remove(0, stringBuilder.Length);
			if (elapsedTime > 0)
			{
				m_ItemDescPanel.SetDescText(stringBuilder.Append(GetElapsedTimeString()).Append(m_ItemDescInfo.desc).ToString());
			}
			else if (!m_isUseClick)
			{
				// On the frame the timer crosses zero, the plain description is restored, but only
				// if m_isUseClick is false at that moment.
				m_ItemDescPanel.DescText = m_ItemDescInfo.desc;
			}
		}
	}

	/// <summary>ボタン有効/無効セット</summary>
	private void ButtonModeSet()
	{
		// Sets the use, shortcut and destroy buttons from category, equip state, lock flag and
		// field rules. Categories without a case leave the use and shortcut buttons as an earlier
		// call left them.
		ItemElementBase.NewItemKind swICheck = m_SelectItemCategory;

		// 使用できるかどうか
		bool isUsable = false;

		switch (swICheck)
		{
			//***道具***//
			case ItemElementBase.NewItemKind.PROP:
				m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)216);
				isUsable = true;

				//ユーザーレイド開始アイテムは開始できるフィールドでのみ使用可能
				if (m_Element.isUserRaidStart)
				{
					// User raid start items begin as unusable. They become usable only when no
					// EvolutionDungeonController instance exists and the current field's record
					// has a non-zero userraid_start.
					isUsable = false;
					if (EvolutionDungeonController.m_inst == null)
					{
						FieldElement field = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
						isUsable = field != null && field.userraid_start != 0;
					}
				}

				// 使用禁止地区なら回復アイテムは使えない
				if (!isUsable || m_Element.itemsubKind == 24 || m_Bag.locked
					|| (m_Element.itemsubKind == 13 && isRecoveryInvalidField))
				{
					// Use is disabled for an unusable item, for sub kind 24, for a locked item, or
					// for sub kind 13 on a recovery-blocked field.
					m_UseButtonLabel.color = OFF_BUTTON_COLOR;
					m_UseButtonBack.color = OFF_BUTTON_COLOR;
					m_UseButtonObj.GetComponent<Collider>().enabled = false;
				}
				else
				{
					m_UseButtonLabel.color = Color.white;
					m_UseButtonBack.color = Color.white;
					m_UseButtonObj.GetComponent<Collider>().enabled = true;
				}

				//ショートカット登録できるか
				if (m_Element.isShortCut > 0 && !m_Bag.locked)
				{
					// Shortcut registration needs a positive isShortCut and an unlocked item. The
					// label text is the same in both branches; only color and collider differ.
					m_ShortcutButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_SHORT_CUT);
					m_ShortcutButtonLabel.color = Color.white;
					m_ShortCutButtonBack.color = Color.white;
					m_ShortCutButtonObj.GetComponent<Collider>().enabled = true;
				}
				else
				{
					m_ShortcutButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_SHORT_CUT);
					m_ShortcutButtonLabel.color = OFF_BUTTON_COLOR;
					m_ShortCutButtonBack.color = OFF_BUTTON_COLOR;
					m_ShortCutButtonObj.GetComponent<Collider>().enabled = false;
				}
				break;

			//***武器***//
			case ItemElementBase.NewItemKind.WEAPON:
			//***防具***//
			case ItemElementBase.NewItemKind.ARMOR:
			// Equipment never gets a shortcut. The use button becomes equip or remove depending on
			// m_isEquip.
			case ItemElementBase.NewItemKind.AVATAR:
			case ItemElementBase.NewItemKind.APPEAL:
				m_ShortcutButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_SHORT_CUT);
				m_ShortcutButtonLabel.color = OFF_BUTTON_COLOR;
				m_ShortCutButtonBack.color = OFF_BUTTON_COLOR;
				m_ShortCutButtonObj.GetComponent<Collider>().enabled = false;

				if (m_isEquip)//装着中
				{
					m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)218);
					// An equipped weapon cannot be taken off, so its button is disabled. Worn
					// armor, avatar and appeal items keep it enabled.
					if (swICheck == ItemElementBase.NewItemKind.WEAPON)
					{ // 武器は外せない
						m_UseButtonLabel.color = OFF_BUTTON_COLOR;
						m_UseButtonBack.color = OFF_BUTTON_COLOR;
						m_UseButtonObj.GetComponent<Collider>().enabled = false;
					}
					else
					{
						m_UseButtonLabel.color = Color.white;
						m_UseButtonBack.color = Color.white;
						m_UseButtonObj.GetComponent<Collider>().enabled = true;
					}
				}
				else//未装着
				{
					m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)217);
					m_UseButtonLabel.color = Color.white;
					m_UseButtonBack.color = Color.white;
					m_UseButtonObj.GetComponent<Collider>().enabled = true;
				}
				break;

			//***レアアイテム***//
			case ItemElementBase.NewItemKind.RARE:
			//***冒険型魔晶石***//
			case ItemElementBase.NewItemKind.ADVENTURE:
				// Rare and adventure items have both the use and the shortcut buttons disabled.
				m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)216);
				m_UseButtonLabel.color = OFF_BUTTON_COLOR;
				m_UseButtonBack.color = OFF_BUTTON_COLOR;
				m_UseButtonObj.GetComponent<Collider>().enabled = false;

				m_ShortcutButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.BUTTON_SHORT_CUT);
				m_ShortcutButtonLabel.color = OFF_BUTTON_COLOR;
				m_ShortCutButtonBack.color = OFF_BUTTON_COLOR;
				m_ShortCutButtonObj.GetComponent<Collider>().enabled = false;
				break;
		}

		//装着中・ロック中ならアイテム廃棄は禁止
		if (m_isEquip || m_Bag.locked)
		{
			// Destroy is blocked for any worn or locked item, whatever its category.
			m_DestroyButtonLable.color = OFF_BUTTON_COLOR;
			m_DestroyButtonBack.color = OFF_BUTTON_COLOR;
			m_DestroyButtonObj.GetComponent<Collider>().enabled = false;
		}
		else
		{
			m_DestroyButtonLable.color = Color.white;
			m_DestroyButtonBack.color = Color.white;
			m_DestroyButtonObj.GetComponent<Collider>().enabled = true;
		}
	}

	/// <summary>アイテムロック処理</summary>
	IEnumerator ItemLockTask()
	{
		// Stays FAILED if the callback never sets it, which selects the failure message below.
		ServerApiResult result = ServerApiResult.FAILED;

		CommonUtilBase.CreateConnectDialog();

		// Requests the opposite of the current lock state.
		yield return CommonApi.ItemLockStart(
			(ServerApiResult res) =>
			{
				result = res;
			},
			m_Bag.itemUniqueNo,
			!m_Bag.locked);

		CommonUtilBase.DeleteConnectDialog();

		string title = StringTable.GetStringTable((StringTable.TableData)240);
		string message = string.Empty;
		// The branch reads m_Bag.locked here to choose between the unlock and lock message texts.
		if (m_Bag.locked)
		{
			//ロック解除
			if (result == ServerApiResult.SUCCESSED)
				message = string.Format(StringTable.GetStringTable((StringTable.TableData)245), m_Element.jpName);
			else
				message = StringTable.GetStringTable((StringTable.TableData)247);
		}
		else
		{
			//ロック
			if (result == ServerApiResult.SUCCESSED)
			{
				// After a successful lock, every shortcut slot holding this unique item is reset,
				// then the shortcut buttons are redrawn.
				message = string.Format(StringTable.GetStringTable((StringTable.TableData)243), m_Element.jpName);

				//ロックしたアイテムはショートカットから外す
				int[] indexs = ShortCutManager.m_inst.myCharaShortcut.GetItemIndexs(m_Bag.itemUniqueNo);
				for (int i = 0; i < indexs.Length; i++)
				{
					ShortCutManager.m_inst.ShortcutReset(indexs[i]);
				}
				ShortCutManager.m_inst.ShortCutButtonUpdate();
			}
			else
			{
				message = StringTable.GetStringTable((StringTable.TableData)247);
			}
		}

		// Both windows are hidden while the result dialog shows. Its callback reactivates them,
		// reapplies the mode and reloads the bag so the new lock state appears.
		CommonUtilBase.SetActiveRecursively(gameObject, false);
		m_ItemBagWindow.gameObject.SetActive(false);

		OkWindowExec.Create(
			(bool res) =>
			{
				CommonUtilBase.SetActiveRecursively(gameObject, true);
				m_ItemBagWindow.gameObject.SetActive(true);
				ChangeWindowMode(m_WindowMode);
				StartCoroutine(m_ItemBagWindow.Init());
			},
			title,
			message);
	}

	/// <summary>アイテム使用処理</summary>
	/// <param name="use_bag">Use bag.</param>
	public IEnumerator ItemUseTask(InventoryListResponsePacket.Bag use_bag
		, int num = 1
		)
	{
		// Sends the server use request num times and shows one result dialog. It is passed to
		// ItemMultiUseWindow as the use routine and is started directly for single items.
		ItemElement usedItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(use_bag.itemNo);

		// An unknown item number ends the routine before the connect dialog opens, so nothing
		// needs closing.
		if (null == usedItemElement)
		{
			yield break;
		}

		//複写の紙
		int copyPaperItemNo = 0;
		// Copy paper item number from constants, or 0 when the entry is missing.
		ConstElement copyPaperConst = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.COLLECT_BOOK_COPY_PAPER_ITEM_ID);
		if (copyPaperConst != null) copyPaperItemNo = int.Parse(copyPaperConst.value[0]);

		InventoryUseResponsePacket inventoryUseResPacket = null;
		int collectBookPaperItemNo = 0;

		CommonUtilBase.CreateConnectDialog();

		if (copyPaperItemNo == use_bag.itemNo)
		{
			// Preset value, replaced by the id the server returns for the paper registered on this
			// unique item.
			collectBookPaperItemNo = 1010001;
			yield return CommonApi.CollectBookGetPaperRegisteredId((ServerApiResult sRes, int id) => {
				collectBookPaperItemNo = id;
			}, use_bag.itemUniqueNo);
		}

		// For user raid start items, reception info is saved before the use request.
		if (usedItemElement.isUserRaidStart)
		{
			UserRaidUtil.SaveReceptionBackInfo();
		}

		string message = string.Empty;
		// Requests are sent one after another and the loop does not stop on a failed result.
		// message and inventoryUseResPacket end up holding only the last response; with results
		// SUCCESS, SUCCESS, BAG_FULL, the dialog shows the bag-full text.
		for (int count = 0; count < num; count++)
		{
			yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>((InventoryUseResponsePacket dst) => inventoryUseResPacket = dst, new InventoryUseRequestPacket(use_bag.itemUniqueNo));

			//アイテム使用結果に基づいてメッセージ変更
			switch (inventoryUseResPacket.inResult)
			{
				//使用成功
				case InventoryUseResponsePacket.Result.SUCCESS:
					message = string.Format(StringTable.GetStringTable((StringTable.TableData)720), usedItemElement.jpName);
					break;
				case InventoryUseResponsePacket.Result.UNUSABLE:
					message = StringTable.GetStringTable((StringTable.TableData)307);
					break;
				//既に発動もしくは一定時間効果持続中
				case InventoryUseResponsePacket.Result.ALREADY_HAPPEN_EFFECT:
					message = StringTable.GetStringTable((StringTable.TableData)264);
					break;
				case InventoryUseResponsePacket.Result.BAG_FULL:
					message = StringTable.GetStringTable((StringTable.TableData)327);
					break;
				case InventoryUseResponsePacket.Result.LEVEL_SHORTAGE:
					message = StringTable.GetStringTable((StringTable.TableData)329);
					break;
				case InventoryUseResponsePacket.Result.USE_LIMIT_OVER:
					{
						// The limit shown in the message comes from constants and falls back to 10
						// when absent.
						int? useLimit = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.BUFFEX_ITEM_USE_LIMIT);
						if (!useLimit.HasValue) useLimit = 10;
						message = string.Format(StringTable.GetStringTable((StringTable.TableData)328), useLimit);
					}
					break;
				case InventoryUseResponsePacket.Result.FIELD_RESTRICTED:
					message = StringTable.GetStringTable((StringTable.TableData)4297);
					break;
				case InventoryUseResponsePacket.Result.GUILD_RESTRICTED:
					message = StringTable.GetStringTable((StringTable.TableData)4298);
					break;
				case InventoryUseResponsePacket.Result.PARTY_RESTRICTED:
					message = StringTable.GetStringTable((StringTable.TableData)4299);
					break;
				case InventoryUseResponsePacket.Result.EVENT_RESTRICTED:
					message = StringTable.GetStringTable((StringTable.TableData)4300);
					break;
				case InventoryUseResponsePacket.Result.POSSESSION_MAX:
					message = StringTable.GetStringTable((StringTable.TableData)322);
					break;
				case InventoryUseResponsePacket.Result.ALREADY_REGISTERED:
				case InventoryUseResponsePacket.Result.ALREADY_LEARNED:
				case InventoryUseResponsePacket.Result.ALREADY_OPENED:
					message = StringTable.GetStringTable((StringTable.TableData)323);
					break;
				case InventoryUseResponsePacket.Result.ITEM_EXPIRED:
					message = StringTable.GetStringTable((StringTable.TableData)5414);
					break;
				case InventoryUseResponsePacket.Result.NOT_IN_PERIOD:
					message = StringTable.GetStringTable((StringTable.TableData)4948);
					break;
				case InventoryUseResponsePacket.Result.ITEM_RECEIVE_FAILED:
					// Puts the received item names into the message, which is shown in the
					// scrolling dialog below.
					message = string.Format(StringTable.GetStringTable((StringTable.TableData)325), Avabel.DataUtil.ItemElementToNameString(inventoryUseResPacket.itemNoS));
					break;
				case InventoryUseResponsePacket.Result.CONDITION_NOT_MET:
				case InventoryUseResponsePacket.Result.CONDITION_NOT_MET_2:
					message = StringTable.GetStringTable((StringTable.TableData)5610);
					break;
				//不明なエラー
				default:
					message = StringTable.GetStringTable((StringTable.TableData)306);
					break;
			}
		}

		CommonUtilBase.DeleteConnectDialog();

		// Quest progress and target info are refreshed after any result, before the dialog
		// appears.
		SceneManager.questProgressManager.ReservationQuestProgressCheck(0f, QuestProgressManager.RESERVE_TYPE.DEFAULT);
		yield return CommonUtilBase.StartCoroutine(QuestInfoPanelManager.Instance.UpdateTargetInfo(null, false));

		// Shared close handler: it reactivates both windows, reapplies the mode and reloads the
		// bag.
		System.Action<bool> okWindowCallback = (bool res) => {
			CommonUtilBase.SetActiveRecursively(gameObject, true);
			m_ItemBagWindow.gameObject.SetActive(true);
			ChangeWindowMode(m_WindowMode);
			StartCoroutine(m_ItemBagWindow.Init());
		};

		// Any final result other than success shows its message and ends the routine here.
		if (inventoryUseResPacket.inResult != InventoryUseResponsePacket.Result.SUCCESS)
		{
			if (inventoryUseResPacket.inResult == InventoryUseResponsePacket.Result.ITEM_RECEIVE_FAILED)
				OkWindowExec.CreateLabelScrollMenu(okWindowCallback, StringTable.GetStringTable((StringTable.TableData)295), message);
			else
				OkWindowExec.Create(okWindowCallback, StringTable.GetStringTable((StringTable.TableData)295), message);
			yield break;
		}

		//複写の紙
		if (usedItemElement.itemNo == copyPaperItemNo)
		{
			// Copy paper shows the collect book result instead of the OK dialog, then restores the
			// windows directly.
			yield return CollectBookMenuManager.UsePaperResultTask(collectBookPaperItemNo, gameObject);

			CommonUtilBase.SetActiveRecursively(gameObject, true);
			m_ItemBagWindow.gameObject.SetActive(true);
			ChangeWindowMode(m_WindowMode);
			StartCoroutine(m_ItemBagWindow.Init());
			yield break;
		}

		//スキルのショートカットを外す
		if (usedItemElement.itemsubKind == 34)
		{
			// Sub kind 34 items clear every shortcut slot that holds skill data and leave item
			// shortcuts in place.
			object[] shortcutData = ShortCutManager.m_inst.myCharaShortcut.shortcutData;
			for (int i = 0; i < shortcutData.Length; i++)
			{
				if (shortcutData[i] is SkillShortcutData)
				{
					ShortCutManager.m_inst.ShortcutReset(i);
				}
			}
			ShortCutManager.m_inst.ShortCutButtonUpdate();
		}

		//キャッシュ情報を削除
		if (usedItemElement.script.Contains("[IREPRODUCTION]"))
		{
			// Items whose script contains the [IREPRODUCTION] tag clear all cached bag data before
			// the dialog.
			ItemBagUIManager.m_inst.AllDelete();
		}

		OkWindowExec.Create(okWindowCallback, StringTable.GetStringTable((StringTable.TableData)295), message);
	}

	/// <summary>装備品使用処理</summary>
	/// <returns>The equip task.</returns>
	IEnumerator ItemEquipTask()
	{
		// Preset with inResult 0, so the cast below has a value even if the callback never runs.
		EquipPutOnResponsePacket equipPutOnResPacket = new EquipPutOnResponsePacket();
		equipPutOnResPacket.inResult = 0;

		CommonUtilBase.CreateConnectDialog();//通信中

		// Sends the equip request with the bag entry and the bag window's item infos.
		yield return CommonUtil.ItemEquip(delegate (EquipPutOnResponsePacket response) {
			equipPutOnResPacket = response;
		}, m_Bag, m_ItemBagWindow.GetItemBagInfos());

		EquipPutOnResponsePacket.Result ret = (EquipPutOnResponsePacket.Result)equipPutOnResPacket.inResult;

		if (ret == EquipPutOnResponsePacket.Result.SUCCESS)
		{
			// On success the avatar is rebuilt while the connect dialog is still open, and the
			// skill shortcuts are checked afterwards.
			yield return AvatarUpdate();

			CommonUtilBase.DeleteConnectDialog();//通信終了

			//ついで、ショートカット確認
			yield return ShortCutManager.m_inst.ShortcutSkillLearningCheck();
		}
		else
		{
			// On failure, EquipCheck fetches character stats and shows why the item cannot be
			// worn.
			CommonUtilBase.DeleteConnectDialog();//通信終了

			//装備できない理由を表示
			yield return EquipCheck(m_Element);
		}

		// Both paths end by restoring the windows and reloading the bag.
		CommonUtilBase.SetActiveRecursively(gameObject, true);
		m_ItemBagWindow.gameObject.SetActive(true);

		ChangeWindowMode(m_WindowMode);
		StartCoroutine(m_ItemBagWindow.Init());
	}

	/// <summary>アバター更新処理</summary>
	IEnumerator AvatarUpdate()
	{
		// Gets the current equip list from the server and applies it to the player avatar.
		// PlayerController.inst is cast to FieldPlayerController, so this expects a field player.
		EquipListResponsePacket EquipRes = null;

		yield return CommonUtil.GetEquipList(delegate (EquipListResponsePacket list) {
			EquipRes = list;
		});

		yield return AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, EquipRes, m_ItemBagWindow.GetItemBagInfos());
	}

	/// <summary>
	/// 装備チェック
	/// </summary>
	/// <returns></returns>
	IEnumerator EquipCheck(ItemElement ie)
	{
		// One flag per reason: 0 job, 1 level, 2 gender, 3 equip part or blocked sub kind. The
		// message grows with each failing check.
		byte[] errorFlags = new byte[4];
		string title = StringTable.GetStringTable((StringTable.TableData)312);
		string message = string.Empty;

		ChrStatResponsePacket st = null;

		// Fetches the current job and base level from the server before any check.
		yield return NetManager.inst.ExchangePacket<ChrStatResponsePacket>((ChrStatResponsePacket obj) => st = obj, new ChrStatRequestPacket());

		//装備クラス
		if (!ie.CheckEquipJobAllTree(st.inJobNo))
		{
			// Uses CheckEquipJobAllTree against the character's job number.
			errorFlags[0] = 1;
			message += StringTable.GetStringTable((StringTable.TableData)313);
		}

		//装備レベル
		if (ie.equipLv > st.inBaseLv)
		{
			// Fails when the item's equip level exceeds the base level, for example 50 against 49.
			errorFlags[1] = 1;
			message += StringTable.GetStringTable((StringTable.TableData)314);
		}

		//性別絞り
		if (ie.gender != 0 && ie.gender - 1 != PlayerController.inst.GetAvatar.sex_no)
		{
			// Gender 0 allows any character. Otherwise gender minus 1 must equal sex_no, so gender
			// 2 needs sex_no 1.
			errorFlags[2] = 1;
			message += StringTable.GetStringTable((StringTable.TableData)315);
		}

		//装備部位
		if (ie.itemKind == (int)ItemElementBase.NewItemKind.WEAPON)
		{
			var wep_info = m_ItemBagWindow.GetEquipWeaponInfo();
			if (wep_info != null)
			{
				ItemElement weapon_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(wep_info.Value.itemNo);
				// A weapon is rejected when the equipped weapon has a different sub kind.
				if (weapon_element != null && weapon_element.itemKind == (int)ItemElementBase.NewItemKind.WEAPON && weapon_element.itemsubKind != ie.itemsubKind)
				{
					errorFlags[3] = 1;
					message += StringTable.GetStringTable((StringTable.TableData)319);
				}
			}
		}
		else if (ie.itemKind == (int)ItemElementBase.NewItemKind.AVATAR || ie.itemKind == (int)ItemElementBase.NewItemKind.APPEAL)
		{
			var armor_info = m_ItemBagWindow.GetEquipArmorInfo(EquipSite.ARMER_UPPER);
			if (armor_info != null)
			{
				ItemElement armor_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(armor_info.Value.itemNo);
				// An avatar or appeal item is rejected when the upper armor slot holds armor of
				// the same sub kind.
				if (armor_element != null && armor_element.itemKind == (int)ItemElementBase.NewItemKind.ARMOR && armor_element.itemsubKind == ie.itemsubKind)
				{
					errorFlags[3] = 1;
					message += StringTable.GetStringTable((StringTable.TableData)320);
				}
			}
		}

		// Sub kind 52 is flagged in every case.
		if (ie.itemsubKind == 52)
		{
			errorFlags[3] = 1;
			message += StringTable.GetStringTable((StringTable.TableData)321);
		}

		// If any flag is set, the collected reasons are shown. If none is set, the text of table
		// entry 316 is shown instead.
		if (errorFlags[0] != 0 || errorFlags[1] != 0 || errorFlags[2] != 0 || errorFlags[3] != 0)
		{
			yield return GuildManager.CreateOkWindow2Task(StringTable.GetStringTable((StringTable.TableData)299), title, message);
		}
		else
		{
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable((StringTable.TableData)299), StringTable.GetStringTable((StringTable.TableData)316));
		}
	}

	/// <summary>
	/// 装備解除処理
	/// </summary>
	/// <returns>The remove task.</returns>
	IEnumerator ItemRemoveTask()
	{
		EquipTakeOffResponsePacket.Result ret;

		EquipTakeOffResponsePacket equipTakeOffResPacket = null;

		CommonUtilBase.CreateConnectDialog();//通信中

		// Sends the take-off request for this unique item.
		yield return NetManager.inst.ExchangePacket<EquipTakeOffResponsePacket>((EquipTakeOffResponsePacket dst) => equipTakeOffResPacket = dst, new EquipTakeOffRequestPacket(m_Bag.itemUniqueNo));

		ret = (EquipTakeOffResponsePacket.Result)equipTakeOffResPacket.inResult;

		// Follows the same order as ItemEquipTask: the avatar is rebuilt under the connect dialog,
		// then shortcuts are checked. A failure shows a fixed message.
		if (ret == EquipTakeOffResponsePacket.Result.SUCCESS)
		{
			yield return AvatarUpdate();

			CommonUtilBase.DeleteConnectDialog();//通信終了

			//ついで、ショートカット確認
			yield return ShortCutManager.m_inst.ShortcutSkillLearningCheck();
		}
		else
		{
			CommonUtilBase.DeleteConnectDialog();//通信終了

			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable((StringTable.TableData)296), StringTable.GetStringTable((StringTable.TableData)308));
		}

		CommonUtilBase.SetActiveRecursively(gameObject, true);
		m_ItemBagWindow.gameObject.SetActive(true);

		ChangeWindowMode(m_WindowMode);
		StartCoroutine(m_ItemBagWindow.Init());
	}

	/// <summary>
	/// 属性強化ウィンドウを表示する
	/// </summary>
	private void ElementUpgradeWindowCreateExec()
	{
		// The filter argument passed to GetElementWeapons is the negation of
		// isElementStrengthening2.
		bool isAdventure = m_Element.isElementStrengthening2;

		InventoryListResponsePacket.Bag[] bags = new InventoryListResponsePacket.Bag[0];
		CommonUtilBase.WeaponUniqueInfos[] weapons = new CommonUtilBase.WeaponUniqueInfos[0];
		CommonUtilBase.ClothUniqueInfos[] cloths = new CommonUtilBase.ClothUniqueInfos[0];
		// The callback overwrites the three arrays. The length check below reads bags right after
		// the call, so it sees only results delivered before GetElementWeapons returns.
		System.Action<InventoryListResponsePacket.Bag[], CommonUtilBase.WeaponUniqueInfos[], CommonUtilBase.ClothUniqueInfos[]> getCallback =
			delegate (InventoryListResponsePacket.Bag[] b, CommonUtilBase.WeaponUniqueInfos[] w, CommonUtilBase.ClothUniqueInfos[] c) {
				bags = b;
				weapons = w;
				cloths = c;
		};

		ElementType element_type = ItemData.GetElementType(m_Element);
		// Keeps the last decimal digit of the element type as the filter; an int value of 13
		// becomes 3.
		ElementType etFilter = (ElementType)((int)element_type % 10);
		m_ItemBagWindow.GetElementWeapons(etFilter, !isAdventure, true, getCallback);

		// When no equipment matches, a notice is shown and the flow returns to this window without
		// reloading the bag.
		if (bags.Length <= 0)
		{
			//強化できる装備がない
			m_ItemBagWindow.gameObject.SetActive(false);
			gameObject.SetActive(false);
			OkWindowExec.Create(
				delegate (bool res) {
					gameObject.SetActive(true);
					m_ItemBagWindow.gameObject.SetActive(true);
					ChangeWindowMode(m_WindowMode);
				},
				StringTable.GetStringTable((StringTable.TableData)3417),
				StringTable.GetStringTable((StringTable.TableData)3418));
			return;
		}

		m_ItemBagWindow.gameObject.SetActive(false);
		gameObject.SetActive(false);

		ElementUpgradeWindow.Create(
			delegate (GameConstants.WindowResult res) {
				gameObject.SetActive(true);
				m_ItemBagWindow.gameObject.SetActive(true);
				ChangeWindowMode(m_WindowMode);
				// The bag is reloaded only when the upgrade window reports
				// WINDOW_OPEN_SEQUENCE_OVER.
				if (res == GameConstants.WindowResult.WINDOW_OPEN_SEQUENCE_OVER)
					StartCoroutine(m_ItemBagWindow.Init());
			}
			, m_Bag, bags, weapons, cloths, m_ItemBagWindow.EQListPacket);
	}

	/// <summary>押されたらアイテム詳細閉じる仕様を回避したいので自分を閉じるの禁止にする</summary>
	/// <param name="component"></param>
	public override void OnChildClick(GameObject component)
	{
		// Ignores clicks while this window or the bag window is busy, and clicks on buttons whose
		// collider is disabled.
		if (m_isUseClick) return;
		if (m_ItemBagWindow.IsUseClick) return;
		//コリジョンのないボタンは無視
		if (!component.GetComponent<Collider>().enabled) return;

		// Set before OnClickTask starts; the task's callback writes the value back. Every branch
		// reports false, some only when a dialog closes, and clicks stay blocked until then.
		m_isUseClick = true;

		StartCoroutine(OnClickTask((bool result) => {
			m_isUseClick = result;
		}, component));
	}

	void OnDisable()
	{
		StopCoroutine("OnClickCoroutine");
	}

	/// <summary>ボタン通知</summary>
	/// <returns></returns>
	IEnumerator OnClickTask(System.Action<bool> result, GameObject component)
	{
		//使用、装着
		if (component == m_UseButtonObj)
		{
			//スロットに使用するアイテム
			if (m_Element.isSlotAttachItem || CheckSlotItem(m_Element))
			{
				// Slot items take their mode from the attach flag or the sub kind. The bag window
				// decides whether it can switch into that mode for this item number.
				ItemDetailWindowMode slotWindowMode = ItemSubKindToItemDetailWindowMode(m_Element);
				ItemInfo slotItemInfo = new ItemInfo(m_Bag.itemUniqueNo, m_Bag.itemNo, m_Bag.itemCount, m_Bag.locked);
				slotItemInfo.SetInfo(m_Element);
				slotItemInfo.tradeState = m_Bag.tradeState;

				// On success both windows enter the slot layout, the item is kept for the slot
				// dialogs, and the front bar is selected.
				if (m_ItemBagWindow.ChangeWindowMode(slotWindowMode, m_Element.itemNo))
				{
					m_SlotItemInfo = slotItemInfo;
					ChangeWindowMode(slotWindowMode);
					result.Invoke(false);
					m_ItemBagWindow.SelectFrontBar();
				}
				else
				{
					// If the bag window refuses, a mode-specific error dialog is shown and the
					// routine waits for it to go away before ending.
					gameObject.SetActive(false);

					string dialogTitle = string.Empty;
					string dialogMessage = string.Empty;
					// The text callback is invoked synchronously, so both strings are set before
					// the dialog is created.
					GetSlotItemUseErrorDialogText(slotWindowMode, (string title, string text) => {
						dialogTitle = title;
						dialogMessage = text;
					});

					OkWindowExec dialog = OkWindowExec.Create(
						(bool res) => {
							gameObject.SetActive(true);
							m_ItemBagWindow.gameObject.SetActive(true);
							ChangeWindowMode(ItemDetailWindowMode.Normal);
							result.Invoke(false);
						}, dialogTitle, dialogMessage);

					// Polls each frame until the dialog reference compares equal to null.
					yield return new WaitWhile(() => dialog != null);
				}
				yield break;
			}

			//属性強化アイテム
			if (m_Element.isElementStrengtheningCategory)
			{
				ElementUpgradeWindowCreateExec();
				result.Invoke(false);
				yield break;
			}

			//装備品
			if (m_SelectItemCategory == ItemElementBase.NewItemKind.WEAPON
				|| m_SelectItemCategory == ItemElementBase.NewItemKind.ARMOR
				|| m_Element.isAvatar)
			{
				// For the third case, equipment is detected by m_Element.isAvatar rather than by
				// category. Children stay hidden while the yes/no dialog is up.
				m_ItemBagWindow.gameObject.SetActive(false);
				CommonUtilBase.SetChildActiveRecursively(gameObject, false);

				// Worn items ask to remove and run ItemRemoveTask; other items ask to equip and
				// run ItemEquipTask. Answering no restores the windows.
				if (m_isEquip)
				{//装備解除
					YesNoExec.Create(
						(bool res) => {
							if (!res)
							{
								CommonUtilBase.SetActiveRecursively(gameObject, true);
								m_ItemBagWindow.gameObject.SetActive(true);
								ChangeWindowMode(m_WindowMode);
								return;
							}

							StartCoroutine(ItemRemoveTask());
						},
						StringTable.GetStringTable((StringTable.TableData)297),
						string.Format(StringTable.GetStringTable((StringTable.TableData)302), m_Element.jpName) + StringTable.GetStringTable((StringTable.TableData)305));
				}
				else
				{//装備
					YesNoExec.Create(
						(bool res) => {
							if (!res)
							{
								CommonUtilBase.SetActiveRecursively(gameObject, true);
								m_ItemBagWindow.gameObject.SetActive(true);
								ChangeWindowMode(m_WindowMode);
								return;
							}

							StartCoroutine(ItemEquipTask());
						},
						StringTable.GetStringTable((StringTable.TableData)296),
						string.Format(StringTable.GetStringTable((StringTable.TableData)303), m_Element.jpName) + StringTable.GetStringTable((StringTable.TableData)305));
				}

				// The flag is released at once; the confirmation dialog continues on its own.
				result.Invoke(false);
				yield break;
			}

			//転生ボーナススキル変更
			if (m_Element.isChangeReincarnationBonusSkill)
			{
				// The next three flows share one pattern: hide both windows and open a dedicated
				// controller. On close, the bag is reloaded if something changed; otherwise the
				// window returns to normal mode.
				m_ItemBagWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				ReincarnationBonusSkillChange.UIClient client = new ReincarnationBonusSkillChange.UIClient();
				client.Start(
					(bool res) => {
						m_ItemBagWindow.gameObject.SetActive(true);
						gameObject.SetActive(true);
						if (res)
							StartCoroutine(m_ItemBagWindow.Init());
						else
							ChangeWindowMode(ItemDetailWindowMode.Normal);
					},
					m_Element.jpName,
					m_Bag.itemUniqueNo);

				result.Invoke(false);
				yield break;
			}

			//ネーム変更アイテム
			if (m_Element.isNameChangeItem)
			{
				m_ItemBagWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				CharacterNameChange.CharacterNameChangeTask(
					(bool isChange, string newName) => {
						m_ItemBagWindow.gameObject.SetActive(true);
						gameObject.SetActive(true);

						if (isChange)
							StartCoroutine(m_ItemBagWindow.Init());
						else
							ChangeWindowMode(ItemDetailWindowMode.Normal);
					},
					m_Bag
				);

				result.Invoke(false);
				yield break;
			}

			//復帰チケット
			if (m_Element.isRestorationCharaItem)
			{
				m_ItemBagWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				RestorationDeletedCharacter.Ctrl.RestorationDeletedCharacterController.Create(
					(bool isUsed) => {
						m_ItemBagWindow.gameObject.SetActive(true);
						gameObject.SetActive(true);

						if (isUsed)
							StartCoroutine(m_ItemBagWindow.Init());
						else
							ChangeWindowMode(ItemDetailWindowMode.Normal);
					},
					m_Bag.itemUniqueNo
				);

				result.Invoke(false);
				yield break;
			}

			//性別変更チケット
			if (m_Element.isGenderChangeItem)
			{
				m_ItemBagWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				ChangeGender.ChangeGenderController.Create(
					(bool isUsed) => {
						// A completed gender change clears cached bag data and starts a relogin;
						// in that case the bag window is not reactivated.
						if (isUsed)
						{
							//キャッシュ情報を削除
							ItemBagUIManager.m_inst.AllDelete();
							//性別変更をしたので一旦コモンに戻る
							NetManager.inst.ReloginStart(false, true);
							ChangeWindowMode(ItemDetailWindowMode.Normal);
							gameObject.SetActive(true);
						}
						else
						{
							m_ItemBagWindow.gameObject.SetActive(true);
							gameObject.SetActive(true);
						}
					},
					m_Element,
					m_Bag.itemUniqueNo
				);

				result.Invoke(false);
				yield break;
			}

			//白紙の紙
			if (m_Element.itemNo == m_WhitePaperItemNo)
			{
				// White paper hides only the bag window and passes this object to
				// CollectBookMenuManager. The routine then waits each frame until that manager
				// object is gone.
				m_ItemBagWindow.gameObject.SetActive(false);
				CollectBookMenuManager moduleObj = CollectBookMenuManager.CreateUseWhitePaper(PlayerController.inst.playerStatus.charaNo, gameObject);

				while (moduleObj != null)
				{
					yield return null;
				}

				gameObject.SetActive(true);
				m_ItemBagWindow.gameObject.SetActive(true);
				ChangeWindowMode(m_WindowMode);
				result.Invoke(false);
				yield break;
			}

			// マップチェンジ
			if (m_Element.itemNo == m_MapChangeItemNo)
			{
				m_ItemBagWindow.gameObject.SetActive(false);
				gameObject.SetActive(false);

				MainTowerTransporterLevelWindow.Create(
					(bool res) => {
						// Cancel restores both windows; confirming destroys this window.
						if (!res)
						{
							gameObject.SetActive(true);
							m_ItemBagWindow.gameObject.SetActive(true);
							return;
						}

						ChangeWindowMode(ItemDetailWindowMode.Normal);
						Destroy(gameObject);
						result.Invoke(false);
					},
					NetManager.inst.channelFieldNo, 0, m_Bag.itemUniqueNo);

				result.Invoke(false);
				yield break;
			}

			//使用不可アイテム
			if (m_Element.itemsubKind == 42)
			{
				// Sub kind 42 items show a notice, and the busy flag is released only when the
				// notice closes.
				gameObject.SetActive(false);
				OkWindowExec.Create(
					(bool res) => {
						gameObject.SetActive(true);
						m_ItemBagWindow.gameObject.SetActive(true);
						result.Invoke(false);
					},
					StringTable.GetStringTable((StringTable.TableData)295),
					StringTable.GetStringTable((StringTable.TableData)3377));
				yield break;
			}

			//回復アイテムの使用確認
			if (!ItemUtil.UseCheckRecoveryItemWithPopUp(m_Element, PlayerController.inst.isHPMax, PlayerController.inst.isSPMax))
			{
				// When the recovery item check declines, the routine ends without hiding anything.
				result.Invoke(false);
				yield break;
			}

			m_ItemBagWindow.gameObject.SetActive(false);
			CommonUtilBase.SetChildActiveRecursively(gameObject, false);

			// A stack of more than one opens the quantity window, which calls ItemUseTask with the
			// chosen count. A single item asks yes/no and uses one.
			if (m_Bag.itemCount > 1)
			{ // 複数個
				ItemMultiUseWindow.Create(
					delegate (GameConstants.WindowResult res) {
						CommonUtilBase.SetActiveRecursively(gameObject, true);
						m_ItemBagWindow.gameObject.SetActive(true);
						ChangeWindowMode(m_WindowMode);
						StartCoroutine(m_ItemBagWindow.Init());
					}, ItemUseTask, m_Bag);
			}
			else
			{ // 1個
				YesNoExec.Create(
					(bool res) => {
						if (!res)
						{
							CommonUtilBase.SetActiveRecursively(gameObject, true);
							m_ItemBagWindow.gameObject.SetActive(true);
							ChangeWindowMode(m_WindowMode);
							return;
						}

						StartCoroutine(ItemUseTask(m_Bag, 1));
					},
					StringTable.GetStringTable((StringTable.TableData)295),
					string.Format(StringTable.GetStringTable((StringTable.TableData)301), m_Element.jpName) + StringTable.GetStringTable((StringTable.TableData)305));
			}

			result.Invoke(false);
			yield break;
		}

		//ショートカット登録
		if (component == m_ShortCutButtonObj && m_ShortCutButtonObj.GetComponent<Collider>().enabled)
		{
			// Registration is refused with a notice while ShortcutItemUnavailable is set.
			// Otherwise ShortCutRegistExec receives an ItemInfo built from the bag entry.
			if (ShortCutManager.m_inst.ShortcutItemUnavailable)
			{
				gameObject.SetActive(false);
				OkWindowExec.Create(
					(bool res) => {
						gameObject.SetActive(true);
						m_ItemBagWindow.gameObject.SetActive(true);
						ChangeWindowMode(m_WindowMode);
					},
					StringTable.GetStringTable((StringTable.TableData)298),
					StringTable.GetStringTable((StringTable.TableData)300));
			}
			else
			{
				ItemInfo info = new ItemInfo(m_Bag.itemUniqueNo, m_Bag.itemNo, m_Bag.itemCount, m_Bag.locked);
				info.SetInfo(m_Element);

				gameObject.SetActive(false);
				ShortCutRegistExec.Create<ItemInfo>(
					(bool res) => {
						gameObject.SetActive(true);
						m_ItemBagWindow.gameObject.SetActive(true);
						StartCoroutine(m_ItemBagWindow.Init());
					},
					info, ShortcutKind.Item, ShortcutMode.Normal);
			}

			result.Invoke(false);
			yield break;
		}

		//スロット設定
		if (component == m_SlotUseButtonObj)
		{
			// Builds an ItemInfo for the item shown in this window. Weapons and armor also get
			// their unique packet, element type and icon path.
			ItemInfo info = new ItemInfo(m_Bag.itemUniqueNo, m_Bag.itemNo, m_Bag.itemCount, m_Bag.locked);
			info.SetInfo(m_Element);

			gameObject.SetActive(false);
			// Captured for the callback, which passes it by ref to DeleteUniqueInfo.
			InventoryListResponsePacket.Bag saveBag = m_Bag;
			info.tradeState = m_Bag.tradeState;

			string elementIconPath = string.Empty;
			if (m_SelectItemCategory == ItemElementBase.NewItemKind.WEAPON)
			{
				CommonUtilBase.WeaponUniqueInfos unique_info = m_ItemBagWindow.GetWeaponUniqueInfo(m_Bag.itemUniqueNo);
				info.weoinResPacket = unique_info.wepPacket;
				info.m_elementType = unique_info.elementType;
				elementIconPath = unique_info.ElementIconPath;
			}
			else if (m_SelectItemCategory == ItemElementBase.NewItemKind.ARMOR)
			{
				CommonUtilBase.ClothUniqueInfos unique_info = m_ItemBagWindow.GetClothUniqueInfo(m_Bag.itemUniqueNo);
				info.clothResPacket = unique_info.clothPacket;
				info.m_elementType = unique_info.elementType;
				elementIconPath = unique_info.ElementIconPath;
			}

			m_ItemBagWindow.gameObject.SetActive(false);

			System.Action<GameConstants.WindowResult> slotCallback = (GameConstants.WindowResult res) => {
				gameObject.SetActive(true);
				m_ItemBagWindow.gameObject.SetActive(true);
				// Unless the dialog was cancelled, the item's unique info is deleted and the bag
				// reloaded. Both windows return to normal mode either way.
				if (res != GameConstants.WindowResult.CANCEL)
				{
					m_ItemBagWindow.DeleteUniqueInfo(ref saveBag);
					StartCoroutine(m_ItemBagWindow.Init());
				}
				m_ItemBagWindow.ChangeWindowMode(ItemDetailWindowMode.Normal, 0);
				ChangeWindowMode(ItemDetailWindowMode.Normal);
			};

			// Detach mode opens the selection dialog with the whole bag entry. Attach and unlock
			// open the check dialog with the monster type and whether arousal_count is above 0.
			if (m_WindowMode == ItemDetailWindowMode.SlotDetachItem)
			{
				SlotItemSelectExec.Create(slotCallback, m_SlotItemInfo, info, m_WindowMode, elementIconPath, m_Bag);
			}
			else
			{
				SlotItemCheckExec.Create(slotCallback, m_SlotItemInfo, info, m_WindowMode, elementIconPath, m_Bag.monster_type, m_Bag.arousal_count != null && m_Bag.arousal_count > 0);
			}

			result.Invoke(false);
			yield break;
		}

		//アイテム廃棄
		if (component == m_DestroyButtonObj)
		{
			m_ItemBagWindow.gameObject.SetActive(false);
			gameObject.SetActive(false);

			// Weapon or armor unique info is attached to the destroy window after it is created.
			// The bag reloads unless the window was cancelled.
			ItemDestroyWindow window = ItemDestroyWindow.Create(
				delegate (GameConstants.WindowResult res) {
					gameObject.SetActive(true);
					m_ItemBagWindow.gameObject.SetActive(true);
					if (res != GameConstants.WindowResult.CANCEL)
						StartCoroutine(m_ItemBagWindow.Init());
				}, m_Bag);

			if (m_SelectItemCategory == ItemElementBase.NewItemKind.WEAPON)
				window.SetWeaponInfo(m_ItemBagWindow.GetWeaponUniqueInfo(m_Bag.itemUniqueNo));
			else if (m_SelectItemCategory == ItemElementBase.NewItemKind.ARMOR)
				window.SetArmorInfo(m_ItemBagWindow.GetClothUniqueInfo(m_Bag.itemUniqueNo));

			result.Invoke(false);
			yield break;
		}

		//アイテムロック
		if (component == m_ItemLockButtonObj)
		{
			string message;
			// Locking appends a second table text to the confirmation; unlocking uses a single
			// text.
			if (m_Bag.locked)
				message = string.Format(StringTable.GetStringTable((StringTable.TableData)244), m_Element.jpName);
			else
				message = string.Format(StringTable.GetStringTable((StringTable.TableData)241), m_Element.jpName) + StringTable.GetStringTable((StringTable.TableData)242);

			m_ItemBagWindow.gameObject.SetActive(false);
			CommonUtilBase.SetChildActiveRecursively(gameObject, false);

			// Yes runs ItemLockTask, which restores the windows after its own result dialog. No
			// restores them here.
			YesNoExec.Create(
				(bool res) => {
					if (!res)
					{
						CommonUtilBase.SetChildActiveRecursively(gameObject, true);
						m_ItemBagWindow.gameObject.SetActive(true);
						ChangeWindowMode(m_WindowMode);
						return;
					}

					StartCoroutine(ItemLockTask());
				},
				StringTable.GetStringTable((StringTable.TableData)240),
				message);

			result.Invoke(false);
			yield break;
		}

		// Any other clicked object only releases the busy flag.
		result.Invoke(false);
	}

	//ウィンドウの変更
	public void ChangeWindowMode(ItemDetailWindowMode windowMode)
	{
		// Hides the four normal buttons first, then shows either them or the slot button and info,
		// so the two sets are never visible together.
		m_WindowMode = windowMode;

		//それぞれ無効に
		m_ShortCutButtonObj.SetActive(false);
		m_ItemLockButtonObj.SetActive(false);
		m_DestroyButtonObj.SetActive(false);
		m_UseButtonObj.SetActive(false);

		if (m_WindowMode == ItemDetailWindowMode.Normal)
		{
			//使用、装着
			m_UseButtonObj.SetActive(true);
			m_DestroyButtonObj.SetActive(true);
			m_ShortCutButtonObj.SetActive(true);
			m_ItemLockButtonObj.SetActive(true);
			m_SlotUseButtonObj.SetActive(false);

			m_SlotItemInfoLabel.gameObject.SetActive(false);
			m_SlotItemInfoWindow.gameObject.SetActive(false);
		}
		else
		{
			m_SlotUseButtonObj.SetActive(true);
			m_SlotItemInfoLabel.gameObject.SetActive(true);
			m_SlotItemInfoWindow.gameObject.SetActive(true);
		}

		switch (m_WindowMode)
		{
			case ItemDetailWindowMode.Normal:
				break;

			case ItemDetailWindowMode.SlotAttachItem://スロット挿入アイテム
				// The buff text is rebuilt from scratch. The slot item's generalValue1 is the key
				// into the slot buff data, and a missing item or buff record leaves the text
				// empty.
				m_BuffInfoText = string.Empty;
				{
					ItemElement slotItemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_SlotItemInfo.m_itemNo);
					if (slotItemElement != null)
					{
						var slotBuffElement = GlobalResources.GLOBAL_RESOURCES.slotBuffData.find(slotItemElement.generalValue1);
						if (slotBuffElement != null)
						{
							m_BuffInfoText += StringTable.GetStringTable((StringTable.TableData)612) + slotBuffElement.buff_info_text;
						}
					}
				}
				m_SlotItemInfoLabel.text = StringTable.GetStringTable((StringTable.TableData)256) + m_BuffInfoText;
				m_SlotUseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)253);
				break;

			case ItemDetailWindowMode.SlotDetachItem://スロット取り外しアイテム
				m_SlotUseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)254);
				m_SlotItemInfoLabel.text = StringTable.GetStringTable((StringTable.TableData)257);
				break;

			case ItemDetailWindowMode.SlotUnLockItem://スロット封印解除アイテム
				m_SlotUseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)255);
				m_SlotItemInfoLabel.text = StringTable.GetStringTable((StringTable.TableData)258);
				break;
		}
	}

	/// <summary>
	/// Attach items map to SlotAttachItem first. Otherwise the ItemSubKindId cast chooses detach or
	/// unlock, and anything else maps to Normal.
	/// </summary>
	public ItemDetailWindowMode ItemSubKindToItemDetailWindowMode(ItemElement ele)
	{
		if (ele.isSlotAttachItem)
		{
			return ItemDetailWindowMode.SlotAttachItem;//スロットに使用するアイテム詳細
		}

		ItemElementBase.NewItemSubKind Atl = (ItemElementBase.NewItemSubKind)ele.ItemSubKindId;
		if (Atl == ItemElementBase.NewItemSubKind.SLOT_CANCEL) return ItemDetailWindowMode.SlotDetachItem;
		if (Atl == ItemElementBase.NewItemSubKind.SLOT_UNLOCK) return ItemDetailWindowMode.SlotUnLockItem;
		return ItemDetailWindowMode.Normal;//通常の装備アイテム詳細
	}

	/// <summary>スロットから外す・封印解除に使うアイテムかチェック</summary>
	/// <returns></returns>
	bool CheckSlotItem(ItemElement ele)
	{
		// Attach items return false here because OnClickTask tests isSlotAttachItem separately.
		// Only the cancel and unlock sub kinds, read from itemsubKind, return true.
		if (ele.isSlotAttachItem)
		{
			return false;
		}

		ItemElementBase.NewItemSubKind Atl = (ItemElementBase.NewItemSubKind)ele.itemsubKind;
		if (Atl == ItemElementBase.NewItemSubKind.SLOT_CANCEL) return true;
		if (Atl == ItemElementBase.NewItemSubKind.SLOT_UNLOCK) return true;
		return false;
	}

	/// <summary>
	/// Hands a title and a message to dst synchronously. Attach mode gets the slot-set texts;
	/// unlock mode gets its own unlock message; detach and any other mode get the detach message,
	/// all under the TILE_SLOT_REMOVE title.
	/// </summary>
	private void GetSlotItemUseErrorDialogText(ItemDetailWindowMode in_windowMode,System.Action<string, string> dst)
	{
		if (in_windowMode != ItemDetailWindowMode.SlotAttachItem)
		{
			if (in_windowMode == ItemDetailWindowMode.SlotUnLockItem)
			{
				dst.Invoke(StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.TILE_SLOT_REMOVE), StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.SLOT_ITEM_SETTING_UNLOCK_SELECT_ERROR_ANOTHER));
			}
			else if (in_windowMode == ItemDetailWindowMode.SlotDetachItem)
			{
				dst.Invoke(StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.TILE_SLOT_REMOVE), StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.SLOT_ITEM_SETTING_DETACH_SELECT_ERROR_ANOTHER));
			}
			else
			{
				dst.Invoke(StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.TILE_SLOT_REMOVE), StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.SLOT_ITEM_SETTING_DETACH_SELECT_ERROR_ANOTHER));
			}
		}
		else
		{
			dst.Invoke(StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.TITLE_SLOT_ITEM_SET), StringTable.GetStringTable((StringTable.TableData)StringTable.TEXT_GET.SLOT_ITEM_SETTING_SLOT_SELECT_ERROR));
		}
	}

	/// <summary>
	/// Focus order puts the description panel's objects first, then the use, destroy, lock,
	/// shortcut and slot-use buttons, which are added whether they are active or not.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> result = new List<GameObject>();
		result.AddRange(m_ItemDescPanel.GetFocusObjList());
		result.Add(m_UseButtonObj);
		result.Add(m_DestroyButtonObj);
		result.Add(m_ItemLockButtonObj);
		result.Add(m_ShortCutButtonObj);
		result.Add(m_SlotUseButtonObj);
		return result;
	}
}
