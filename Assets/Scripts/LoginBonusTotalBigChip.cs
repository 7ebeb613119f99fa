/*
 * Extends the total-login chip so a larger cell also shows the bonus's item name and count.
 * SetBonusInfo lets the base class fill in its own data first, then picks the name text. The Count
 * setter writes the count label and the Day setter writes the day label. The stamp, dark and
 * tween-finish overrides recolor both labels on top of the base behavior.
 */
using UnityEngine;

public class LoginBonusTotalBigChip : LoginBonusTotalChip
{

	#region SerializeField

	[SerializeField]
	private UILabel labelItemName;
	[SerializeField]
	private UILabel labelItemCount;
	#endregion

	public override int Day
	{
		set 
		{
			if( m_DayLabel != null ) 
			{
				// The day number is formatted into the table string, and m_day is stored even when
				// the label is missing.
				m_DayLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.login_b_016), value);
			}
			
			m_day = value;
		}
	}
	
	public override int Count
	{
		set
		{
			base.Count = value;
			if(labelItemCount != null)
			{
				// The count text is the table prefix with the number appended, so a value of 3
				// gives the prefix followed by "3".
				labelItemCount.text = StringTable.GetStringTable( StringTable.TableData.login_b_005 ) + value;
			}
		}
	}

	/// <summary>
	/// ボーナス情報
	/// </summary>
	/// <param name="bonus"></param>
	/// <param name="day"></param>
	public override void SetBonusInfo(LoginBonussElement bonus, int day, int totalLoginGainCnt, bool is2ndCycle)
	{
		base.SetBonusInfo( bonus, day, totalLoginGainCnt, is2ndCycle);
		
		if( bonus == null )
		{
			return;
		}
		
		int item_no = bonus.item_no;
		int item_num = bonus.item_num;
		int shopCoin  = bonus.gain_shop_coin;
		int gachaTicket = bonus.gain_gacha_ticket;
		
		// The raw element values are passed by ref, so the call can replace any of them depending
		// on is2ndCycle.
		bonus.GetBonusDetailInfo( is2ndCycle, ref item_no, ref item_num, ref shopCoin, ref gachaTicket );

		// The name comes from an item number first, then shop coins, then a gacha ticket. If none
		// is positive, the label keeps its earlier text.
		if( item_no > 0 ) 
		{
			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( item_no );
			if ( item != null && labelItemName != null )
			{
				labelItemName.text = item.jpName;
			}
		}
		else if( shopCoin > 0 )
		{
			if ( labelItemName != null )
			{
				labelItemName.text = StringTable.GetStringTable(StringTable.TableData.login_b_022);
			}
		}
		else if( bonus.gain_gacha_ticket > 0 )
		{
			if ( labelItemName != null )
			{
				labelItemName.text = StringTable.GetStringTable(StringTable.TableData.b_shop_012);
			}
		}
	}
	
	/// <summary>
	/// スタンプ非表示
	/// </summary>
	/// <param name="_hide"></param>
	public override void StampIcon_SetHide(bool _hide)
	{
		base.StampIcon_SetHide( _hide );
		
		Color labelColor;
		if(labelItemName != null)
		{

			labelColor = Color.white;
			labelItemName.color = labelColor;
		}
		
		
		if( labelItemCount != null )
		{

			Color countColor = Color.yellow;
			// Only the count turns gray when the stamp is hidden; the name stays white.
			if (_hide)
			{
				labelColor = countColor = Color.gray;
			}
			
			labelItemCount.color = countColor;
		}
	}

	public override void ChangeColorImage(bool isDark)
	{
		base.ChangeColorImage(isDark);

		Color labelColor = Color.white;
		Color countColor = Color.yellow;
		if (isDark)
		{
			// Dark mode grays both labels; otherwise the name is white and the count yellow.
			labelColor = countColor = Color.gray;
		}

		if(labelItemName != null)
		{
			labelItemName.color = labelColor;
		}
		
		
		if( labelItemCount != null )
		{
			labelItemCount.color = countColor;
		}
	}
	
	protected override void OnTweenScaleFinish ()
	{
		base.OnTweenScaleFinish ();

		// Once the scale tween ends, the labels are dimmed after the base handling.
		ChangeColorImage(true);
	}
}
