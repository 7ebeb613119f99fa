/*
 * Shows one equipment item in the upgrade list, with its current upgrade count and gauge, and a
 * preview of the count and percent it would reach after adding upgrade experience.
 * SetWeaponUniInfo or SetClothUniInfo fill the name, parameter and element icon from an item
 * packet and store the item's current experience, which Exp exposes so callers can pass it to
 * SetUpgradeExp. SetUpgradeExp walks the level table, paying each step's cost until the experience
 * runs out or the cap is reached, then writes the preview label.
 */
using System;
using UnityEngine;

/// <summary>
/// 装備強化アイテム表示バークラス
/// </summary>
public class EQUpgradeDispItemBar : DispItemBarBase
{
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private UILabel upgradeLevelLavel;
	[SerializeField]
	private UISprite expGageSprite;	

	public GameObject LevelLabelObj
	{
		get { return levelLabel.gameObject; }		
	}

	public GameObject UpgradeLevelLabelObj
	{
		get { return upgradeLevelLavel.gameObject; }
	}

	// 現在のレベル
	private int currentLv = -1;
	public int CurrentLv
	{
		get { return currentLv; }
	}

	// 現在のEXP
	private int exp = -1;
	public int Exp
	{
		get { return exp; }
	}

	private void Start()
	{
		ParamLabel.enabled = false;
		ItemCountLabel.enabled = false;
	}

	/// <summary>
	/// 現在の経験値をセットする
	/// </summary>
	public void SetExp(int upgradeCnt, int ratio)
	{
		currentLv = upgradeCnt;
		levelLabel.text = "強化 "+ upgradeCnt+" → "+ ratio+"%";
		// fillAmount takes 0 to 1, so a ratio of 45 becomes 0.45.
		expGageSprite.fillAmount = ratio / 100f;
	}

	/// <summary>
	/// 追加後の経験値をセットする
	/// </summary>
	public int SetUpgradeExp(int upgradeCnt, int exp, int upgradeExp, int itemNo,byte arousal_count = 0)
	{
		//加算成長値が0なら表示を消して終了
		if (upgradeExp <= 0)
		{
			upgradeLevelLavel.enabled = false;
			// Returns -1 when nothing is added or no next level exists; otherwise it returns the
			// upgrade count the preview reaches.
			return -1;
		}
		upgradeLevelLavel.enabled = true;

		var itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
		//上限強化回数に達しているアストラアイテムはストック経験値で計算
		if (itemElement != null && itemElement.upgMaxLv <= upgradeCnt && itemElement.isAstra)
		{
			// A capped astra item cannot level further, so it shows a stock-experience percent
			// based on its total experience and keeps upgradeCnt as the level.
			int nextNextExp = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetStockExpPercent(itemElement.itemLv, exp + upgradeExp);
			upgradeLevelLavel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUpgradeLevelPercent), upgradeCnt, nextNextExp);
			return itemElement.upgMaxLv;
		}

		int nextUpgradeExp = exp + upgradeExp;
		int nextLevel = (upgradeCnt + 1);
		var itemLevelEle = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(upgradeCnt);
		var nextItemLevelEle = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(nextLevel);
		//次回レベルがない場合は0とする
		if (nextItemLevelEle == null)
		{
			upgradeLevelLavel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUpgradeLevelPercent), upgradeCnt, 0);
			return -1;
		}

		//覚醒回数に応じて必要経験値が増える
		float arousalRate = arousal_count > 0 ? Mathf.Pow(1.2f, arousal_count) : 1f;

		int nextNeedExp;
		while (true)
		{
			// One step costs the difference between the two entries' exp values, scaled by the
			// rate. For example, 100 and 250 at rate 1 cost 150.
			nextNeedExp = (int)((nextItemLevelEle.exp - itemLevelEle.exp) * arousalRate);
			int resultNextExp = nextUpgradeExp - nextNeedExp;
			//次回必要経験値までに届かない場合は今の経験を示す
			if (resultNextExp <= 0)
			{
				break;
			}

			//次回強化レベルの計算へ
			nextUpgradeExp = resultNextExp;
			nextLevel++;
			itemLevelEle = nextItemLevelEle;
			nextItemLevelEle = GlobalResources.GLOBAL_RESOURCES.itemLevelData.find(nextLevel);
			// Stops at the end of the table or once nextLevel passes upgMaxLv, and reports the
			// last level fully paid for.
			if (nextItemLevelEle == null || itemElement.upgMaxLv < nextLevel)
			{
				int resultLevel = nextLevel - 1;
				if (itemElement.isAstra)
				{
					int astraExpPer = GlobalResources.GLOBAL_RESOURCES.itemAstraStockExpData.GetStockExpPercent(itemElement.itemLv, nextUpgradeExp);
					upgradeLevelLavel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUpgradeLevelPercent), resultLevel, astraExpPer);
				}
				else
				{
					upgradeLevelLavel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUpgradeLevelPercent), resultLevel, 0);
				}
				return resultLevel;
			}
		}

		// With 75 left toward a 150 cost this gives 50.
		int nextExpPer = Mathf.FloorToInt((float)nextUpgradeExp / (float)nextNeedExp * 100f);
		//100%に達した場合は次のレベルの0%とする
		if (nextExpPer == 100)
		{
			nextLevel++;
			nextExpPer = 0;
		}

		// nextLevel is the level still being worked toward, so the level reached is one below it.
		upgradeLevelLavel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUpgradeLevelPercent), nextLevel - 1, nextExpPer);
		return (nextLevel - 1);
	}

	/// <summary>
	/// The callback fills the labels. The packet's Exp is kept afterwards for use with
	/// SetUpgradeExp.
	/// </summary>
	public override void SetWeaponUniInfo(InventoryListResponsePacket.Bag item, ItemInfoWeaponResponsePacket wepPacket)
	{
		CommonUtil.GetWeaponUniqueInfo(item, wepPacket, (uniqueInfo) =>
		{
			m_NameLabel.text = uniqueInfo.name;
			ParamLabel.text = uniqueInfo.param;
			if (uniqueInfo.ElementIconPath != String.Empty)
			{
				ElementIcon.spriteName = uniqueInfo.ElementIconPath;
				ElementIcon.enabled = true;
			}
			else
			{
				ElementIcon.enabled = false;
			}			
			CommonParts.SetSlotIcon(uniqueInfo);			
		}, false);

		//武器の場合、現時点の経験値を返す
		exp = wepPacket.Exp;
	}

	public override void SetClothUniInfo(InventoryListResponsePacket.Bag item, ItemInfoClothingResponsePacket clothPacket)
	{
		CommonUtil.GetClothUniqueInfo(item, clothPacket, (uniqueInfo) =>
		{
			m_NameLabel.text = uniqueInfo.name;
			ParamLabel.text = uniqueInfo.param;
			// Unlike the weapon path, the sprite name is assigned even when the path is empty, and
			// only the enabled flag depends on it.
			ElementIcon.spriteName = uniqueInfo.ElementIconPath;
			CommonParts.SetSlotIcon(uniqueInfo);
			if (uniqueInfo.ElementIconPath != String.Empty)
			{
				ElementIcon.enabled = true;
			}
			else
			{
				ElementIcon.enabled = false;
			}
		}, false);

		//防具の場合、現時点の経験値を返す
		exp = clothPacket.Exp;
	}

	/// <summary>
	/// アイコンを設定する
	/// </summary>
	public void SetIcon(string path)
	{
		SetItemIconPath (path);
	}
}
