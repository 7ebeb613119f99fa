/*
 * Shows one inventory bag's item in a window with a Detail tab and an avatar Preview tab. Create
 * instantiates the prefab, stores the result callback and starts SetInfoCoroutine. That coroutine
 * requests the item's detail from the server and waits for the matching weapon-info reply. It then
 * fills the description widgets and enables the Preview tab only for some item kinds. DispUpdate
 * swaps tab sprites and colours and which mode object is active; clicks and the back key change
 * the mode or close the window with a Cancel result.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


#pragma warning disable 0219, 0414
public class TradeItemDetailWindow : UiPanelControl {

	[SerializeField, DisallowNull]
	private UILabel TitleLabel;
	[SerializeField, DisallowNull]
	private UILabel DetailButtonLabel;
	[SerializeField, DisallowNull]
	private UILabel PreviewButtonLabel;
	[SerializeField, DisallowNull]
	private UILabel BackButtonLabel;

	[SerializeField, DisallowNull]
	private UISlicedSprite DetailButtonBack;
	[SerializeField, DisallowNull]
	private UISlicedSprite PreviewButtonBack;
	
	[SerializeField, DisallowNull]
	private GameObject PreviewButtonObj;

	private enum Mode {
		Detail,
		Preview,
	}

	/// <summary>
	/// Tab sprite names and tints: the selected tab gets SELECT_SPRITE tinted SELECT_COLOR (alpha
	/// 80), and a disabled Preview button is greyed with OFF_BUTTON_COLOR.
	/// </summary>
	readonly string NON_SELECT_SPRITE = "trade_tab01";
	readonly string SELECT_SPRITE = "trade_tab02";
	readonly Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
	readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	[SerializeField, DisallowNull]
	private GameObject DetailModeObj;
	[SerializeField, DisallowNull]
	private DispItemBarBase m_DispItemBar;
	[SerializeField, DisallowNull]
	private ItemDescPanel m_ItemDescPanel;
	

	[SerializeField, DisallowNull]
	private GameObject PreviewModeObj;
	[SerializeField, DisallowNull]
	private AvatarPreview PreviewControl;
	[SerializeField, DisallowNull]
	private Camera PreviewCam;
	[SerializeField, DisallowNull]
	private UISlicedSprite PreviewBack;

	InventoryListResponsePacket.Bag m_Bag;

	readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15.0f, -85.0f, 0.0f);
	readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0.0f, 0.0f, 450.0f, 380.0f);

	ItemElement selectElement = null;
	UIFocusableComponent m_FocusCom;
	Action<GameConstants.WindowResult> result;
	Mode dispMode;



	/// <summary>
	/// The callback stored here is what both the Back button and the back key invoke with Cancel
	/// just before the window destroys itself.
	/// </summary>
	public static TradeItemDetailWindow Create ( Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag bag ) {
		var window = CommonApiBase.CreateUi("Prefabs/EquipUI/" , "TradeItemDetailView").GetComponent<TradeItemDetailWindow>();
		window.result = res;
		window.SetInfo(bag);

		return window;
	}

	protected override void Awake(){
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.Data_215);
		DetailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Data_1882);
		PreviewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Data_1883);
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Data_1);

		// Preview stays disabled (collider off, greyed) until SetInfoCoroutine has the item and
		// decides whether its kind allows a preview.
		dispMode = Mode.Detail; 
		PreviewButtonObj.GetComponent<Collider>().enabled = false;
		PreviewButtonBack.color = OFF_BUTTON_COLOR;
		PreviewButtonLabel.color = OFF_BUTTON_COLOR;
		SetFocus();
	}

	void Start(){
		// Parenting the preview under PreviewModeObj lets SetActiveRecursively on that object show
		// or hide the preview together with its mode.
		PreviewControl.transform.parent = PreviewModeObj.transform;
		var previewBackCenter = this.transform.localPosition + PreviewBack.transform.localPosition;
		PreviewControl.ResetPreviewCamera();
		PreviewControl.ResetRootPos();
		PreviewControl.ResetModelTransform();
		var previewBackScale = PreviewBack.transform.localScale;
		// Converts the PreviewBack sprite's UI rectangle (centre from window plus sprite position,
		// scale as size) to normalized viewport coordinates for the camera; e.g. width 960, centre
		// x 100, scale x 400 gives posX (100-200+480)/960 ≈ 0.396 and sizeX 400/960 ≈ 0.417.
		var posX = ( previewBackCenter.x  - previewBackScale.x / 2 + GameSystemBase.UIRootWidth / 2 ) / GameSystemBase.UIRootWidth;
		var posY = ( previewBackCenter.y  - previewBackScale.y / 2 + GameSystemBase.UIRootHeight / 2 ) / GameSystemBase.UIRootHeight;
		var sizeX = previewBackScale.x / GameSystemBase.UIRootWidth;
		var sizeY = previewBackScale.y / GameSystemBase.UIRootHeight;
		PreviewCam.rect = new Rect(posX, posY, sizeX, sizeY);
		// Preview content starts hidden; DispUpdate shows it only in Preview mode.
		CommonUtilBase.SetActiveRecursively(PreviewModeObj, false);
	}

	public void SetInfo(InventoryListResponsePacket.Bag bag) {
		StartCoroutine( SetInfoCoroutine(bag));
	}
	IEnumerator SetInfoCoroutine(InventoryListResponsePacket.Bag bag) {
		m_Bag = bag;

		// selectElement is read later for the accessory check, the kind check and PreviewStart.
		selectElement = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_Bag.itemNo );

		bool isFinish = false;

		//詳細情報取得
		CommonUtilBase.CreateConnectDialog();
		// The connect dialog opened above stays up until the description callback deletes it.
		NetManager.inst.SendPacket( new AuctionItemDetailRequest( m_Bag.itemUniqueNo ), true );

		// Only a weapon-info packet whose inUniqueNo equals this bag's itemUniqueNo ends the wait;
		// its weapon_type is copied into the bag before the description is built, and every other
		// packet is ignored.
		PacketRecieveHandler handler = delegate(PacketType packetType, ResponsePacket packet) {
			if( packet is ItemInfoWeaponResponsePacket ) {
				if( ( (ItemInfoWeaponResponsePacket)packet ).inUniqueNo == m_Bag.itemUniqueNo ) {
					ItemInfoWeaponResponsePacket weaponResPacket =  (ItemInfoWeaponResponsePacket)packet ;
					m_Bag.uneven_reduce = weaponResPacket.weapon_type;
					isFinish = true;
				}
			}
		};
		NetManager.inst.packetRecieveEvent += handler;

		// Polls once per frame with no timeout, so the coroutine waits until the matching reply
		// arrives.
		while ( true ) {
			if(false == isFinish) {
				yield return null;
				continue;
			}
			break;
		}

		// The handler is removed once the reply is in, so later packets no longer touch this bag.
		NetManager.inst.packetRecieveEvent -= handler;

		// Accessories get an empty parameter label; all other items show descInfo.param.
		yield return ItemDescription.SetDescription( m_Bag , 0 ,  delegate ( ItemDescription.ItemDescInfo descInfo ){
				m_ItemDescPanel.DescText = descInfo.desc;
				m_DispItemBar.NameLabel.text = descInfo.name;
				if( selectElement.isAccessory ) {
					m_DispItemBar.ParamLabel.text = string.Empty;
				} else {
					m_DispItemBar.ParamLabel.text = descInfo.param;
				}
				AtlasResources.inst.SetItemSpriteAtlas( m_DispItemBar.IconSprite, descInfo.iconPath );
				m_DispItemBar.IconWaku.atlas = m_DispItemBar.IconSprite.atlas;
				m_DispItemBar.IconWaku.spriteName = descInfo.iconwakuName;
				m_DispItemBar.ElementIconPath = descInfo.attIconName;
				m_DispItemBar.CommonParts.SetDescription( descInfo );
				CommonUtilBase.DeleteConnectDialog();
		} , true);

		// Kinds 0, 1, 4 and 5, and kind 3 with subkind 4 or 42, force Detail mode and keep Preview
		// disabled; every other kind enables the Preview button.
		if( selectElement.itemKind == 1 || selectElement.itemKind == 4 || selectElement.itemKind == 5 || selectElement.itemKind == 0
			|| ( selectElement.itemKind == 3 && ( selectElement.itemsubKind == 4 || selectElement.itemsubKind == 42 ) ) ) {
			dispMode = Mode.Detail;
			this.PreviewButtonObj.GetComponent<Collider>().enabled = false;
			PreviewButtonBack.color = OFF_BUTTON_COLOR;
			PreviewButtonLabel.color = OFF_BUTTON_COLOR;
		} else {
			this.PreviewButtonObj.GetComponent<Collider>().enabled = true;
			PreviewButtonBack.color = Color.white;
			PreviewButtonLabel.color = Color.white;
		}

		DispUpdate();
	}

	void DispUpdate() {
		// Each switch to Preview calls PreviewStart again with the selected element.
		switch( dispMode ) {
		case Mode.Detail:
			DetailButtonBack.spriteName = SELECT_SPRITE;
			PreviewButtonBack.color = Color.white;
			PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
			DetailButtonBack.color = SELECT_COLOR;
			CommonUtilBase.SetActiveRecursively(PreviewModeObj, false);
			CommonUtilBase.SetActiveRecursively(DetailModeObj, true);
			break;
		case Mode.Preview:
			DetailButtonBack.color = Color.white;
			DetailButtonBack.spriteName = NON_SELECT_SPRITE;
			CommonUtilBase.SetActiveRecursively(PreviewModeObj, true);
			CommonUtilBase.SetActiveRecursively(DetailModeObj, false);
			PreviewButtonBack.color = SELECT_COLOR;
			PreviewButtonBack.spriteName = SELECT_SPRITE;
			PreviewControl.PreviewStart(selectElement);
			break;
		}

	}

	/// <summary>
	/// Buttons are identified by their GameObject name: "Detail", "Preview" or "Back"; any other
	/// name does nothing.
	/// </summary>
	public override void OnChildClick(GameObject component) {
		string cName = component.name;

		if( cName != null ) {
			if( cName == "Detail" ) {
				dispMode = Mode.Detail;
				
				DispUpdate();
			} else if( cName == "Preview" ) { 
				dispMode = Mode.Preview;
				DispUpdate();
			} else if( cName == "Back" ) {
				result.Invoke( GameConstants.WindowResult.Cancel );
				Destroy(this.gameObject);
			}
		}

	}

	/// <summary>
	/// The back key is ignored while an overlay panel exists; otherwise it behaves like the Back
	/// button.
	/// </summary>
	public override void OnBackKey() {
		if( OverlayUiPanelControl.isExist ) {
			return;
		}		
		result.Invoke( GameConstants.WindowResult.Cancel );
		Destroy(this.gameObject);
	}



	void SetFocus() {		
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray() , UIFocusableComponent.OperationMode.CURSOR_HORIZONTAL , this.gameObject);
	}
	/// <summary>
	/// List order sets the horizontal cursor order: Detail, Preview, the description panel's own
	/// targets, then Back; each button is taken as its label's parent object.
	/// </summary>
	public List<GameObject> GetFocusObjList() {
		List<GameObject> retList = new List<GameObject>();
		
		retList.Add(DetailButtonLabel.transform.parent.gameObject);
		retList.Add(PreviewButtonLabel.transform.parent.gameObject);
		retList.AddRange( m_ItemDescPanel.GetFocusObjList());
		retList.Add(BackButtonLabel.transform.parent.gameObject);
		return retList;
	}
}
#pragma warning restore 0219, 0414
