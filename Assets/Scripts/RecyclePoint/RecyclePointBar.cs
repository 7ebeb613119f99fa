/*
 * Shows one recycle-point shop entry as a list row built on ItemBarBase. SetProductInfo fills in
 * the icon, the name, the required points (red when the player has too few), the sale mark and the
 * limited-time countdown from a RecycleShopElement. It then stores that element and the
 * ItemElement looked up from it, so the getters can hand them out. UpdateLimitedLabel refreshes
 * the countdown from the stored element, so SetProductInfo must run first. NoItemMode turns the
 * row into an empty slot with a reason text, and ChangeDark and ChangeNormal recolor the extra
 * labels along with the base class.
 */
using UnityEngine;

namespace RecyclePoint
{
	public class RecyclePointBar : ItemBarBase
	{
		// 回収pt
		[SerializeField]
		UILabel recyclePointLabel = null;
		// セール表示
		[SerializeField]
		GameObject saleSprite = null;
		// 期間限定
		[SerializeField]
		UILabel limitedTimeLabel = null;
		// 選択できない理由
		[SerializeField]
		UILabel disableSelectLabel = null;
		// shop情報
		RecycleShopElement shopElement = null;
		ItemElement itemElement = null;

		/// <summary>
		/// Returns 0 until SetProductInfo has stored an element, and itemID below does the same.
		/// </summary>
		public int needPoint
		{
			get
			{
				if(shopElement != null)
				{
					return shopElement.needPoint;
				}
				return 0;
			}
		}

		public int itemID
		{
			get
			{
				if(shopElement != null)
				{
					return shopElement.itemID;
				}
				return 0;
			}
		}

		public RecycleShopElement ShopElement
		{
			get
			{
				if(shopElement != null)
				{
					return shopElement;
				}
				return null;
			}
		}

		public ItemElement item
		{
			get
			{
				if(itemElement != null)
				{
					return itemElement;
				}
				return null;
			}
		}

		/// <summary>
		/// 回収ポイントを設定
		/// </summary>
		public void SetRecyclePoint(int recyclePoint)
		{
			recyclePointLabel.text = string.Format(
				StringTable.GetStringTable(StringTable.TableData.STR_FORMAT_00012), recyclePoint)
				+ StringTable.GetStringTable(StringTable.TableData.STR_KODOMI_WORD03);
		}

		public void SetDisableSelectReason(string reason)
		{
			disableSelectLabel.text = reason;
			disableSelectLabel.color = Color.cyan;
			disableSelectLabel.enabled = true;
		}

		public override void ChangeDark()
		{
			base.ChangeDark();
			recyclePointLabel.color = Color.gray;
			limitedTimeLabel.color = Color.gray;
		}

		public override void ChangeNormal()
		{
			base.ChangeNormal();
			// A reason shown by SetDisableSelectReason or NoItemMode is hidden again once the row
			// goes back to normal colors, and the label keeps its text.
			if(!string.IsNullOrEmpty(disableSelectLabel.text))
			{
				disableSelectLabel.enabled = false;
			}
			recyclePointLabel.color = Color.white;
			limitedTimeLabel.color = Color.white;
		}

		public override void NormalMode()
		{
			base.NormalMode();
			recyclePointLabel.enabled = true;
			itemIcon.SetIconEnable(true);
			m_NameLabel.enabled = true;
			// The limited-time label comes back only for a stored element flagged as limited-time;
			// otherwise its current enabled state is left as it is.
			if(shopElement != null && shopElement.isLimitedTime)
			{
				limitedTimeLabel.enabled = true;
			}
		}

		public override void NoItemMode()
		{
			base.NoItemMode();
			m_NameLabel.enabled = false;
			// A reason already set through SetDisableSelectReason is kept; the table string is
			// used only when the label is empty.
			if(string.IsNullOrEmpty(disableSelectLabel.text))
			{
				disableSelectLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_NO_CAP02);
			}
			// 意図しない箇所で色が変えられていて、正常に表示されないことがあるため色を設定に行く。
			disableSelectLabel.color = Color.white;
			disableSelectLabel.enabled = true;
			itemIcon.SetIconEnable(false);
			recyclePointLabel.enabled = false;
			limitedTimeLabel.enabled = false;
			SetEnableSaleLabel(false);
		}

		public void SetItemCount(int itemCount)
		{
			m_ItemInfo.itemCount = itemCount;
			ItemCountLabel.text = itemCount.ToString();
		}

		/// <summary>
		/// セール表示の有効・無効を切り替える
		/// </summary>
		/// <param name="isSale">セール中かどうか</param>
		public void SetEnableSaleLabel(bool isSale)
		{
			CommonUtilBase.SetActiveRecursively(saleSprite, isSale);
		}

		public void SetProductInfo(ref RecycleShopElement element, int possessionPoint, ref System.DateTime nowTime)
		{
			Reset();
			// 表示情報設定
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(element.itemID);
			// 表示情報変更
			itemIcon.SetIconEnable(true);
			itemIcon.SetItemInfo(item);
			CommonParts.SetInfo(item, false);
			// 固有情報を持つ装備の場合はスロットアイコンを設定する。
			if(item.isEquipUniqueInfo)
			{
				CommonParts.SetSlotIcon((int)item.slot_cap, 0);
			}
			m_NameLabel.text = item.jpName;
			m_ParamLabel.enabled = false;
			m_ItemCount.enabled = false;
			// 必要ポイント
			SetRecyclePoint(element.needPoint);
			// 所持ポイントが足りていない場合は赤色で表示する。
			recyclePointLabel.color = element.needPoint > possessionPoint ? Color.red : Color.white;
			// セール表示
			SetEnableSaleLabel(element.isSale);
			// Non-limited entries explicitly hide the label so a value left from an earlier entry
			// does not stay visible.
			if(element.isLimitedTime)
			{
				SetLimitedTimeLabel(ref nowTime, ref element.endDateTime);
			}
			else
			{
				limitedTimeLabel.enabled = false;
			}
			// 持ち物情報を表示するパネル側にitemを渡したいので、ここでデータを持たせる。
			shopElement = element;
			itemElement = item;
		}

		public void UpdateLimitedLabel(System.DateTime nowTime)
		{
			// Reads shopElement directly, so calling this before SetProductInfo has stored an
			// element fails.
			SetLimitedTimeLabel(ref nowTime, ref shopElement.endDateTime);
		}

		/// <summary>
		/// 期間限定の残り時間を設定する。
		/// </summary>
		private void SetLimitedTimeLabel(ref System.DateTime nowTime, ref System.DateTime limitedTime)
		{
			limitedTimeLabel.enabled = true;
			// The largest non-zero unit wins. For example, 1 day 5 h gives the days text with 1, 0
			// days 3 h 20 min gives the hours text with 3, and 45 min gives the minutes text with
			// 45.
			var remainingTime = limitedTime - nowTime;
			// 確認文字列
			if(0 < remainingTime.Days)
			{
				limitedTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_SALEDAYS), remainingTime.Days);
			}
			else if(0 < remainingTime.Hours)
			{
				limitedTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_SALEHOURS), remainingTime.Hours);
			}
			else if(0 < remainingTime.Minutes)
			{
				limitedTimeLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STR_SALEMINUTES), remainingTime.Minutes);
			}
			else
			{
				// Reached when under one minute remains or the end time has passed, because a
				// negative TimeSpan has no positive Days, Hours or Minutes.
				limitedTimeLabel.text = StringTable.GetStringTable(StringTable.TableData.STR_FINISHING);
			}
		}
	}
}
