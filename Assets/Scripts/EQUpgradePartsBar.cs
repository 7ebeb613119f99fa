/*
 * Shows one equipped weapon or clothing part as a bar in the upgrade screen. SetWeaponInfo or
 * SetClothInfo fills it: the info callback sets the name, element icon and slot icons, and
 * CalcExpBar sets the exp slider and label from the level tables. NoEquipItem blanks the bar for
 * an empty slot.
 */
using UnityEngine;

/// <summary>
/// 武器強化
/// </summary>
public partial class EQUpgradePartsBar : ItemBarBase {
	[SerializeField]
	UISlider m_ExpBar;
	[SerializeField]
	UILabel m_PartsNameLabel;

	EquipSite m_EquipSite;

	public string PartsName {
		get { return m_PartsNameLabel.text; }
		set { m_PartsNameLabel.text = value; }
	}

	public EquipSite EquipSite {
		get { return m_EquipSite; }
		set { m_EquipSite = value; }
	}

	long uniqueID;

	public static EQUpgradePartsBar Create() {
		return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, Path.COMMON_PREFAB_PATH + "Parts.prefab", true).GetComponent<EQUpgradePartsBar>();
	}

	protected override void Awake() {
		base.Awake();

		// Every part bar starts with the emark and item count hidden.
		m_Emark.enabled = false;
		m_ItemCount.enabled = false;
	}

	public void SetWeaponInfo( InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket wepPacket ) {
		CommonUtil.GetWeaponUniqueInfo( item, wepPacket, ( info ) => {
			m_NameLabel.text = info.nameWithType;

			if (info.ElementIconPath != string.Empty) {
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else {
				m_ElementIcon.enabled = false;
			}

			CommonParts.SetSlotIcon( info );
		});

		// The exp bar uses the packet's upgrade count and exp directly, not the info passed to the
		// callback.
		CalcExpBar( wepPacket.inUpgradeCount, wepPacket.Exp, item.itemNo, item.arousal_count );
		uniqueID = item.itemUniqueNo;
	}

	public void SetClothInfo( InventoryListResponsePacket.Bag item, ItemInfoClothingResponsePacket clothPacket ) {
		CommonUtil.GetClothUniqueInfo( item, clothPacket, ( info ) => {
			m_NameLabel.text = info.nameWithType;

			if (info.ElementIconPath != string.Empty) {
				m_ElementIcon.enabled = true;
				m_ElementIcon.spriteName = info.ElementIconPath;
			}
			else {
				m_ElementIcon.enabled = false;
			}

			CommonParts.SetSlotIcon( info );
		});

		CalcExpBar( clothPacket.inUpgradeCount, clothPacket.Exp, item.itemNo, item.arousal_count );
		uniqueID = item.itemUniqueNo;
	}

	/// <summary>
	/// Parts expバーの計算を行なう
	/// </summary>
	/// <param name="upgradeCnt">Upgrade count.</param>
	/// <param name="exp">Exp.</param>
	/// <param name="item_no">Item no.</param>
	/// <param name="arousal_count">Arousal count.</param>
	void CalcExpBar( int upgradeCnt, int exp, int item_no, byte? arousal_count ) {
		ItemLevelElement lv = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find( upgradeCnt );
		ItemLevelElement next = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find( upgradeCnt + 1 );

		ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( item_no );

		int need = 0;

		// If either level entry is missing, need stays 0 and the bar shows 0%.
		if (lv != null && next != null) {
			int needExp = 0;

			// Each arousal multiplies the step cost by 1.2: a step of 100 with 2 arousals gives
			// (int)(100 * 1.44) = 144.
			if (arousal_count.HasValue && arousal_count > 0) {
				needExp = (int)((next.exp - lv.exp) * Mathf.Pow( 1.2f, arousal_count.Value ));
			} else {
				needExp = next.exp - lv.exp;
			}

			// Percent of the step reached, floored: exp 72 against 144 gives 50.
			need = Mathf.FloorToInt( (float)exp / (float)needExp * 100f );
		}

		// An Astra item at or past its max upgrade level takes its percent from the stock exp
		// table instead, replacing the value above.
		if (item != null && upgradeCnt >= item.upgMaxLv && item.isAstra) {
			need = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetStockExpPercent( item.itemLv, exp );
		}

		// The slider expects 0 to 1, so the percent is divided by 100.
		m_ExpBar.sliderValue = need / 100.0f;

		m_ParamLabel.text = Font.CRT_BLACK + "強化値" + upgradeCnt + "[/c]" + "(" + Font.CRT_WHITE + need + "%[/c])";
	}

	/// <summary>
	/// Clears the bar for a slot with no item: error text from the string table, blank name, hidden
	/// count and reset slot icons.
	/// </summary>
	public void NoEquipItem() {
		m_ParamLabel.text = StringTable.GetStringTable(StringTable.TableData.INIT_ERROR);
		m_NameLabel.text = string.Empty;
		m_ItemCount.enabled = false;
		m_ExpBar.sliderValue = 0.001f;
		CommonParts.Reset();
	}
}
