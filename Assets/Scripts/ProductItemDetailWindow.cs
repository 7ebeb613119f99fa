/*
 * Shows a product item's details in a window with two tabs: a text detail view and a 3D preview.
 * Create instantiates the UI prefab, stores the result callback and calls SetInfo. SetInfo fills
 * the labels, decides whether the item can be previewed, then calls DispUpdate to show the tab
 * chosen by dispMode. Tab clicks change dispMode and call DispUpdate again. The back button and
 * the back key both report BUTTON_SHOP_ITEM_BACK and destroy the window, and OnDestroy then ends
 * the preview.
 */
using UnityEngine;

public class ProductItemDetailWindow : UiPanelControl
{
	enum Mode
	{
		Detail,
		Preview,
	}


	#region 定数定義
	/// <summary>
	/// Sprite names DispUpdate swaps between the two tab backgrounds to mark which tab is selected.
	/// </summary>
	readonly string NON_SELECT_SPRITE = "deck_non_button";
	readonly string SELECT_SPRITE = "deck_button";
	/// <summary>
	/// SELECT_COLOR tints the active tab, and OFF_BUTTON_COLOR greys out the preview tab for items
	/// that cannot be previewed.
	/// </summary>
	readonly Color32 SELECT_COLOR = new Color32( 84, 255, 0, 80 );
	readonly Color32 OFF_BUTTON_COLOR = new Color32( 121, 121, 121, 255 );
	#endregion

	
	#region UnityEditor上で設定する変数
	[SerializeField] UILabel TitleLabel;
	[SerializeField] UILabel DetailButtonLabel;
	[SerializeField] UILabel PreviewButtonLabel;
	[SerializeField] UILabel BackButtonLabel;

	[SerializeField] UISlicedSprite DetailButtonBack;
	[SerializeField] UISlicedSprite PreviewButtonBack;

	[SerializeField]
	private GameObject PreviewButtonObj;

	// 詳細部分
	[SerializeField]
	private GameObject DetailModeObj;
	[SerializeField]
	private GameObject DetailWindow;
	
	[SerializeField]
	private UILabel ItemNameLabel;
	[SerializeField]
	private UILabel ItemEffectLabel;
	
	[SerializeField]
	private UISprite ItemTexture;
	
	[SerializeField]
	private UISprite FrameTexture;
	
	[SerializeField]
	private UILabel ItemDetailLabel;
	
	[SerializeField]
	private UIGrid RankRoot;

	// 3D部分
	[SerializeField]
	private GameObject PreviewModeObj;
	[SerializeField]
	private AvatarPreview PreviewControl;
	[SerializeField]
	private Camera PreviewCam;
	[SerializeField]
	private UISlicedSprite PreviewBack;
	#endregion
	
	#region プライベート変数
	/// <summary>
	/// Kept so DispUpdate can pass the item to PreviewStart whenever the Preview tab is shown.
	/// </summary>
	ItemElement selectEle;
	/// <summary>
	/// Called with BUTTON_SHOP_ITEM_BACK just before the window destroys itself.
	/// </summary>
	System.Action<GameConstants.WindowResult> result;
	protected ItemBarCommonParts   CommonParts;
	/// <summary>
	/// Starts on the detail tab, and SetInfo forces it back to Detail for items that cannot be
	/// previewed.
	/// </summary>
	Mode				dispMode = Mode.Detail;
	#endregion
	
	public static ProductItemDetailWindow Create( System.Action<GameConstants.WindowResult> res, ItemElement productItem )
	{
		// 下準備
		ProductItemDetailWindow ret = CommonApiBase.CreateUi("UI_ProductItemDetail", "UI_ProductItemDetail").GetComponent<ProductItemDetailWindow>();
		
		ret.result = res;
		// SetInfo runs here, right after instantiation, so the window is filled before its Start
		// runs.
		ret.SetInfo( productItem );
		return ret;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.MASTER_PRODUCT_ITEM_DETAIL );
		DetailButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.MASTER_SHOP_BUTTON_DETAIL );
		PreviewButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.MASTER_SHOP_BUTTON_PREVIEW );
		BackButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.MASTER_SHOP_BUTTON_BACK );
		
		// Puts the rank icons into the RankRoot grid through the shared item bar parts.
		CommonParts.GetRankIcon( RankRoot );
	}
	
	void Start()
	{
		// Reparented under PreviewModeObj so that switching that object on or off also shows or
		// hides the preview.
		PreviewControl.transform.parent = PreviewModeObj.transform;
		PreviewControl.ResetRootPos();
		PreviewControl.ResetModelTransform();
		PreviewControl.ResetPreviewCamera();
		
		Vector3 parentPos = transform.localPosition;
		// Turns the left edge of PreviewBack, moved 5 units inward, from centred UI units into a 0
		// to 1 viewport value; with a root width of 960, parent x 0, back x 100 and width 400 this
		// gives (0+100-200+5+480)/960 ≈ 0.401.
		float px = ( parentPos.x + PreviewBack.transform.localPosition.x - PreviewBack.transform.localScale.x / 2.0f + 5.0f + GameSystemBase.UIRootWidth / 2.0f ) / GameSystemBase.UIRootWidth;
		Vector3 scale = PreviewBack.transform.localScale;
		// Removes 5 units from each side, so a width of 400 becomes 390/960 ≈ 0.406 of the screen.
		float w = ( scale.x - 10.0f ) / GameSystemBase.UIRootWidth;
		float py = ( PreviewBack.transform.localPosition.y - scale.y * 0.58f ) / GameSystemBase.UIRootHeight + 0.5f + PreviewBack.transform.localPosition.y / GameSystemBase.UIRootHeight;
		float h = scale.y * 0.5f / GameSystemBase.UIRootHeight + 0.44f + PreviewBack.transform.localPosition.y / GameSystemBase.UIRootHeight;
		// Limits the preview camera to the computed viewport rectangle over the preview
		// background.
		PreviewCam.rect = new Rect( px, py, w, h );
		// Hidden at first; only DispUpdate in Preview mode turns it back on.
		CommonUtilBase.SetActiveRecursively( PreviewModeObj, false );
	}
	
	public void SetInfo( ItemElement ele )
	{
		selectEle = ele;

		ItemNameLabel.text = ele.jpName;
		AtlasResources.inst.SetItemSpriteAtlas( ItemTexture, ele.iconPath );
		// The frame reuses the atlas that SetItemSpriteAtlas just gave the icon.
		FrameTexture.atlas = ItemTexture.atlas;

		// 武器・装備はフレームを変える
		if( ele.itemKind == (int)ItemElement.ItemKindCategory.WEAPON || ele.itemKind == (int)ItemElement.ItemKindCategory.EQUIP )
		{
			FrameTexture.spriteName = "";
		}
		else
		{
			FrameTexture.spriteName = "";
		}

		// Cleared first so that calling SetInfo again does not pile up old effect text.
		ItemEffectLabel.text = "";
		ItemEffectLabel.text += ItemBagUIManager.ItemEffectGet( ele );

		string expText = ele.jpDescription;
		
		{
			// アイテムの日本語説明
			if( expText != string.Empty )
			{
				ItemDetailLabel.text = expText + "";
			}

			ItemInfo ii = new ItemInfo(0, ele.itemNo, 1);
			
			ItemDetailLabel.text = ItemDetailLabel.text + "" + ItemBagUIManager.ItemStatusText(ele, ii, default(ItemBagUIManager.EquipStatus), CreateWindowManager.m_inst.GetEquipElementData(), null, 0);

			// 詳細ウィンドウサイズの取得
			Vector2 textSize = ItemDetailLabel.relativeSize;
			// The rendered text height is compared with the window height minus a 10-unit margin,
			// and the window collider is enabled only when the text is taller.
			float lineHeight = textSize.y * ItemDetailLabel.transform.localScale.y;
			float windowHeight = DetailWindow.transform.localScale.y - 10.0f;
			
			// 説明文のサイズが詳細ウィンドウより小さい場合...コリジョンをOFF
			if( lineHeight <= windowHeight )
			{
				DetailWindow.GetComponent<Collider>().enabled = false;
			}
			// 説明文のサイズが詳細ウィンドウより大きい場合...コリジョンをON
			else
			{
				DetailWindow.GetComponent<Collider>().enabled = true;
			}

			CommonParts.SetInfo( ele, false );
			
			// プレビューできないアイテム
			if( ele.itemKind == (int)ItemElement.ItemKindCategory.TREASURE
				|| ele.itemKind == (int)ItemElement.ItemKindCategory.XP_UP_ITEM
				|| ele.itemKind == (int)ItemElement.ItemKindCategory.COMPETITION
				|| ele.itemKind == (int)ItemElement.ItemKindCategory.RESOURCES
				|| ( ele.itemKind == (int)ItemElement.ItemKindCategory.APPEAR
					&& ( ele.itemsubKind == (int)ItemElement.ItemSubKindCategory.TICKET_SD
						|| ele.itemsubKind == (int)ItemElement.ItemSubKindCategory.TICKET_SKIN ) ) )
			{
				// Items that cannot be previewed are pinned to Detail mode, and the preview tab
				// loses its collider and is greyed out.
				dispMode = Mode.Detail;
				PreviewButtonObj.GetComponent<Collider>().enabled = false;
				
				PreviewButtonBack.color = OFF_BUTTON_COLOR;
				PreviewButtonLabel.color = OFF_BUTTON_COLOR;
			}
			else
			{
				PreviewButtonObj.GetComponent<Collider>().enabled = true;
				PreviewButtonBack.color = Color.white;
				PreviewButtonLabel.color = Color.white;
			}
		}

		DispUpdate();
	}

	private void DispUpdate()
	{
		// Each mode colours and swaps the sprites of both tabs and shows only its own content
		// root; choosing Preview calls PreviewStart again on every click.
		switch( dispMode )
		{
			case Mode.Detail:
				DetailButtonBack.color = SELECT_COLOR;
				DetailButtonBack.spriteName = SELECT_SPRITE;
				PreviewButtonBack.color = Color.white;
				PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
				CommonUtilBase.SetActiveRecursively( DetailModeObj, true );
				CommonUtilBase.SetActiveRecursively( PreviewModeObj, false );
				break;
			case Mode.Preview:
				DetailButtonBack.color = Color.white;
				DetailButtonBack.spriteName = NON_SELECT_SPRITE;
				PreviewButtonBack.color = SELECT_COLOR;
				PreviewButtonBack.spriteName = SELECT_SPRITE;
				CommonUtilBase.SetActiveRecursively( DetailModeObj, false );
				CommonUtilBase.SetActiveRecursively( PreviewModeObj, true );
				PreviewControl.PreviewStart( selectEle );
				break;
		}
	}
	
	private void OnDestroy()
	{
		// Runs however the window closes, so the preview always gets its PreviewEnd call.
		PreviewControl.PreviewEnd();
	}
	
	#region イベント受付関数
	public override void OnChildClick( GameObject component )
	{
		// Buttons are told apart by the name of the child GameObject that was clicked.
		if(component.name == "BackButton")
		{

			result( GameConstants.WindowResult.BUTTON_SHOP_ITEM_BACK );
			Destroy(gameObject);
		}
		else if(component.name == "PreviewButton")
		{
			dispMode = Mode.Preview;
			DispUpdate();
		}
		else if(component.name == "DetailButton")
		{
			dispMode = Mode.Detail;
			DispUpdate();
		}
	}
	
	/// <summary>
	/// バックキーが押された際のイベント処理。
	/// </summary>
	public override void OnBackKey()
	{
		result( GameConstants.WindowResult.BUTTON_SHOP_ITEM_BACK );
		// Unlike the back button, which uses Destroy and is removed at the end of the frame, this
		// removes the window at once.
		DestroyImmediate(gameObject);
	}
	#endregion
}
