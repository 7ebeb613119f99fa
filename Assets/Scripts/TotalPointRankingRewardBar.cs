/*
 * Builds the description text for one reward row of a total-point ranking event and, for point
 * rewards, marks whether the player has already reached it. Awake makes sure the object has a
 * UiComponentControl, and Start links it to the parent panel. One Init overload describes a
 * rank-range reward. The other describes a point-threshold reward and also sets the label colour
 * and m_isGet.
 */
using UnityEngine;

public class TotalPointRankingRewardBar : BarBase {
  /// <summary>
  /// True only after the point overload of Init finds the player's points at or above the
  /// threshold. Awake starts it false, and the rank overload never changes it.
  /// </summary>
  public bool m_isGet {get;private set;}

	[SerializeField] private UILabel m_descLabel;
	
	void Awake()
	{
		// ボタンにパネルコントローラを設定
		if (gameObject.GetComponent<UiComponentControl>() == null)
			gameObject.AddComponent<UiComponentControl>();
        m_isGet = false;
	}

	void Start()
	{
		// Runs after Awake, so the UiComponentControl added there is present. It is linked to the
		// nearest UiPanelControl up the hierarchy.
		gameObject.GetComponent<UiComponentControl>().panelControll = NGUITools.FindInParents<UiPanelControl>(gameObject);
	}
	
	public void Init(TotalPointRankingEventRankingRewardElement ele)
	{
		string descText = string.Empty;
		// A null element returns before the label is touched, so the label keeps whatever text it
		// already had.
		if (ele == null)
			return;
		// 説明文作成
		{
			// 順位が変わるので
			if (ele.rewardMinRank != ele.rewardMaxRank)
				descText += string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x1683), ele.rewardMinRank, ele.rewardMaxRank);
			else
				descText += string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x1670), ele.rewardMinRank.ToString());

			// お店のお金
			if (ele.rewardShopCoin > 0)
				descText = descText + string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x1A12), ele.rewardShopCoin.ToString(), StringTable.GetStringTable(StringTable.TableData.ST_A0x2687E));

			// アイテムがある場合
			if (ele.rewardItem != null && ele.rewardItemNum != null) {

				// Each nonzero item id is paired with the count at the same index of
				// rewardItemNum. A zero id marks an empty slot and is skipped.
				for (int i = 0; i < ele.rewardItem.Length; i++) {

					if (ele.rewardItem[i] == 0)
						continue;
                    string itemName = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.rewardItem[i]).jpName;

						itemName = string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x17AD), itemName, ele.rewardItemNum[i].ToString());
						

					descText = descText + itemName;
				} 
			} 
		}
		
		m_descLabel.text = descText;
	}

	public void Init(TotalPointRankingEventPointRewardElement ele,int mypoint)
	{
        string descText = string.Empty;
        // 説明文作成
        {
            // The pieces are appended into one string in this order: threshold, then shop coin
            // when it is above zero, then each item.
            descText += string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x1690), ele.rewardPoint.ToString());

            // お店のお金かくにん
            if (ele.rewardShopCoin > 0)
                descText = descText + string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x1A12), ele.rewardShopCoin.ToString(), StringTable.GetStringTable(StringTable.TableData.ST_A0x2687E));

            // アイテムがある場合
            if (ele.rewardItem != null && ele.rewardItemNum != null)
            {

                for (int i = 0; i < ele.rewardItem.Length; i++)
                {

                    if (ele.rewardItem[i] == 0)
                        continue;
                    string itemName = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.rewardItem[i]).jpName;

                    itemName = string.Format(StringTable.GetStringTable(StringTable.TableData.ST_A0x17AD), itemName, ele.rewardItemNum[i].ToString());

                    descText = descText + itemName;
                }
            }
        }
		// The colour shows whether the threshold is reached. With rewardPoint 500, a mypoint of
		// 500 or 600 gives gray and m_isGet true. A mypoint of 499 gives white and false.
		m_descLabel.text = descText;
		
		//提示する色の変更を行う
		if(ele.rewardPoint <= mypoint){
			m_descLabel.color = Color.gray;
			m_isGet=true;
		}else{
			m_descLabel.color = Color.white;
            m_isGet = false;
		}
		
	}
}
