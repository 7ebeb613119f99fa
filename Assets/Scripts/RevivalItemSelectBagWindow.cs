/*
 * Shows a scrollable list of bag items, shows the details of the selected one, and reports the
 * choice through a callback. Create instantiates the prefab, then Init stores the items, the
 * preselected entry and the callback. Start builds one bar per item, selects the initial entry and
 * registers the bars for focus navigation. Bars report clicks back through SelectExec, which
 * updates the highlight and the detail pane. Use passes the selection to the callback; close and
 * back pass null, and the window then destroys itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RevivalItemSelectBagWindow : UiPanelControl
{
	[SerializeField]
	private UILabel BagTitleLabel = null;
	[SerializeField]
	private UILabel CloseButtonLabel = null;
	[SerializeField]
	private UIGrid m_Grid = null;
	[SerializeField]
	private UIDraggablePanel m_ParentDraggablePanel = null;
	[SerializeField]
	private UILabel DetailTitleLabel = null;
	[SerializeField]
	private UILabel EnterButtonLabel = null;


	[SerializeField]
	private UILabel ItemDetailLabel = null;
	[SerializeField]
	private UILabel ItemNameLabel = null;
	[SerializeField]
	private UISprite ItemTexture = null;
	[SerializeField]
	private UIPanel DetailParentPanel = null;
	[SerializeField]
	private GameObject DetailWindowObj = null;
	[SerializeField]
	private UISprite FrameTexture;

	private List<RevivalItemBar> barList = null;
	private GameObject barPrefab;

	private InventoryListResponsePacket.Bag[] revivalItems;
	private InventoryListResponsePacket.Bag? selectItem;

	private RevivalItemUseDialog dialog;

	//結果
	private Action<InventoryListResponsePacket.Bag?> result;

	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// Matches the name of SelectExec and is handed to each bar with this object, so renaming that
	/// method means changing this string too.
	/// </summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	private readonly Vector3 DEFAULT_PANEL_POS = new Vector3( -12.5f, -55, 0 );
	private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4( 0f, 0f, 450, 320 );

	public enum Mode
	{
		Normal,		//通常
		Revival		//仕切り直し
	}

	private Mode numMode;

	/// <summary>
	/// 表示生成系
	/// </summary>
	public static RevivalItemSelectBagWindow Create( Action<InventoryListResponsePacket.Bag?> res, InventoryListResponsePacket.Bag[] in_revivalItems,
												InventoryListResponsePacket.Bag? in_selectItem, RevivalItemUseDialog in_dialog, Mode mode )
	{
		// Unity runs Awake while instantiating, before Init, so Awake cannot use the item array;
		// Start runs later, after the fields below are set.
		RevivalItemSelectBagWindow obj = CommonApiBase.CreateUi( GameConstants.STATIC_UI_ROOT_PATH, "RevivalItemSelectBagWindow" ).GetComponent<RevivalItemSelectBagWindow>();
		obj.Init( res, in_revivalItems, in_selectItem );
		obj.dialog = in_dialog;
		obj.numMode = mode;


		return obj;
	}

	private void Init( Action<InventoryListResponsePacket.Bag?> res, InventoryListResponsePacket.Bag[] in_revivalItems, InventoryListResponsePacket.Bag? in_selectItem )
	{
		result = res;
		EnterButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.TYPE_RESERVE_USE_BAG_EXIT );
		CloseButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.TYPE_CANCEL );
		DetailTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.TYPE_RESERVE_SELECT_ITEM );
		revivalItems = in_revivalItems;
		selectItem = in_selectItem;


		BagTitleLabel.text = StringTable.GetStringTable( StringTable.TableData.TYPE_ITEM_HEADER02 );
	}

	protected override void Awake()
	{
		base.Awake();

		barList = new List<RevivalItemBar>();


		barPrefab = (GameObject)Resources.Load( "Prefabs/Dialogs/UI_DIALOG_REVIVALITEM_ELEMENT" );

		// barList is still empty here, so focus first covers only the two buttons; Start replaces
		// the parts once the bars exist.
		SetFocus();

	}

	private void Start()
	{
		if ( barPrefab != null )
		{
			for ( int i = 0; i < revivalItems.Length; i++ )
			{
				InventoryListResponsePacket.Bag bag = revivalItems[i];
				GameObject barObj = ChatWindowExec.CreatePreUI( barPrefab, m_Grid.transform );
				if ( barObj == null )
				{
					continue;
				}
				UIDragPanelContents barDraggableComp = barObj.AddComponent<UIDragPanelContents>();
				RevivalItemBar barComp = barObj.GetComponent<RevivalItemBar>();
				//コンポーネント情報
				barComp.SetInfo( this.gameObject, this.SELECT_METHOD_NAME, bag );
				barList.Add( barComp );


				barDraggableComp.draggablePanel = m_ParentDraggablePanel;
				//初回
				if ( !selectItem.HasValue || ( selectItem.HasValue && selectItem.Value.itemUniqueNo == bag.itemUniqueNo ) )
				{

					SelectExec( bag );
				}

			}

		}

		m_Grid.Reposition();

		m_FocusCom.SetParts( GetFocusObjList(), true );
	}

	private void Update()
	{
		// In Revival mode, once the owning dialog is destroyed, Unity's null check succeeds and
		// the window closes without invoking the callback.
		if ( this.numMode == Mode.Revival )
		{
			if ( null == this.dialog )
			{
				Destroy( this.gameObject );
				return;
			}
		}
	}

	private void SelectExec( InventoryListResponsePacket.Bag inBag )
	{
		selectItem = inBag;
		foreach ( RevivalItemBar barComp in barList )
		{
			barComp.BackColorCheck( inBag.itemUniqueNo );
		}

		SetDetailInfo();
	}

	private void SetDetailInfo()
	{

		// Requires selectItem to have a value; every caller sets it just before.
		ItemElement data = GlobalResources.GLOBAL_RESOURCES.itemData.find( selectItem.Value.itemNo );
		string detailText = string.Empty;
		string description = data.jpDescription;
		// A non-empty description gets an extra newline, so a blank line separates it from the
		// status text. An empty one leaves only the newline added below.
		if ( description != string.Empty )
		{
			detailText = description + "\n";
		}
		else
		{
			detailText = description;
		}
		string statusText = ItemBagUIManager.ItemStatusText( data, null, null, null, null );
		detailText = detailText + "\n" + statusText;

		ItemNameLabel.text = data.jpName;
		//画像挿入
		AtlasResources.inst.SetItemSpriteAtlas( ItemTexture, data.iconPath );

		FrameTexture.atlas = ItemTexture.atlas;
		//詳細マス設定
		ItemDetailLabel.text = detailText;
		//無条件で再度枠を表示しなおす
		DetailParentPanel.transform.localPosition = DEFAULT_PANEL_POS;
		//スクロールパネルの縦幅調整
		DetailParentPanel.clipRange = DEFAULT_PANEL_CLIPRANGE;

		//文字が枠に収まらない時だけドラッグ可能にする
		Vector2 baseSize = ItemDetailLabel.relativeSize;
		float nowHeight = baseSize.y * ItemDetailLabel.transform.localScale.y;
		float detailHeight = DetailWindowObj.transform.localScale.y;
		// Example: label height 5 × scale 24 = 120 against a window height of 100 gives 120 > 90,
		// so the collider is enabled and dragging works.
		if ( nowHeight > detailHeight - 10.0f )
		{
			DetailWindowObj.GetComponent<Collider>().enabled = true;
		}
		else
		{
			DetailWindowObj.GetComponent<Collider>().enabled = false;
		}
	}

	// ボタンイベントハンドラ
	public override void OnChildClick( GameObject component )
	{
		string name = component.name;
		//選択時
		if ( name == "UseButton" )
		{
			// Passes whatever is selected, which is null only if nothing was ever selected.
			result( selectItem );
			Destroy( this.gameObject );
		}
		else if ( name == "CloseButton" )
		{
			result( null );
			Destroy( this.gameObject );
		}
	}

	public override void OnBackKey()
	{
		result( null );
		Destroy( this.gameObject );
	}

	/// <summary>
	/// 独自で新しいフォーカスコンポーネントを作って制御を奪う
	/// </summary>
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Normal, this.gameObject );
	}

	//フォーカスオブジェクトをリストでかえす。
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();

		foreach ( RevivalItemBar barComp in barList )
		{
			list.Add( barComp.gameObject );
		}

		//使用ボタンとバッグ閉じるボタン
		list.Add( CloseButtonLabel.transform.parent.gameObject );
		// The labels sit under their buttons, so the parents are the focusable objects; bars come
		// first, then close, then use.
		list.Add( EnterButtonLabel.transform.parent.gameObject );

		return list;
	}
}
