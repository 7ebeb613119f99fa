/*
 * Shows the items and net money in one trade offer from another player, in a popup built from a
 * prefab. Create instantiates the window, and Init fills the header labels and starts InfoUpdate,
 * which loads one item bar per offered item. For weapons, InfoUpdate waits for a weapon-info
 * request before filling that bar. Each filled bar reports clicks to SelectExec, which hides this
 * window and the partner object until the item detail window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TradePartnerContentWindow : UiPanelControl
{
	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel PlayerNoLabel;

	[SerializeField]
	private UILabel ItemTextLabel;

	[SerializeField]
	private UILabel SumTextLabel;

	[SerializeField]
	private UILabel AddressLabel;

	[SerializeField]
	private UILabel SumLabel;

	[SerializeField]
	private TradeItemBar[] selectItemBar;

	private TradeListResponse.TradeDisplayInfo tradeInfo;

	/// <summary>
	/// The bars call this method by its name as a string, so renaming SelectExec without changing
	/// this value stops clicks from reaching it.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";

	private readonly Color32 OFF_BUTTON_COLOR = new Color32( 121, 121, 121, 255 );

	private GameObject partnerObj;

	public static TradePartnerContentWindow Create( TradeListResponse.TradeDisplayInfo info, string title, string name, int sendPlayerNo, GameObject in_partner_obj )
	{
		TradePartnerContentWindow window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "TradePartnerContentWindow" ).GetComponent<TradePartnerContentWindow>();
		window.Init( info, title, name, sendPlayerNo, in_partner_obj );
		return window;
	}

	private void Init( TradeListResponse.TradeDisplayInfo info, string title, string name, int sendPlayerNo, GameObject in_partner_obj )
	{
		this.tradeInfo = info;
		this.TitleLabel.text = title;
		this.PlayerNoLabel.text = string.Format( "{0}:{1}", StringTable.GetStringTable( StringTable.TableData.EP_TITLE_PLAYER_NO ), sendPlayerNo );
		this.ItemTextLabel.text = StringTable.GetStringTable( StringTable.TableData.EP_TITLE_ITEM );
		this.SumTextLabel.text = StringTable.GetStringTable( StringTable.TableData.EP_TITLE_SUM );
		this.AddressLabel.text = name;
		// The coroutine runs at once until its first yield, and each weapon lookup can pause it.
		base.StartCoroutine( this.InfoUpdate() );
		partnerObj = in_partner_obj;
	}

	private IEnumerator InfoUpdate()
	{
		MinimumItemInfo[] itemS = this.tradeInfo.itemS;
		int i = 0;
		while( i < itemS.Length )
		{
			ItemElement item_data = null;
			// An item number of zero or less means an empty slot, so no item data is looked up for
			// it.
			if( itemS[ i ].item_no > 0 )
			{
				item_data = GlobalResources.GLOBAL_RESOURCES.itemData.find( itemS[ i ].item_no );
			}
			if( item_data != null && itemS[ i ].item_amount > 0 )
			{
				InventoryListResponsePacket.Bag bag = default(InventoryListResponsePacket.Bag);
				bag.itemNo = itemS[ i ].item_no;
				bag.itemCount = itemS[ i ].item_amount;
				bag.itemUniqueNo = itemS[ i ].item_uid;
				bag.locked = false;
				if( item_data.isWeapon )
				{
					// The callback writes into the captured local bag, so the weapon type is
					// already set when SetBag receives the bag below.
					yield return CommonUtil.GetWeaponUniqueInfoInAuction( itemS[ i ].item_uid, 0L, ( long uid, ItemInfoWeaponResponsePacket res ) => { bag.uneven_reduce = res.weapon_type; });
				}
				// This indexing requires selectItemBar to have at least as many entries as itemS.
				selectItemBar[ i ].SetBag( bag, bag.itemCount );
			}
			else
			{
				selectItemBar[ i ].SetBag( null, 0 );
				selectItemBar[ i ].SetLabel( string.Empty, string.Empty );
				selectItemBar[ i ].ButtonOffMode( OFF_BUTTON_COLOR );
			}
			selectItemBar[ i ].SetEventReceiver( gameObject, SELECT_METHOD_NAME );
			selectItemBar[ i ].Index = i;
			i++;
		}
		// Spare bars are cleared and greyed out, and they get no event receiver.
		for( i = itemS.Length; i < selectItemBar.Length; i++ )
		{
			selectItemBar[ i ].SetBag( null, 0 );
			selectItemBar[ i ].SetLabel( string.Empty, string.Empty );
			selectItemBar[ i ].ButtonOffMode( OFF_BUTTON_COLOR );
		}
		// The shown sum is the net amount: for example, money 10000 with commission 500 shows 9500
		// plus the currency suffix.
		SumLabel.text = CommonUtil.GetTextOfMoneyAmount( tradeInfo.money - tradeInfo.commission_amount, true ) + StringTable.GetStringTable( StringTable.TableData.SYS_YEN );
		yield break;
	}

	private void SelectExec( int index )
	{
		InventoryListResponsePacket.Bag? bag = selectItemBar[ index ].Bag;
		// Cleared bars hold a null Bag, so clicking them opens nothing.
		if( !bag.HasValue ) return;
		// Both objects are shown again whatever result the detail window returns.
		TradeItemDetailWindow.Create( ( GameConstants.WindowResult _ ) => 
			{
				gameObject.SetActive( true );
				partnerObj.SetActive( true );
			}, bag.Value );
		gameObject.SetActive( false );
		partnerObj.SetActive( false );
	}

	/// <summary>
	/// Every bar is included, disabled ones as well.
	/// </summary>
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		for( int i = 0; i < selectItemBar.Length; i++ )
		{
			TradeItemBar tradeItemBar = selectItemBar[ i ];
			focusObjs.Add( tradeItemBar.gameObject );
		}
		return focusObjs;
	}
}
