/*
 * Shows one inventory bag item in a window that switches between a detail pane and an avatar
 * preview pane, and reports the pressed button name and a count back through a callback. Create
 * instantiates the UI object, and Init resets both tab buttons to the detail-selected state,
 * stores the item, the callback and optionally an equip site, then starts InitTask. InitTask looks
 * up the item element, enables or disables the preview button, fetches description info if none
 * was passed, fills the detail widgets and builds the focus list. OnChildClick routes "Camp" to
 * the preview, "Raw" to the details and every other name to the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アイテム詳細プレビュー
/// </summary>
public class ItemDetailPreviewWindow : UiPanelControl
{
	// フレームのテクスチャ名
	private const string NON_SELECT_SPRITE = "windowFrameBlack";
	/// <summary>
	/// DARK_SPRITE names the same texture as NON_SELECT_SPRITE, so a disabled preview button
	/// differs from an unselected one only by its gray colors and disabled collider.
	/// </summary>
	private const string SELECT_SPRITE = "windowFrameWhite";
	private const string DARK_SPRITE = "windowFrameBlack";
	// カメラの高さ
	private const int CAM_HEIGHT = 480;

	// ボタンラベルテキスト
	[SerializeField]
	private UILabel m_TitleLabel = null;
	[SerializeField]
	private UILabel m_DetailButtonLabel = null;
	[SerializeField]
	private UILabel m_PrevButtonLabel = null;
	[SerializeField]
	private UILabel m_OKButtonLabel = null;
	[SerializeField]
	private UILabel m_CancelButtonLabel = null;

	// プレビュー表示スプライト
	[SerializeField]
	private UISprite m_PrevButtonSprite = null;
	[SerializeField]
	private UISprite m_DetailButtonSprite = null;

	// プレビューRoot
	[SerializeField]
	private GameObject m_PrevRoot = null;
	// 詳細Root
	[SerializeField]
	private GameObject m_DetailRoot = null;

	// アイテム説明
	[SerializeField]
	private ItemDescPanel m_ItemDescPanel = null;
	[SerializeField]
	private DispItemBarBase m_DispItemBar = null;


	// 装備プレビュー欄
	// 背景
	[SerializeField]
	private UISprite m_BackSprite = null;
	[SerializeField]
	private AvatarPreview m_AvaPrev = null;

	// プレビュー用カメラ
	[SerializeField]
	private Camera m_PrevCamera = null;

	[SerializeField]
	private CountInput m_CountInput = null;

	// 選択時GLの色
	private readonly Color32 NON_SELECT_COLOR = new Color32( 255, 255, 255 ,255 );
	/// <summary>
	/// Alpha 80 of 255 gives the selected frame a mostly transparent green tint.
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32( 84, 255, 0, 80 );

	// アイテム情報保持
	private InventoryListResponsePacket.Bag m_Item = default(InventoryListResponsePacket.Bag);
	// アイテム.json情報
	private ItemElement m_ItemEle = null;

	// お知らせを押したときのコールバック
	private System.Action<string, int> m_CallBack = null;
	/// <summary>
	/// Zero means no site; a nonzero value is set only by the EquipSite overload of Init and makes
	/// ClickPrevButton use the site-based preview.
	/// </summary>
	private int m_EquipSite = 0;
	/// <summary>
	/// Stays null until SetFocus runs at the end of InitTask.
	/// </summary>
	private UIFocusableComponent m_FocusCom = null;

	/// <summary>
	/// Starts with the preview button unclickable and gray, the preview pane hidden and a no-op
	/// callback, so clicks before Init do nothing harmful.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// テキストを設定する
		SetText();

		// 初期設定
		m_PrevButtonSprite.GetComponent<Collider>().enabled = false;
		m_PrevButtonSprite.spriteName = DARK_SPRITE;
		m_PrevButtonSprite.color = Color.gray;
		m_PrevButtonLabel.color = Color.gray;

		// No-op placeholder so ClickDefault and OnBackKey can invoke m_CallBack before Init
		// assigns the real one.
		m_CallBack = delegate ( string res, int cnt )
		{
			return;
		};

		m_EquipSite = 0;

		m_PrevRoot.SetActive( false );
	}

	/// <summary>
	/// テキストの設定
	/// </summary>
	private void SetText()
	{
		m_DetailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STD_query_retail_make);
		m_PrevButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STD_query_preview);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STD_dialogBtn_yes);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STD_dialogBtn_no);
	}

	/// <summary>
	/// Instantiates the "ItemDetailPreviewTarget" object without calling Init, so the window keeps
	/// Awake's state and the no-op callback until an Init overload is called.
	/// </summary>
	public static ItemDetailPreviewWindow Create()
	{
		GameObject go = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ItemDetailPreviewTarget");
		return go.GetComponent<ItemDetailPreviewWindow>();
	}

	/// <summary>
	/// アイテム詳細プレビューウィンドウ
	/// 防具・アクセサリーのどちらか
	/// </summary>
	/// <param name="clickAction"></param>
	/// <param name="item"></param>
	/// <returns></returns>
	public static ItemDetailPreviewWindow Create(System.Action<string, int> clickAction, InventoryListResponsePacket.Bag item,System.Nullable<ItemDescription.ItemDescInfo> descInfo=null)
	{
		// Uses a different object name than the parameterless Create and runs Init immediately.
		GameObject go = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH,"ItemDetailPreview");
		var window = go.GetComponent<ItemDetailPreviewWindow>();
		window.Init(clickAction, item, descInfo);
		return window;
	}

	/// <summary>
	/// アイテム情報の設定
	/// </summary>
	/// <param name="item"></param>
	public void Init(System.Action<string, int> clickAction, InventoryListResponsePacket.Bag item, System.Nullable<ItemDescription.ItemDescInfo> descInfo=null)
	{
		//プレビューボタンの初期化
		m_PrevButtonSprite.spriteName = DARK_SPRITE;
		m_PrevButtonSprite.color = NON_SELECT_COLOR;
		m_DetailButtonSprite.spriteName = SELECT_SPRITE;
		m_DetailButtonSprite.color = SELECT_COLOR;
		m_DetailRoot.SetActive( true );
		m_PrevRoot.SetActive( false );

		//装備一時保持する変数に格納
		m_Item = item;

		// Count input is optional; its range is 1 to the bag's itemCount, starting at 1, e.g.
		// itemCount 5 allows choosing 1 through 5.
		if (m_CountInput != null)
		{
			m_CountInput.MaxCnt = item.itemCount;
			m_CountInput.MinCnt = 1;
			m_CountInput.NowCnt = 1;
		}

		// アイテムのコールバックを取る
		m_CallBack = clickAction;

		// The rest of setup runs as a coroutine because the description may need a network
		// request, so m_ItemEle and m_FocusCom are not yet set when Init returns.
		StartCoroutine(InitTask(descInfo));
	}


	/// <summary>
	/// アイテム情報の設定
	/// 装備花序プレビュー入り
	/// </summary>
	/// <param name="item"></param>
	/// <param name="site"></param>
	public void Init( System.Action<string, int> clickAction, InventoryListResponsePacket.Bag item, EquipSite site )
	{
		//プレビューボタンの初期化
		m_PrevButtonSprite.spriteName = DARK_SPRITE;
		m_PrevButtonSprite.color = NON_SELECT_COLOR;
		m_DetailButtonSprite.spriteName = SELECT_SPRITE;
		m_DetailButtonSprite.color = SELECT_COLOR;
		m_DetailRoot.SetActive( true );
		m_PrevRoot.SetActive( false );

		//装備一時保持する変数に格納
		m_Item = item;

		// The enum is stored as an int; a nonzero value later selects the site-based PreviewStart
		// overload.
		m_EquipSite = (int)site;

		// アイテムのコールバックを取る
		m_CallBack = clickAction;

		// No descInfo is passed, so InitTask always requests the description for this overload.
		StartCoroutine(InitTask());
	}

	IEnumerator InitTask(System.Nullable<ItemDescription.ItemDescInfo> descInfo=null)
	{
		// itemdata.jsonから中身を取ってくる
		m_ItemEle = GlobalResources.GLOBAL_RESOURCES.itemData.find( m_Item.itemNo );

		// Whether the preview can be pressed depends on the element's isPrev flag and its gender.
		SetPrevButton(m_ItemEle.isPrev);

		// 説明情報が無ければ取得する
		if (!descInfo.HasValue)
		{
			//　通信
			CommonUtilBase.CreateConnectDialog();

			// The lambda writes into the captured descInfo, so after the yield the result appears
			// in the same variable checked below.
			System.Action<ItemDescription.ItemDescInfo> requestCallback = (arg1) => descInfo = arg1;
			// Waits for the request to finish before the connect dialog is removed.
			yield return ItemDescription.SetDescription(m_Item, 0, requestCallback, false);

			CommonUtilBase.DeleteConnectDialog();
		}

		// Checked again because the request may end without calling back, leaving descInfo empty
		// and the detail widgets untouched.
		if(descInfo.HasValue)
		{
			// 詳細画面の設定
			m_DispItemBar.SetItemDescInfo( descInfo.Value, m_ItemEle );
			m_ItemDescPanel.DescText = descInfo.Value.desc;
		}

		// フォーカスを当てる。
		SetFocus();

		// 決定ボタンへフォーカスを当てる
		m_FocusCom.selectedObject = m_OKButtonLabel.transform.parent.gameObject;
	}

	/// <summary>
	/// プレビューボタンの押せるかの処理
	/// </summary>
	/// <param name="isVisible"></param>
	private void SetPrevButton(bool isVisible)
	{
		// avatarの性別を取ってきて
		int sex = NetManager.inst.mainPlayer.FieldPlayerCtrl.GetAvatar.sex_no;

		// 性別が共通か自分の性別と同じで、プレビュー可能ならボタンを押せるようにする
		if ((m_ItemEle.gender == 0 || m_ItemEle.gender == sex) && isVisible)
		{
			// Reached when gender is 0 or matches the avatar's sex_no and isVisible is true; e.g.
			// gender 2 with sex_no 1 goes to the else branch even if isVisible is true.
			m_PrevButtonSprite.GetComponent<Collider>().enabled = true;
			m_PrevButtonSprite.spriteName = NON_SELECT_SPRITE;
			m_PrevButtonSprite.color = NON_SELECT_COLOR;
			m_PrevButtonLabel.color = Color.white;
		}
		else
		{
			// それ以外はボタンを押せなくする
			m_PrevButtonSprite.GetComponent<Collider>().enabled = false;
			// Same disabled look that Awake applies.
			m_PrevButtonSprite.spriteName = DARK_SPRITE;
			m_PrevButtonSprite.color = Color.gray;
			m_PrevButtonLabel.color = Color.gray;
		}
	}

	public override void OnChildClick( GameObject component )
	{
		// Dispatches on the clicked child's GameObject name, so these strings must match the scene
		// objects.
		switch( component.name )
		{
			// プレビューを押したら
			case "Camp":
				ClickPrevButton();
				break;
			// 詳細ボタンを押したら
			case "Raw":
				ClickDetailButton();
				break;
			// OK, cancel and any other child name go to the callback together with the current
			// count.
			default:
				// 上記以外なら
				ClickDefault( component.name );
				break;
		}
	}

	/// <summary>
	/// バックキーハンドリング
	/// </summary>
	public override void OnBackKey()
	{
		// Cancel 扱い
		ClickDefault( m_CancelButtonLabel.transform.parent.gameObject.name );
	}

	/// <summary>
	/// プレビューを押したとき
	/// </summary>
	private void ClickPrevButton()
	{
		// プレビューを選択状態に
		m_PrevButtonSprite.spriteName = SELECT_SPRITE;
		m_PrevButtonSprite.color = SELECT_COLOR;

		// アイテム詳細を選択解除
		m_DetailButtonSprite.spriteName = NON_SELECT_SPRITE;
		m_DetailButtonSprite.color = NON_SELECT_COLOR;

		// 詳細を非表示に
		m_DetailRoot.SetActive( false );
		// プレビューを表示状態に
		m_PrevRoot.SetActive( true );

		// A nonzero site previews by item number and site; otherwise the whole ItemElement is
		// previewed.
		if (m_EquipSite != 0)
		{
			// アイテム番号で装備のプレビュー
			m_AvaPrev.PreviewStart(m_ItemEle.itemNo, (EquipSite)m_EquipSite);
		}
		else
		{
			// ItemElementのプレビュー
			m_AvaPrev.PreviewStart(m_ItemEle);
		}

		// Parenting under m_PrevRoot makes the avatar appear and disappear with the preview pane.
		m_AvaPrev.transform.parent = m_PrevRoot.transform;

		// 表示位置合わせとリセット
		m_AvaPrev.ResetRootPos();

		// 装備状態の初期化
		m_AvaPrev.ResetModelTransform();
		// After the model and preview camera are reset, the camera is placed at a fixed local
		// position and then fitted to the background sprite's position and scale.
		m_AvaPrev.ResetPreviewCamera();

		// プレビューカメラの位置をもとに戻す
		m_PrevCamera.transform.localPosition = new Vector3( 0, 0.7f, -2 );

		// プレビューカメラの設定
		CommonUtil.SetPreviewCameraSetting( m_PrevCamera, m_BackSprite.transform.localPosition, m_BackSprite.transform.localScale );
	}

	/// <summary>
	/// 詳細ボタンを押したとき
	/// </summary>
	private void ClickDetailButton()
	{
		// プレビューボタンを未選択状態に
		m_PrevButtonSprite.spriteName = NON_SELECT_SPRITE;
		m_PrevButtonSprite.color = NON_SELECT_COLOR;

		// アイテム詳細を選択状態に
		m_DetailButtonSprite.spriteName = SELECT_SPRITE;
		m_DetailButtonSprite.color = SELECT_COLOR;

		// 詳細表示
		m_DetailRoot.SetActive( true );
		// プレビュー非表示
		m_PrevRoot.SetActive( false );
	}

	/// <summary>
	/// デフォルトボタンを押したとき
	/// </summary>
	/// <param name="btnName"></param>
	private void ClickDefault( string btnName )
	{
		// Without a count input the callback receives 0, not 1.
		int count = 0;
		if (m_CountInput != null)
		{
			count = m_CountInput.NowCnt;
		}
		// OnBackKey also lands here with the cancel button's parent name, so the callback sees the
		// back key as a cancel press.
		m_CallBack.Invoke( btnName, count );
	}

	/// <summary>
	/// プレビュー終了
	/// </summary>
	public void PreviewEnd()
	{
		m_AvaPrev.PreviewEnd();
	}

	/// <summary>
	/// 非表示になったら
	/// </summary>
	private void OnDisable()
	{
		// Ending the preview on disable stops it whenever the window is hidden, not only when
		// PreviewEnd is called.
		m_AvaPrev.PreviewEnd();
	}

	/// <summary>
	/// OK、Noボタンひとつにして中央に配置
	/// </summary>
	public void SetOneButtonMode()
	{
		// With the cancel button hidden, the cancel-key handler in SetFocus no longer moves focus
		// to it.
		TransformExtend.SetLocalPosX( m_OKButtonLabel.transform.parent.gameObject.transform, 0f );
		m_CancelButtonLabel.transform.parent.gameObject.SetActive( false );
	}

	/// <summary>
	/// アクティブになったらフォーカスを合わせる
	/// </summary>
	void SetFocus()
	{
		// The focus list is used in LIST mode in the order GetFocusObjList returns.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LIST, this.gameObject );
		// BackKey
		m_FocusCom.onCancelKeyAction = () =>
		{
			// The cancel key only moves focus to the cancel button; it does not itself invoke the
			// callback.
			if (m_CancelButtonLabel != null && m_CancelButtonLabel.transform.parent.gameObject.activeSelf == true)
			{
				// Cancelボタンが存在時にその挙動
				m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.gameObject, false);
			}
		};
	}

	List<GameObject> GetFocusObjList()
	{
		// Order passed to CreateAndSetFocus: detail, preview, count input entries, description
		// panel entries, OK, cancel.
		var focusObjList = new List<GameObject>();

		// 詳細ボタン
		focusObjList.Add(m_DetailButtonLabel.transform.parent.gameObject);
		// プレビューボタン
		focusObjList.Add(m_PrevButtonLabel.transform.parent.gameObject);
		// 個数入力

		if (m_CountInput != null)
		{
			focusObjList.AddRange(m_CountInput.GetFocusObjList());
		}

		focusObjList.AddRange(m_ItemDescPanel.GetFocusObjList());

		// OK
		focusObjList.Add(m_OKButtonLabel.transform.parent.gameObject);
		// CancelButton
		focusObjList.Add(m_CancelButtonLabel.transform.parent.gameObject);

		return focusObjList;
	}

    /// <summary>
    /// Lets callers replace the default texts that SetText applied in Awake.
    /// </summary>
    public string OKLabelText
    {
        get { return m_OKButtonLabel.text; }
        set { m_OKButtonLabel.text = value; }
    }

    public string CancelLabelText
    {
        get { return m_CancelButtonLabel.text; }
        set { m_CancelButtonLabel.text = value; }
    }
    public string TitleLabelText
    {
        get { return m_TitleLabel.text; }
        set { m_TitleLabel.text = value; }
    }
    /// <summary>
    /// Only toggles the count input's active state; ClickDefault still reads NowCnt while it is
    /// hidden, since it checks only for null.
    /// </summary>
    public bool EnableCoutInput
    {
        get { return m_CountInput.gameObject.activeSelf; }
        set { m_CountInput.gameObject.SetActive(value); }
    }

}
