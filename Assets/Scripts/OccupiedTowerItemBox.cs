/*
 * Shows a popup that reports reward items collected from an occupied fort tower. Awake fills
 * placeholder labels, hides the help button when no help entry exists, and sets focus. Start then
 * shows a connecting dialog and fetches the consecutive defense count. Unless the tower is already
 * claimed or that fetch failed, it requests items with isBag false, and again with isBag true when
 * the state comes back as BagOver. The final ItemGetStatus decides which messages UpdateLabel
 * shows, and OK or back destroys the panel and clears the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OccupiedTowerItemBox : UiPanelControl
{
	/// <summary>
	/// Limits the rank used for both requests and display: a defense count above 5 is clamped to 5,
	/// and a rank of 5 shows a fixed rank string instead of a number.
	/// </summary>
	private const int DEFENSE_RANK_MAX = 5;

	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_messageLabel;
	[SerializeField]
	private UILabel m_stateMessageLabel;
	[SerializeField]
	private UILabel m_bagMessageLabel;
	[SerializeField]
	private UILabel m_okButtonLabel;
	[SerializeField]
	private GameObject m_helpBookButton;

	private ItemGetStatus m_state;
	private int[] m_itemNoArray;
	private int m_defenseRank;
	/// <summary>
	/// Starts as Non, is changed by GetDefenseRank and GetItemTask, and is read by UpdateLabel; Non
	/// matches no switch case, so only the base message is shown.
	/// </summary>
	private enum ItemGetStatus
	{
		ItemGet,
		BagOver,    
		ItemOver,
		Acquired,
		Error,		
		Non
	}

    private HelpBookElement m_helpBookElement;

	private static OccupiedTowerItemBox m_instance;

	/// <summary>
	/// Builds the panel from its prefab name and keeps it in m_instance until ExitTask clears it.
	/// </summary>
	public static OccupiedTowerItemBox Create( params int[] shopNo )
	{
		m_instance = CommonApiBase.CreateUi( "OccupiedTowerItemBox", "OccupiedTowerItemBox" ).GetComponent<OccupiedTowerItemBox>();
		return m_instance;
	}
	protected override void Awake()
	{
		base.Awake();
		// The rank is not known yet, so the title shows 0 until UpdateLabel rewrites it.
		m_titleLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_TITLE ),
											GetRnakString( 0 ) );
		m_stateMessageLabel.text = string.Empty;
		m_bagMessageLabel.text = string.Empty;
		m_state = ItemGetStatus.Non;
		m_itemNoArray = new int[0];
		m_defenseRank = 0;
		m_okButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.UIEND );

        SetHelpBookElement();

		SetFocus();
	}

    private void SetHelpBookElement ()
    {
       // A help entry is looked up only when the invite entry exists and is enabled; otherwise
       // m_helpBookElement stays null and the button is hidden.
       ContentInviteElement? element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find( UiWindowNameEnum.OT_ITEM_GET );
        if ( ( element.HasValue ) && ( element.Value.isEnable == true ) )
        {
            m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find( element.Value.help_book_id );
        }

        if ( m_helpBookElement == null )
        {
           m_helpBookButton.SetActive( false );
        }
    }

	private IEnumerator Start()
	{
		CommonUtilBase.CreateConnectDialog();
		// 防衛順位取得
		yield return GetDefenseRank();

		// Acquired comes from a nonzero exist_item and Error from missing fort info; both skip the
		// item requests.
		if( m_state != ItemGetStatus.Acquired &&
			m_state != ItemGetStatus.Error )
		{
			yield return GetItemTask( m_defenseRank, false );
			// 防衛順かつバックが一杯
			if( m_state == ItemGetStatus.BagOver )
			{
				// Example: the first call returns OK, which sets BagOver, so this second call
				// runs. If it returns OK the state becomes ItemGet; if it returns a keep error the
				// state stays BagOver.
				yield return GetItemTask( m_defenseRank, true );
			}
		}

		// 表示を更新
		UpdateLabel();
		CommonUtilBase.DeleteConnectDialog();
	}
	public override void OnChildClick( GameObject component )
	{
		string name = component.name;
		if( name == null )
			return;
        else if ( name == "HelpBook_Btn" )
            OnClickHelpBook();
        else if ( name == "OkButton" )
            ExitTask();
	}
    public override void OnBackKey () 
    {
        ExitTask();
    }
	private IEnumerator GetItemTask(int defenseRank, bool isBag)
	{
		// With rank 0 or above 5, no request is made and m_state is left unchanged, for example
		// still Non.
		if( defenseRank <= 0 || defenseRank > DEFENSE_RANK_MAX )
			yield break;

		ServerApiResult result = ServerApiResult.OK;
		int[] item_amounts = null;
		yield return CommonApi.FortGainItemStart( delegate
			(ServerApiResult res, MinimumItemInfo[] info )
			{
				// The two arrays are index-aligned, so item i's number and amount share one
				// position.
				m_itemNoArray = new int[info.Length];
				item_amounts = new int[info.Length];
				for(int i = 0; i < m_itemNoArray.Length; i++)
				{
					MinimumItemInfo getInfo = info[i];
					m_itemNoArray[i] = getInfo.item_no;
					item_amounts[i] = getInfo.item_amount;
				}
				result = res;
			},
			!isBag
		);
		if( result == ServerApiResult.FORT_KEEP_BAG_OVER ||
			result == ServerApiResult.FORT_KEEP_OTHER_GUILD )
		{
			// Either keep error maps by pass: ItemOver with isBag false, BagOver with isBag true.
			m_state = isBag == true? ItemGetStatus.BagOver: ItemGetStatus.ItemOver;
		}
		else if(result == ServerApiResult.OK)
		{
			// OK with isBag false becomes BagOver, which Start uses to trigger the second pass;
			// only OK on the isBag true pass counts as ItemGet and reports each item amount.
			m_state = isBag == true? ItemGetStatus.ItemGet: ItemGetStatus.BagOver;
			// アイテム取得成功
			if( m_state == ItemGetStatus.ItemGet )
			{
				for(int i = 0; i < m_itemNoArray.Length; i++)
				{
					QuestInfoPanelManager.Instance.SetTargetItemInfo( m_itemNoArray[i], item_amounts[i] );
				}
			}
		}
		else
		{
			m_state = ItemGetStatus.Error;
		}
	}
	private IEnumerator GetDefenseRank()
	{
		// 防衛順位取得
		yield return CommonApi.FortInfoDetailStart(delegate(SiegeFortDetailInfo? siegeInfo){
			if(siegeInfo.HasValue)
			{
				SiegeFortDetailInfo info = siegeInfo.Value;
				// 表示上限があるので
				if( info.continiou_deffence_count > DEFENSE_RANK_MAX )
				{
					m_defenseRank = DEFENSE_RANK_MAX;
				}
				else
				{
					m_defenseRank = info.continiou_deffence_count;
				}
				// 占拠中のタワをありかどうか
				if( info.exist_item != 0 )
				{
					m_state = ItemGetStatus.Acquired;
				}
			}
			else
			{
				// A missing value is treated as a failed fetch, so Start skips the item requests.
				m_state = ItemGetStatus.Error;
			}
		});
	}
	private void UpdateLabel()
	{
		// Base labels are reset first, so each state only overrides what it needs; ItemGet and
		// BagOver both add one formatted line per item name.
		m_okButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.UIEND );
		m_titleLabel.text = string.Format( StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_TITLE ),
										   GetRnakString( m_defenseRank ) );
		m_messageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_MESSAGE ); 
		m_bagMessageLabel.text = string.Empty;
		ItemGetStatus state = m_state;
		switch(state)
		{
		case ItemGetStatus.ItemGet:
			string itemGetMesseage = string.Empty;
			int[] targetArray = m_itemNoArray;
			int targetItemNo = 0;
			for( int i = 0; i < targetArray.Length; i++ )
			{
				targetItemNo = targetArray[i];
				itemGetMesseage += string.Format(StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_MESSEAGE,1 ) ,GetItemName(targetItemNo));
			}
			m_stateMessageLabel.text = itemGetMesseage;
			break;
		case ItemGetStatus.BagOver:
			m_bagMessageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_BAGOVER );
			string overName = string.Empty;
			int[] itemArray = m_itemNoArray;
			int itemNo = 0;

			for( int i = 0; i < itemArray.Length; i++ )
			{
				itemNo = itemArray[i];
				overName += string.Format(StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_MESSEAGE,1 ) ,GetItemName(itemNo));
			}
			m_stateMessageLabel.text = overName;
			break;
		case ItemGetStatus.ItemOver:
			m_stateMessageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_ITEMOVER );
			m_bagMessageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_BAGSTOCK );
			break;
		case ItemGetStatus.Acquired:
			m_stateMessageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_NOGET );
			break;
		case ItemGetStatus.Error:
			m_stateMessageLabel.text = StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_ITEMOVER );
			break;
		}
	}

	private void ExitTask()
	{
		// Clearing the static reference after destroying the panel lets a later Create build a
		// fresh instance.
		DestroyImmediate( gameObject );
		m_instance = null;
	}


    private void OnClickHelpBook ()
    {
        if ( m_helpBookElement == null )
            return;

        // The panel is hidden while the help content is open, and the callback shows it again
        // whatever res is.
        gameObject.SetActive( false );
        HelpContentExec.Create( ( bool res ) =>
            {
                gameObject.SetActive( true );
            },
            m_helpBookElement );
    }


	private string GetRnakString( int rank )
	{
		// Example: rank 5 returns the table string, and rank 3 returns "3".
		if( rank >= DEFENSE_RANK_MAX )
		{
			return StringTable.GetStringTable( StringTable.TableData.FORT_TOWER_ITEM_GET_RANK );
		}
		return rank.ToString();
	}

	private string GetItemName(int itemNo)
	{
		// Item number 0, an unknown item, or a missing name all give an empty string, so that
		// item's line shows no name.
		if( itemNo == 0 )
			return string.Empty;
		ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( itemNo );
		if( item == null )
			return string.Empty;
		if( string.IsNullOrEmpty( item.jpName ) )
			return string.Empty;
		return item.jpName;
	}

	private void SetFocus()
	{
		// In ONLY mode, focus is limited to the OK button's parent object.
		UIFocusableComponent.CreateAndSetFocus(
			new GameObject[1] { m_okButtonLabel.transform.parent.gameObject },
			UIFocusableComponent.OperationMode.ONLY,
			gameObject );
	}
}
