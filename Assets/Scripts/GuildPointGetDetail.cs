/*
 * Lets the player choose how many of one inventory item to hand over for guild points, then
 * carries out the handover. Create builds the panel and stores the bag panel that opened it, Awake
 * fills the fixed labels and focus, and SetInfo must then be called with the chosen bag entry to
 * load the description, point total and count stepper. The count in m_SupplyItemNum is changed by
 * taps (NumberChange), by held presses stepped each frame from Update through CountPress, and by
 * typed input through CountCheck. The supply button runs SupplyTask, which hides both panels
 * through a yes/no dialog, the server call and a result dialog, then shows them again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GuildPointGetDetail : UiPanelControl {

	//----------------------UI-----------------------
	[SerializeField] private UILabel					m_TitleLabel;
	[SerializeField] private UILabel					m_SupplyButtonLabel;
	[SerializeField] private UILabel					m_CountTextLabel;
	[SerializeField] private UILabel					m_GetPointTextLabel;
	[SerializeField] private UILabel					m_GuildPointLabel;


	[SerializeField] private UILabel					m_ItemNameLabel;
	[SerializeField] private UISprite					m_ItemTexture;
	[SerializeField] private UISprite					m_FrameTexture;
	[SerializeField] private UILabel					m_ItemDetailLabel;
	[SerializeField] private UILabel					m_ItemEffectLabel;
	[SerializeField] private UISprite					m_ElementIcon;
	[SerializeField] private UIGrid 					m_RankRoot;
	[SerializeField] private UILabel					m_SlashLabel;

	[SerializeField] private InputCheck					m_CountInput;
	[SerializeField] private GameObject					m_UpButton;
	[SerializeField] private GameObject					m_DownButton;

	
	/// <summary>
	/// m_CountTime is the time since the last held-press step, m_SpeadUpTime the time the button
	/// has been held, and m_IntervalTime the current gap between steps.
	/// </summary>
	private float											m_CountTime		= 0.0f;
	private float											m_SpeadUpTime	= 0.0f;
	private float											m_IntervalTime	= 0.0f;
	/// <summary>
	/// A held button steps every 0.25 s until about 1.5 s of holding has passed, then every 0.05 s.
	/// </summary>
	private readonly float COUNT_INTERVAL_TIME_NORMAL				= 0.25f;
	private readonly float COUNT_INTERVAL_TIME_FAST					= 0.05f;
	private readonly float COUNT_INTERVAL_CHANGE_TIME				= 1.5f;

	/// <summary>
	/// m_PressFlag is true while up or down is held, so Update keeps stepping; m_UpDownFlag gives
	/// the direction, true meaning up.
	/// </summary>
	private bool											m_PressFlag		= false;
	private bool											m_UpDownFlag	= false;

	[SerializeField] private UIPanel						m_ParentPanel;
	[SerializeField] private GameObject						m_BarWindow;

	//------------------------------------------------

	//----------------------値-----------------------
	private InventoryListResponsePacket.Bag					m_Bag;
	private ItemElement										m_Element;

	/// <summary>
	/// Points per item come from the item data; the shown total is m_PaymentValue times
	/// m_SupplyItemNum.
	/// </summary>
	private int 											m_SupplyItemNum;
	private int 											m_PaymentValue;

	/// <summary>
	/// Bag panel that created this one; it supplies weapon and armor details, and it is hidden and
	/// shown around SupplyTask, then re-initialised after a successful supply.
	/// </summary>
	private GuildPointGetBag								m_PointGetBag;
	//------------------------------------------------

	//------------------初期値------------------------
	private readonly Vector3		DEFAULT_PANEL_POS			= new Vector3( -15.0f, 25.0f );
	private readonly Vector4		DEFAULT_PANEL_CLIPRANGE		= new Vector4( 0.0f,0.0f,430.0f,250.0f );


	//------------------------------------------------

	//---------------アイテム入手------------------------
	protected ItemBarCommonParts	CommonParts;
	//---------------------------------------------------------
	
	private UIFocusableComponent	m_FocusCom;

	/// <summary>
	/// Focus component built by SetFocus during Awake.
	/// </summary>
	public UIFocusableComponent FocusCom {
		get {
			return m_FocusCom;	
		}
	}
	
	/// <summary>
	/// コンポーネント作成用のメソッド
	/// </summary>
	public static GuildPointGetDetail Create(GuildPointGetBag in_point_bag)
	{
		// The bag panel is stored only after the UI object has been created; the cancel handler
		// set in SetFocus reads m_PointGetBag only when it fires, so it sees the value stored
		// here.
		GuildPointGetDetail	Instance	= CommonApiBase.CreateUi( GuildPointGetDetail.ResourceFileName,
																 GuildPointGetDetail.ResourceFolderPath ).
												 GetComponent<GuildPointGetDetail>();
		Instance.m_PointGetBag					= in_point_bag;

		return Instance;
	}

	protected override void Awake () 
	{
		base.Awake();

		// Header, count caption, point caption and button text are fixed strings from StringTable.
		m_TitleLabel.text					= StringTable.GetStringTable( StringTable.TableData.GuildItemGetConfirmTitle );
		m_CountTextLabel.text				= StringTable.GetStringTable( StringTable.TableData.GuildItemGetConfirmCount );
		m_GetPointTextLabel.text			= StringTable.GetStringTable( StringTable.TableData.GuildItemGetConfirmGetPoint );
		m_SupplyButtonLabel.text			= StringTable.GetStringTable( StringTable.TableData.GuildItemGetConfirmButton );
		CommonParts.GetRankIcon( m_RankRoot,m_SlashLabel );

		SetFocus();
		
	}
	
	/// <summary>
	/// Loads one bag entry into the panel. Weapons and armor also fetch the currently equipped
	/// piece so the description can compare against it; other kinds leave eq_desc null. Text fields
	/// are filled later by the end callback once SetDescription finishes.
	/// </summary>
	public void SetInfo(InventoryListResponsePacket.Bag in_Bag)
	{
		// The connect dialog is closed at the end of the end callback below, once the description
		// is ready.
		CommonUtilBase.CreateConnectDialog ();
		m_Element					= GlobalResources.GLOBAL_RESOURCES.itemData.find( in_Bag.itemNo );
		m_Bag						= in_Bag;

		// Stays null unless one of the weapon or armor setter callbacks below assigns it.
		System.Nullable<ItemDescription.EQItemDesc> eq_desc = default(System.Nullable<ItemDescription.EQItemDesc> );

		if( m_Element.itemKind == EQUIPMENT_ITEM_KIND.WEAPON )
		{//武器
			CommonUtilBase.WeaponUniqueInfos					packet				= m_PointGetBag.GetWeaponUniqueInfo( m_Bag.itemUniqueNo );
			ItemInfoWeaponResponsePacket						wep_packet			= packet.wepPacket;
			
			ItemElement											ele_packet;
			ItemInfoWeaponResponsePacket						equip_packet;
			System.Nullable<InventoryListResponsePacket.Bag>    bag					= m_PointGetBag.GetEquipWeaponInfo();

			// With no weapon equipped, both comparison inputs are null.
			if( bag == null )
			{
				
				equip_packet				= null;
				ele_packet					= null;
			}
			else
			{
				
				CommonUtilBase.WeaponUniqueInfos                unique				= m_PointGetBag.GetWeaponUniqueInfo( bag.Value.itemUniqueNo );
				equip_packet				= unique.wepPacket;
				ele_packet					= GlobalResources.GLOBAL_RESOURCES.itemData.find( bag.Value.itemNo );
			}

			// The result comes back through the callback into eq_desc; a null arousal_count is
			// passed as 0.
			ItemBagUIManager.SetWeaponDesc(desc => eq_desc				= desc,
										   wep_packet, m_Element, m_Bag.uneven_reduce, ele_packet, equip_packet,
										   (in_Bag.arousal_count ?? (byte)0));

		}


		if( m_Element.itemKind == EQUIPMENT_ITEM_KIND.ARMOR )
		{//防具
			CommonUtilBase.ClothUniqueInfos                     packet              = m_PointGetBag.GetClothUniqueInfo( m_Bag.itemUniqueNo );

			ItemInfoClothingResponsePacket                      cloth_packet		= packet.clothPacket;
			
			ItemElement											ele_packet;
			ItemInfoClothingResponsePacket						equip_packet;

			// The value EquipPartsCheck derives from the item's kind and sub-kind selects which
			// equipped armor is fetched for comparison.
			System.Nullable<InventoryListResponsePacket.Bag> equip_bag              = m_PointGetBag.GetEquipArmorInfo( ItemBagUIManager.EquipPartsCheck( (byte)m_Element.itemKind,m_Element.itemsubKind ) );
			if( equip_bag == null )
			{
				
				equip_packet					= null;
				ele_packet						= null;
			}
			else
			{
				CommonUtilBase.ClothUniqueInfos                 equip				= m_PointGetBag.GetClothUniqueInfo( equip_bag.Value.itemUniqueNo );
				equip_packet					= equip.clothPacket;
				ele_packet						= GlobalResources.GLOBAL_RESOURCES.itemData.find( equip_bag.Value.itemNo );
			}

			ItemBagUIManager.SetArmorDesc( desc => eq_desc				= desc,
										   cloth_packet, m_Element, m_Bag.uneven_reduce, ele_packet, equip_packet,
										   (in_Bag.arousal_count ?? (byte)0) );


		}

#region view
		// Fills the visible fields from the finished description and closes the connect dialog.
		Action<ItemDescription.ItemDescInfo> end = dec =>
		{
			m_ItemDetailLabel.text					= dec.desc;
			
			// The window's collider is enabled only when the scaled label height is more than the
			// window height less 10; e.g. relativeSize.y 5 at scale 30 gives 150, which beats a
			// window of 140 (limit 130), so the collider turns on.
			if( m_ItemDetailLabel.relativeSize.y * 
				m_ItemDetailLabel.transform.localScale.y >
				m_BarWindow.transform.localScale.y - 10.0f )
			{
				m_BarWindow.GetComponent<Collider>().enabled	= true;
			}
			else
			{
				m_BarWindow.GetComponent<Collider>().enabled	= false;
			}

			m_ItemNameLabel.text					= dec.name;
			m_ItemEffectLabel.text					= dec.param;

			
			AtlasResources.inst.SetItemSpriteAtlas( m_ItemTexture,dec.iconPath );
			// The frame takes the icon's atlas, so the icon atlas must be set first.
			m_FrameTexture.atlas					= m_ItemTexture.atlas;
			m_FrameTexture.spriteName				= dec.iconwakuName;
			
			CommonParts.SetDescription(dec);

			// With no attribute icon name the element icon is hidden.
			if( dec.attIconName != string.Empty )
			{
				m_ElementIcon.enabled	= true;
				AtlasResources.inst.SetItemSpriteAtlas( m_ElementIcon, dec.attIconName );
			}
			else
			{
				m_ElementIcon.enabled	= false;
			}

			CommonUtilBase.DeleteConnectDialog();
			
		};

		// Runs as a coroutine, so the lines below run before the end callback fills the labels.
		StartCoroutine( ItemBagUIManager.SetDescription(m_Bag, end, eq_desc, false, false) );
#endregion

		// Total shown is payment value times count; e.g. 30 points per item and 4 items shows
		// "120" followed by the unit name.
		m_PaymentValue			= m_Element.paymentValue;

		m_SupplyItemNum			= m_Bag.itemCount;
		m_GuildPointLabel.text	= (m_PaymentValue * m_SupplyItemNum) + Constants.Instance.ResearchDev.UnitName;
		m_CountInput.text		= m_SupplyItemNum.ToString();

		// The count starts at the full stack, so up is hidden unless there is at most one item,
		// where only down is hidden and up is left as it was.
		if( m_SupplyItemNum <= 1 )
		{
			CommonUtilBase.SetActiveRecursively( m_DownButton, false );
		}
		else
		{
			CommonUtilBase.SetActiveRecursively( m_DownButton, true );
			CommonUtilBase.SetActiveRecursively( m_UpButton, false );
		}

		m_ParentPanel.transform.localPosition	= DEFAULT_PANEL_POS;
		m_ParentPanel.clipRange		= DEFAULT_PANEL_CLIPRANGE;

		// Held-press timing starts from rest at the normal interval.
		m_CountTime					= 0.0f;
		m_SpeadUpTime				= 0.0f;
		m_IntervalTime				= COUNT_INTERVAL_TIME_NORMAL;

	}

	/// <summary>
	/// Confirms, performs and reports the supply. Both panels are hidden while the dialogs are up
	/// and shown again on every exit path.
	/// </summary>
	private IEnumerator SupplyTask()
	{
		GameObject				BackGround			= null;
		UISlicedSprite			BackGroundSprite	= null;

		GameObject				TextObject			= null;
		UILabel					TextLabel			= null;

		m_PointGetBag.gameObject.SetActive( false );
		CommonUtilBase.SetChildActiveRecursively( gameObject, false );

		// The background sprites below are built from the element icon's atlas.
		UIAtlas					NewAtlas			= m_ElementIcon.atlas;
		bool					yes_noFlag			= false;

		//確認表示
		BackGround		= GuildManager.CreateYesNoWindow(res => yes_noFlag		= res, 
														StringTable.GetStringTable( StringTable.TableData.GuildPointGetTitle ),
														string.Format( StringTable.GetStringTable( StringTable.TableData.GuildPointGetYesNoText ),
																	   string.Concat( new object[]{ "「", m_Element.jpName, "」", m_SupplyItemNum, "個を" } ) )
															+ ""
															+ StringTable.GetStringTable( StringTable.TableData.GuildPointGetYesNoNote ),
														StringTable.GetStringTable( StringTable.TableData.GuildPointGetYesNoButton ),
														StringTable.GetStringTable( StringTable.TableData.GuildPointGetCancelButton ),
														UIWidget.Pivot.Top,
														new Vector3(0, 100, -2) );


		//選択肢背景作成
		BackGroundSprite			= UIUtil.CreateUIFilledSprite(NewAtlas, CommonUIManager.FILTER_MORE_BACKGROUND_NAME, BackGround, Constants.WEAPON_TAB.USE_FRAME);
		BackGroundSprite.enabled	= true;
		BackGroundSprite.transform.localPosition = new Vector3(0,  -35, -1);
		BackGroundSprite.transform.localScale	= new Vector3(550, 60,1);

		// The item name label is cloned for its styling: the first copy is the left-aligned
		// caption, the second is cloned from that copy and shows the total points right-aligned.
		TextObject					= NGUITools.AddChild(BackGround, m_ItemNameLabel.gameObject);
		TextLabel					= TextObject.GetComponent<UILabel>();
		TextLabel.text				= StringTable.GetStringTable( StringTable.TableData.GuildItemGetConfirmGetPoint ) + Constants.Instance.General.ColonString;
		TextLabel.pivot				= UIWidget.Pivot.Left;
		TextObject.transform.localPosition	= new Vector3(-260,-35,-2);
		TextObject.transform.localScale		= new Vector3(25,25,1);
		TextObject.SetActive(true);

		TextObject					= NGUITools.AddChild(BackGround, TextObject);
		TextLabel					= TextObject.GetComponent<UILabel>();
		TextLabel.text				= m_GuildPointLabel.text;
		TextLabel.pivot				= UIWidget.Pivot.Right;
		TextObject.transform.localPosition	= new Vector3(260,-35,-2);
		TextObject.transform.localScale		= new Vector3(25,25,1);
		TextObject.SetActive(true);


		// Waits until the dialog destroys its root object; a destroyed Unity object compares as
		// false.
		while( BackGround )
		{
			yield return null;
		}

		// Cancel restores both panels without any server call.
		if (yes_noFlag == false)
		{
			m_PointGetBag.gameObject.SetActive( true );
			CommonUtilBase.SetChildActiveRecursively( gameObject, true );
			yield break;
		}

		ServerApiResult							result = ServerApiResult.Null;
		long									guildPoint = 0;
		Action<ServerApiResult>					wrapper = delegate(ServerApiResult in_result)
													{
														result = in_result;
													};
		// Sends the item unique number, count and garage flag; the wrapper captures the result for
		// the check below.
		yield return CommonApi.PaymentGuildStart( wrapper, m_Bag.itemUniqueNo, m_SupplyItemNum, m_PointGetBag.isGarageInventory );
		
		// Any result other than Success shows the failure window and restores the panels without
		// re-initialising the bag.
		if( result != ServerApiResult.Success )
		{
			yield return GuildManager.CreateOkWindowTask(	StringTable.GetStringTable( StringTable.TableData.GuildPointGetFailedTitle ), 
															StringTable.GetStringTable( StringTable.TableData.GuildPointGetFailedText )
														);

			m_PointGetBag.gameObject.SetActive( true );
			CommonUtilBase.SetChildActiveRecursively( gameObject, true );
			yield break;
		}

		// Reads the guild's deliveryPoint from fresh guild info; if the callback is not called the
		// window shows 0.
		guildPoint = 0;
		yield return CommonApi.GetGuildInfoStart( (in_info,in_memberInfo) =>
												 {
													 guildPoint = in_info.deliveryPoint;
												 }, 0, false );

		BackGround		= GuildManager.CreateOkWindow(	StringTable.GetStringTable( StringTable.TableData.GuildPointGetTitle ), 
														StringTable.GetStringTable( StringTable.TableData.GuildItemGetFinishText ),
														UIWidget.Pivot.Center,
														new Vector3(0, 50, -1)
													);

		BackGroundSprite									= UIUtil.CreateUIFilledSprite(NewAtlas, CommonUIManager.FILTER_MORE_BACKGROUND_NAME, BackGround, Constants.WEAPON_TAB.USE_FRAME);
		BackGroundSprite.enabled							= true;
		BackGroundSprite.transform.localPosition			= new Vector3(0,  -20, 0);
		BackGroundSprite.transform.localScale				= new Vector3(550, 60,1);

		//ギルドポイント表記
		TextObject											= NGUITools.AddChild(BackGround, m_ItemNameLabel.gameObject);
		TextLabel											= TextObject.GetComponent<UILabel>();
		TextLabel.text										= StringTable.GetStringTable( StringTable.TableData.SupplyedGuildPoint ) + Constants.Instance.General.ColonString;
		TextLabel.pivot										= UIWidget.Pivot.Left;
		TextObject.transform.localPosition					= new Vector3(-245,-20,-1);
		TextObject.transform.localScale						= new Vector3(25,25,1);
		TextObject.SetActive(true);

		TextObject											= NGUITools.AddChild(BackGround,TextObject);
		TextLabel											= TextObject.GetComponent<UILabel>();
		TextLabel.text										= guildPoint + Constants.Instance.ResearchDev.UnitName;
		TextLabel.pivot										= UIWidget.Pivot.Right;
		TextObject.transform.localPosition					= new Vector3(260,-20,-1);
		TextObject.transform.localScale						= new Vector3(25,25,1);
		TextObject.SetActive( true );

		ItemElement							element		= GlobalResources.GLOBAL_RESOURCES.itemData.find( m_Bag.itemNo );
		// Items flagged isShortCut == 1 also get their shortcut entry refreshed.
		if( element.isShortCut == 1 )
		{
			StartCoroutine( ShortCutManager.m_inst.ItemShortCutUpdate( m_Bag.itemUniqueNo ) );
		}
		
		while( BackGround )
		{
			yield return null;
		}

		// After the result window closes, the bag panel is shown and its Init coroutine is started
		// again.
		m_PointGetBag.gameObject.SetActive( true );
		CommonUtilBase.SetChildActiveRecursively( gameObject,true );
		StartCoroutine( m_PointGetBag.Init() );

	}

	/// <summary>
	/// Steps the count by one. Moving in one direction re-shows the opposite button; at a limit the
	/// button for that direction is hidden and the method returns without updating the label. E.g.
	/// with 3 items and a count of 2, up gives 3 and hides the up button.
	/// </summary>
	public void NumberChange( bool in_UpDownFlag )
	{
		if( in_UpDownFlag )
		{
			if( m_DownButton.activeInHierarchy == false )
			{
				CommonUtilBase.SetActiveRecursively( m_DownButton, true );
			}

			if( m_SupplyItemNum >= m_Bag.itemCount )
			{
				if( m_UpButton.activeInHierarchy )
				{
					CommonUtilBase.SetActiveRecursively( m_UpButton, false );
				}
				return;
			}

			++m_SupplyItemNum;
			m_CountInput.text		= m_SupplyItemNum.ToString();

			if( m_SupplyItemNum == m_Bag.itemCount )
			{
				CommonUtilBase.SetActiveRecursively( m_UpButton, false );
			}
		}
		else
		{
			if( m_UpButton.activeInHierarchy == false )
			{
				CommonUtilBase.SetActiveRecursively( m_UpButton, true );
			}

			if( m_SupplyItemNum <= 1 )
			{
				if( m_DownButton.activeInHierarchy )
				{
					CommonUtilBase.SetActiveRecursively( m_DownButton, false );
				}
				return;
			}

			--m_SupplyItemNum;
			m_CountInput.text		= m_SupplyItemNum.ToString();

			if( m_SupplyItemNum == 1 )
			{
				CommonUtilBase.SetActiveRecursively( m_DownButton, false );
			}
		}
		m_GuildPointLabel.text	= (m_PaymentValue * m_SupplyItemNum) + Constants.Instance.ResearchDev.UnitName;
	}

	/// <summary>
	/// Applies typed input: non-numeric text resets to 1, values at or above the stack size become
	/// the stack size, values at or below 1 become 1, and the buttons are shown to match. E.g. "10"
	/// with 4 items gives 4, hides up and shows down; "-5" gives 1.
	/// </summary>
	public void CountCheck()
	{
		int	count;

		if( int.TryParse( m_CountInput.text,out count) == false )
		{
			m_SupplyItemNum = 1;
			m_CountInput.text = m_SupplyItemNum.ToString();
			
			if( m_DownButton.activeInHierarchy ){
				CommonUtilBase.SetActiveRecursively( m_DownButton, false );
			}
			if( m_UpButton.activeInHierarchy == false )
			{
				CommonUtilBase.SetActiveRecursively( m_UpButton, true );
			}
			
			m_GuildPointLabel.text	= (m_PaymentValue * m_SupplyItemNum) + Constants.Instance.ResearchDev.UnitName;
			return;
		}

		if( count >= m_Bag.itemCount)
		{
			count	 = m_Bag.itemCount;
			
			
			if( m_UpButton.activeInHierarchy ){
				CommonUtilBase.SetActiveRecursively( m_UpButton, false );
			}
			if( m_DownButton.activeInHierarchy == false )
			{
				CommonUtilBase.SetActiveRecursively( m_DownButton, true );
			}
		}
		else
		{
			if( count <= 1 )
			{
				count	= 1;
				
				if( m_DownButton.activeInHierarchy ){
					CommonUtilBase.SetActiveRecursively( m_DownButton, false );
				}
				if( m_UpButton.activeInHierarchy == false )
				{
					CommonUtilBase.SetActiveRecursively( m_UpButton, true );
				}
				
			}
			else
			{
				if( m_UpButton.activeInHierarchy == false )
				{
					CommonUtilBase.SetActiveRecursively( m_UpButton, true );
				}
				if( m_DownButton.activeInHierarchy == false )
				{
					CommonUtilBase.SetActiveRecursively( m_DownButton, true );
				}
			}
		}

		m_SupplyItemNum = count;
		m_CountInput.text = m_SupplyItemNum.ToString();
		m_GuildPointLabel.text	= (m_PaymentValue * m_SupplyItemNum) + Constants.Instance.ResearchDev.UnitName;
	}

	/// <summary>
	/// Runs as a coroutine so the supply path can wait on SupplyTask.
	/// </summary>
	public override void OnChildClick (GameObject component)
	{
		StartCoroutine( OnClickTask( component ) );
	}
	private IEnumerator OnClickTask( GameObject component)
	{
		string					name	= component.name;

		if( name == null )
		{
			yield break;
		}

		if( name == CommonUIManager.UP_BUTTON_NAME )
		{
			// A tap clears any held state, resets timing and steps once.
			m_PressFlag			= false;

			m_UpDownFlag		= true;

			m_CountTime			= 0.0f;
			m_SpeadUpTime		= 0.0f;
			m_IntervalTime		= COUNT_INTERVAL_TIME_NORMAL;

			NumberChange( m_UpDownFlag );
		}
		else if( name == CommonUIManager.DOWN_BUTTON_NAME )
		{
			m_PressFlag			= false;

			m_UpDownFlag		= false;

			m_CountTime			= 0.0f;
			m_SpeadUpTime		= 0.0f;
			m_IntervalTime		= COUNT_INTERVAL_TIME_NORMAL;

			NumberChange( m_UpDownFlag );
		}
		else if( name == m_SupplyButtonLabel.transform.parent.name )
		{
			m_PressFlag			= false;

			yield return SupplyTask();
		}

	}

	public override void OnChildSubmit (GameObject component)
	{
		// Submitting the input field applies the typed count.
		if( component.name == CommonConstants.InputCheckObjName)
		{
			CountCheck();
		}
	}

	private void Update()
	{
		// Steps the count every frame for as long as a button is held.
		if( m_PressFlag )
		{
			CountPress( m_UpDownFlag );
		}
	}

	public override void OnChildPress (GameObject component, bool isPressed)
	{
		OnPressTask( component,isPressed );
	}
	/// <summary>
	/// The while loop serves only as a block to break from and always exits on its first pass. A
	/// press starts stepping in that direction; a release stops it and resets the timing.
	/// </summary>
	private void OnPressTask( GameObject component, bool isPressed )
	{
		string						name	= component.name;

		while( name != null )
		{
			if( name == CommonUIManager.UP_BUTTON_NAME )
			{
				if( isPressed )
				{
					m_PressFlag			= true;

					m_UpDownFlag		= true;
				}
				else
				{
					m_PressFlag			= false;

					m_CountTime			= 0.0f;
					m_SpeadUpTime		= 0.0f;
					m_IntervalTime		= COUNT_INTERVAL_TIME_NORMAL;
				}
			}
			else if( name == CommonUIManager.DOWN_BUTTON_NAME)
			{
				if( isPressed )
				{
					m_PressFlag			= true;
						
					m_UpDownFlag		= false;
				}
				else
				{
					m_PressFlag			= false;

					m_CountTime			= 0.0f;
					m_SpeadUpTime		= 0.0f;
					m_IntervalTime		= COUNT_INTERVAL_TIME_NORMAL;
				}
			}
			else
			{
				break;
			}

			break;
		}
	}

	/// <summary>
	/// Adds frame time and steps once the interval is reached, then resets that timer. Until 1.5 s
	/// of holding the speed-up time keeps growing; after that the interval switches to 0.05 s. E.g.
	/// at 0.02 s per frame the first step comes on the 13th frame (0.26 s).
	/// </summary>
	private void CountPress(bool in_UpDownFlag)
	{
		m_CountTime		+= Time.deltaTime;

		while( true )
		{
			if( m_CountTime >= m_IntervalTime )
			{
				NumberChange( in_UpDownFlag );
				m_CountTime	= 0.0f;
			}

			if( m_SpeadUpTime < COUNT_INTERVAL_CHANGE_TIME )
			{
				m_SpeadUpTime	+= Time.deltaTime;
				break;
			}
			else
			{
				m_IntervalTime	= COUNT_INTERVAL_TIME_FAST;
			}

			break;
		}
	}

	private void SetFocus()
	{
		// Builds button-list focus over GetFocusObjList; the cancel key hands focus back to the
		// bag panel.
		m_FocusCom				= UIFocusableComponent.CreateAndSetFocus( 
			GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.BUTTON_LIST,this.gameObject );
		m_FocusCom.onCancelKeyAction 
			= () => {
						UIFocusManager.RequestFocus(m_PointGetBag.FocusCom);
					};
	}
	
	public List<GameObject> GetFocusObjList()
	{
		// Focus order follows the order of this list: the up button found by name under this
		// transform, the input field, m_UpButton, the supply button and the down button.
		List<GameObject>				result					= new List<GameObject>();
		
		result.Add( transform.Find( CommonUIManager.UP_BUTTON_NAME ).gameObject);
		result.Add( m_CountInput.gameObject);
		result.Add( m_UpButton );
		result.Add( m_SupplyButtonLabel.transform.parent.gameObject );
		result.Add( m_DownButton );

		return result;
	}

}
