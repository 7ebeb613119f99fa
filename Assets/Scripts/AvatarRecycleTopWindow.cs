/*
 * Opens the avatar recycle top menu, gathers the player's unlocked bag and garage items, and
 * enables the coin button only when one of them matches a configured item number. Create
 * instantiates the UI prefab and starts the Init coroutine. Init relies on Awake having set the
 * labels, the focus order, an empty item list and a no-op WindowAction. Init shows a connecting
 * dialog and waits on the inventory request, then the garage request, each adding unlocked entries
 * to the shared list. A click or the back key hands WindowAction to a child window or invokes it
 * with End, then destroys this window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AvatarRecycleTopWindow : UiPanelControl
{
#region -------- SerializeField

	[SerializeField] private UILabel m_TitleLabel		= null;
	[SerializeField] private UILabel m_AvatarLabel		= null;
	[SerializeField] private UILabel m_CoinButtonLabel	= null;
	[SerializeField] private UIButton m_CoinButton		= null;
	[SerializeField] private UILabel m_BackLabel		= null;
	[SerializeField] private UILabel m_MsgLabel			= null;

#endregion
#region -------- member value

	private List<InventoryListResponsePacket.Bag>	m_ItemList	= null;
	private UIFocusableComponent					m_FocusCom	= null;

#endregion

	/// <summary>
	/// The same delegate is handed on to the coin and select windows, so their results reach this
	/// window's caller.
	/// </summary>
	public Action<GameConstants.WindowResult> WindowAction { get; set; }

	//--------------------------------------------------------------
	// 初期化
	//--------------------------------------------------------------
	public static AvatarRecycleTopWindow Create()
	{
		GameObject ui = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "CoBase_ResetAvatar_01", false );
		AvatarRecycleTopWindow	window = ui.GetComponent< AvatarRecycleTopWindow >();

		// The coroutine runs on this window's own MonoBehaviour, so it stops if the window is
		// destroyed before the requests finish.
		window.StartCoroutine( window.Init() );

		return window;
	}

	//--------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		//ラベル設定
		m_TitleLabel.text		= StringTable.GetStringTable( StringTable.TableData.ATR_50 );
		m_AvatarLabel.text		= StringTable.GetStringTable( StringTable.TableData.ATR_52 );
		m_CoinButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.ATR_53 );
		m_BackLabel.text		= StringTable.GetStringTable( StringTable.TableData.CMN_BACK );
		m_MsgLabel.text 		= StringTable.GetStringTable( StringTable.TableData.ATR_51 );

		//フォーカスコンポーネント設定
		SetFocus();

		m_ItemList = new List<InventoryListResponsePacket.Bag>();

		//コールバック
		WindowAction = ( res ) => {};
	}

	//--------------------------------------------------------------
	private IEnumerator Init()
	{
		//コインボタンON/OFF指定
		IsCoinButton( false );

		CommonUtilBase.CreateConnectDialog();

		//アイテム使用数取得
		ConstElement	useItemCount = GlobalResources.GLOBAL_RESOURCES.constData.Find( GameConstants.AVATARRECYCLE_USE_ITEMNO );

		//生産アイテム一覧取得
		yield return CommonApi.GetInventoryItemListStart( ( InventoryListResponsePacket inventory ) => { 
				
				foreach( InventoryListResponsePacket.Bag element in inventory.inBag )
				{
					// Locked items are left out of the list that the coin window later receives.
					if( element.locked == false )
					{
						m_ItemList.Add( element );
					}
				}
			});

		//ガレージ一覧取得
		yield return CommonApi.ListupGarageStart( ( garageItems, garageMax ) => {

				foreach( InventoryListResponsePacket.Bag element in garageItems ) 
				{
					if( element.locked == false ) {
						m_ItemList.Add( element );
					}
				}
			});

		CommonUtilBase.DeleteConnectDialog();

		// For example, if the setting's first value is "123", the button is enabled as soon as any
		// unlocked bag or garage entry has itemNo 123.
		int				itemCount	 = int.Parse( useItemCount.value[0] );

		//所持数確認
		foreach( InventoryListResponsePacket.Bag element in m_ItemList )
		{
			// Only the presence of the item is checked, not its quantity, so the first match ends
			// the search.
			if( itemCount == element.itemNo )
			{
				IsCoinButton( true );
				break;
			}
		}
	}

	//--------------------------------------------------------------
	public override void OnChildClick( GameObject component )
	{
		string	name = component.name;

		if( name != null )
		{
			if( name == "CoBase_Btn_ResetAvatar_01" )
			{
				//コインボタン
				AvatarRecycleCoinWindow		select = AvatarRecycleCoinWindow.Create();
				// Passing the same delegate means the coin window reports straight to this
				// window's caller.
				select.WindowAction	= WindowAction;

				//ウィンドウ管理をコインボタンに全部渡す
				select.Init( m_ItemList );
			}
			else if( name == "CoBase_Btn_ResetAvatar_02" )
			{
				//アバターボタン
				AvatarRecycleSelectWindow.Create( ( GameConstants.WindowResult res ) => { 
					WindowAction( res ); 
				} );
			}
			else if( name == "CoTaBtn_Back" )
			{
				//とじるボタン
				WindowAction( GameConstants.WindowResult.End );
			}
		}

		// Every click destroys this window, including clicks on unrecognised components and clicks
		// that have just opened a child window.
		Destroy( gameObject );
	}

	//--------------------------------------------------------------
	public override void OnBackKey()
	{
		// The back key ends the flow the same way as the back button.
		WindowAction( GameConstants.WindowResult.End );

		Destroy( gameObject );
	}

	//---------------------------------------------
	private void IsCoinButton( bool flg )
	{
		m_CoinButton.isEnabled = flg;

		if( flg )
		{
			m_CoinButtonLabel.color = Color.white;
		}
		else
		{
			m_CoinButtonLabel.color = Color.gray;;
		}
	}

	//---------------------------------------------
	private void SetFocus()
	{
		// Focus moves vertically in the order that GetFocusObjList returns.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList()
																					.ToArray(), 
															 UIFocusableComponent.OperationMode.Vertical,
															 gameObject );
	}

	//---------------------------------------------
	/// <summary>
	/// 入力ガイドに表示するボタン
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		var	objList = new List< GameObject >();
		// The parents of the labels are used as focus targets, so each label's parent stands in as
		// the button object.
		objList.Add( m_AvatarLabel.transform.parent.gameObject );
		objList.Add( m_CoinButton.gameObject );
		objList.Add( m_BackLabel.transform.parent.gameObject );

		return objList;
	}
}
