/*
 * Drives the stat-allocation window, where spare status points are spread across five stat bars
 * (STR, INT, VIT, MEN, DEX) before being confirmed or cancelled. The window manager must be set
 * with SetMane before the first Start and Update, since label text and the tutorial checks read
 * it, and SetStatus and SetStatusPt then load the current values. Each frame, Update compares the
 * remaining points with the starting points to show or hide the OK button. OK sends the old stats,
 * the new bar values and the remaining points to the manager. Cancel restores the starting points
 * and returns to the main window.
 */
using UnityEngine;
using System.Collections.Generic;

public class StatusUpWindow : StatusUpWindowBase
{
	[SerializeField]
	StatusUpBar m_STRBar;	// STR 値増減
	[SerializeField]
	StatusUpBar m_VITBar;	// VIT 値増減
	[SerializeField]
	StatusUpBar m_INTBar;	// INT 値増減
	[SerializeField]
	StatusUpBar m_MENBar;	// MEN 値増減
	[SerializeField]
	StatusUpBar m_DEXBar;	// DEX 値増減
	[SerializeField]
	GameObject m_OKButton;	// OK ボタン
	[SerializeField]
	GameObject m_descObj;	// 説明ウィンドウ


	StatusWindowManager m_Mane;			// ウィンドウマネージャ

	GameObject			m_StatusPtObj;	// ポイント値オブジェクト
	/// <summary>
	/// Starting point total; Update compares currentStatusPt against it to decide whether anything
	/// has been spent.
	/// </summary>
	short				m_OriginStatusPt;	// 変更前ポイント
	/// <summary>
	/// Stats as given to SetStatus; ClickOK passes them to the manager as the before-values.
	/// </summary>
	StatusMainWindow.StatusValue m_Status;	// 変更前ステータス値

	/// <summary>
	/// At most one tutorial finger exists at a time; it is parented to this window and destroyed
	/// when OK or cancel is clicked during the confirmation step.
	/// </summary>
	GameObject guideFingerObj = null;	// 誘導指格納用

	// フォーカス制御用コンポーネント
	UIFocusableComponent m_FocusCom = null;

	/// <summary>
	/// 予め子供のラベルを取っておく
	/// </summary>
	#region 予め子供のラベルを取っておく
	[SerializeField]
	UILabel	m_TitleLabel;
	[SerializeField]
	UILabel	m_MsgLabel;
	[SerializeField]
	UILabel	m_OKLabel;
	[SerializeField]
	UILabel m_CancelLabel;
	[SerializeField]
	UILabel	m_StatusPtLabel;
	// パラメータ名
	[SerializeField]
	UILabel	m_STRLabel;
	[SerializeField]
	UILabel	m_VITLabel;
	[SerializeField]
	UILabel	m_INTLabel;
	[SerializeField]
	UILabel	m_MENLabel;
	[SerializeField]
	UILabel	m_DEXLabel;
	// 説明
	[SerializeField]
	UILabel	m_descSTRLabel;
	[SerializeField]
	UILabel	m_descVITLabel;
	[SerializeField]
	UILabel	m_descINTLabel;
	[SerializeField]
	UILabel	m_descMENLabel;
	[SerializeField]
	UILabel	m_descDEXLabel;
	#endregion

	public StatusUpWindow()
	{
	}

	protected override void Awake()
	{
		base.Awake();

		// Bar order here (STR, INT, VIT, MEN, DEX) matches the order used for the focus links and
		// for SetStatus.
		m_BarList = new List<StatusUpBar>();
		m_BarList.Add( m_STRBar );
		m_BarList.Add( m_INTBar );
		m_BarList.Add( m_VITBar );
		m_BarList.Add( m_MENBar );
		m_BarList.Add( m_DEXBar );

		m_STRBar.StUpWindow = this;
		m_VITBar.StUpWindow = this;
		m_INTBar.StUpWindow = this;
		m_MENBar.StUpWindow = this;
		m_DEXBar.StUpWindow = this;

		// A missing "STATUS_POINT" child makes Find return null, and reading .gameObject then
		// throws, so the prefab must contain it.
		m_StatusPtObj = transform.Find( "STATUS_POINT" ).gameObject;

		// フォーカスオブジェクトの設定
		SetFocus();
	}

	void SetLabelText()
	{
		// Reads the manager's text table, so m_Mane must already be set when Start calls this.
		m_TitleLabel.text = m_Mane.m_TextDict[1];
		m_MsgLabel.text = m_Mane.m_TextDict[8];
		m_OKLabel.text = m_Mane.m_TextDict[9];
		m_CancelLabel.text = m_Mane.m_TextDict[5];
		m_StatusPtLabel.text = m_Mane.m_TextDict[0];

		m_STRLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_UP_STR);
		m_VITLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_UP_VIT);
		m_INTLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_UP_INT);
		m_MENLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_UP_MEN);
		m_DEXLabel.text = StringTable.GetStringTable(StringTable.TableData.STATUS_UP_DEX);

		string commonLink = "";
		m_descSTRLabel.text = commonLink + StringTable.GetStringTable(StringTable.TableData.STATUS_UP_STR_DESC);
		m_descINTLabel.text = commonLink + StringTable.GetStringTable(StringTable.TableData.STATUS_UP_INT_DESC);
		m_descVITLabel.text = commonLink + StringTable.GetStringTable(StringTable.TableData.STATUS_UP_VIT_DESC);
		m_descMENLabel.text = commonLink + StringTable.GetStringTable(StringTable.TableData.STATUS_UP_MEN_DESC);
		m_descDEXLabel.text = commonLink + StringTable.GetStringTable(StringTable.TableData.STATUS_UP_DEX_DESC);
	}

	void Start()
	{
		SetLabelText();

		// パラメータ上限設定.
		int cap = 150;
		ConstElement val = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.STATUS_PARAM_CAP);
		if (val != null) {
			// A constant-table entry takes priority over the reincarnation bonus; its first value
			// must parse as an integer or int.Parse throws.
			cap = int.Parse(val.value[0]);
		} else {
			// With no constant entry, the cap comes from the bonus for the player's reincarnation
			// count; if neither is found, the cap stays 150.
			ReincarnationBonusElement param = GlobalResources.GLOBAL_RESOURCES.reincarnationBonusData.find(PlayerController.inst.playerStatus.reincarnationCount);
			if (param != null) {
				cap = param.status_add_point_max;
			}
		}
		STATUS_CAP = cap;
	}

	void Update()
	{
		// 値に変更があるときだけ「OKボタン」を有効化する.
		if (m_OKButton.activeSelf)
		{
			// Once every spent point is given back (for example 5 at the start, 3 after two
			// increases, then 5 again), OK is hidden again.
			if (currentStatusPt == m_OriginStatusPt)
			{
				CommonUtilBase.SetActiveRecursively(m_OKButton, false);
			}
		}
		else if (currentStatusPt < m_OriginStatusPt)
		{
			// OK appears only while fewer points remain than at the start; e.g. starting at 5,
			// spending one point leaves 4 and shows it.
			CommonUtilBase.SetActiveRecursively(m_OKButton, true);
		}

		// 振り分け完了していれば誘導の指を出す
		if (m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.CONFIRMATION &&
			currentStatusPt <= 0)
		{
			// Called every frame while the condition holds; the null check inside keeps it to one
			// finger.
			CreateTutorialGuideFinger();
		}
	}

	void CreateTutorialGuideFinger()
	{
		if( !guideFingerObj )
		{
			guideFingerObj = TutorialGuideCreate.CreateTapGuide(
				new Vector3(  120f, -48f, -100f ),
				1.0f,
				0.8f,
				0.0f,
				null,
				m_OKButton.gameObject );
			// Parenting makes the finger follow the window and disappear with it.
			guideFingerObj.transform.parent = transform;
		}
	}

	public override void OnChildClick(GameObject component)
	{
		// Dispatches on the clicked child's name; a null name or any name not listed does nothing.
		string strName	= component.name;
		if (strName != null)
		{
			if (strName == "MinusButton")
			{
				ClickOK();
			}
			else if (strName == "PlusButton")
			{
				ClickCancel();
			}
			else if (strName == "ShowDescObj")
			{
				ClickDescIcon();
			}
			else if (strName == "HideDescObj")
			{
				ClickDescObj();
			}
		}
	}

	public override void OnBackKey()
	{
		// While the description panel is open, back only closes that panel and does not leave the
		// window.
		if (m_descObj.activeSelf)
		{
			ClickDescObj();
			return;
		}

		ClickCancel();
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	void ClickOK()
	{
		// ステータス値設定
		StatusMainWindow.StatusValue nextStatus = new StatusMainWindow.StatusValue();
		// Each bar's own value becomes the proposed new stat; the pending point total is passed
		// separately below.
		nextStatus.STR = m_STRBar.m_statusPtValue;
		nextStatus.INT = m_INTBar.m_statusPtValue;
		nextStatus.VIT = m_VITBar.m_statusPtValue;
		nextStatus.MEN = m_MENBar.m_statusPtValue;
		nextStatus.DEX = m_DEXBar.m_statusPtValue;

		// The key is per player number; clearing it also removes the LevelUp menu icon, and both
		// OK and cancel do this.
		string statusKey = "MaxStatus" + NetManager.inst.mainPlayer.playerNo;
		if ( PlayerPrefs.HasKey( statusKey ) )
		{
			PlayerPrefs.DeleteKey( statusKey );

			// メニューアイコンの削除
			MenuIconExec.DeleteIcon( MenuIconDatas.IconKind.LevelUp );
		}

		if ( m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.CONFIRMATION )
		{
			// Confirming during the tutorial advances it to the reflection step.
			m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.REFLECTION;

			if( guideFingerObj )
			{
				Destroy( guideFingerObj );
			}
		}

		// メインウィンドウに変更後のステータス値渡して動的に再設定
		m_Mane.ChangeSimulate( m_Status, nextStatus, currentStatusPt );
	}

	/// <summary>
	/// キャンセルボタン
	/// </summary>
	void ClickCancel()
	{
		// Same per-player key cleanup as ClickOK, so the level-up icon is cleared whether the
		// player confirms or cancels.
		string statusKey = "MaxStatus" + NetManager.inst.mainPlayer.playerNo;
		if ( PlayerPrefs.HasKey( statusKey ) )
		{
			PlayerPrefs.DeleteKey( statusKey );

			// メニューアイコンの削除
			MenuIconExec.DeleteIcon( MenuIconDatas.IconKind.LevelUp );
		}

		// 元に戻して自分を消す
		currentStatusPt	= m_OriginStatusPt;

		if ( m_Mane.tutorialState == StatusWindowManager.TUTORIAL_STATE.CONFIRMATION )
		{
			// Cancelling during the confirmation step sends the tutorial back to the allocation
			// step.
			m_Mane.tutorialState = StatusWindowManager.TUTORIAL_STATE.STATUS_UP;

			if( guideFingerObj )
			{
				Destroy( guideFingerObj );
			}
		}

		m_Mane.ChangeMain();
	}

	/// <summary>
	/// 説明ウィンドウに移行する
	/// </summary>
	void ClickDescIcon()
	{
		// The point display's parent is hidden while the description is shown; ClickDescObj
		// reverses each step here.
		m_StatusPtObj.transform.parent.gameObject.SetActive( false );
		m_descObj.SetActive( true );
		for (int i = 0; i < m_BarList.Count; ++i)
		{
			m_BarList[i].FontOff();
		}
	}

	/// <summary>
	/// 説明ウィンドウを消去する
	/// </summary>
	void ClickDescObj()
	{
		m_StatusPtObj.transform.parent.gameObject.SetActive( true );
		m_descObj.SetActive( false );
		for (int i = 0; i < m_BarList.Count; ++i)
		{
			m_BarList[i].FontOn();
		}
	}

	/// <summary>
	/// 初期値を設定する
	/// </summary>
	public void SetStatusPt( short in_StPt )
	{
		// 現在と変更前の値を設定
		currentStatusPt	= m_OriginStatusPt = in_StPt;
		// Setting both values to the same number keeps OK hidden until a point is spent;
		// m_StatusPtObj is assigned in Awake, so this must run after it.
		m_StatusPtObj.GetComponent<UILabel>().text = currentStatusPt.ToString();
	}

	/// <summary>
	/// ウィンドウマネージャを設定する
	/// </summary>
	public void SetMane( StatusWindowManager in_Mane )
	{
		m_Mane	= in_Mane;
	}

	/// <summary>
	/// ステータスを反映する
	/// </summary>
	public void SetStatus( StatusMainWindow.StatusValue in_Status )
	{
		m_Status	= in_Status;
		// Each bar gets its current stat value together with 0.
		m_STRBar.SetValue(m_Status.STR, 0);
		m_INTBar.SetValue(m_Status.INT, 0);
		m_VITBar.SetValue(m_Status.VIT, 0);
		m_MENBar.SetValue(m_Status.MEN, 0);
		m_DEXBar.SetValue(m_Status.DEX, 0);
	}

	/// <summary>
	/// メインステータスを更新する
	/// </summary>
	public override void UpdateStatusPt()
	{
		// 現在のステータスポイントを更新する
		m_StatusPtObj.GetComponent<UILabel>().text = currentStatusPt.ToString();

		// At zero remaining points every plus button is switched off so nothing more can be added;
		// any other value switches them all back on.
		if ( currentStatusPt == 0 )
		{
			AllOffPlusButton();
		}
		else
		{
			AllOnPlusButton();
		}
	}

	void OnEnable()
	{
		// Every time the window is enabled it starts with OK hidden and the description closed,
		// whatever state it was left in.
		CommonUtilBase.SetActiveRecursively( m_OKButton, false );
		m_descObj.SetActive( false );
	}

	/// <summary>
	/// フォーカスオブジェクトの設定
	/// </summary>
	void SetFocus()
	{
		// 関連付けられたオブジェクトをフォーカス可能にする
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.SELECT_BY_HORIZONTAL_VERTICAL_BUTTON_COMMAND,
			gameObject );

		// コンポーネントの生成
		UIFocusableComponent focus = m_FocusCom;

		// デフォルト動作を無効化
		focus.disableDefaultMove = true;

		// 無効化されているオブジェクトも移動対象にする
		focus.enableDisabledColMove = true;

		// 「CancelButtonLabel」の親のMenuButtonにキャンセルボタン用の機能を設定
		focus.SetCancelButtonChange( m_CancelLabel.transform.parent.gameObject );

		// オブジェクト間の移動を設定
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_STRBar.PlusButtonObj, m_CancelLabel.transform.parent.gameObject, m_INTBar.PlusButtonObj, m_STRBar.MinusButtonObj, m_STRBar.MinusButtonObj));
		// Each link lists an item, its two neighbours along its column, then the same partner
		// twice for the remaining directions. The plus column runs STR, INT, VIT, MEN, DEX, cancel
		// and wraps to STR. The minus column runs the same way through OK.
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_STRBar.MinusButtonObj, m_OKButton, m_INTBar.MinusButtonObj, m_STRBar.PlusButtonObj, m_STRBar.PlusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_INTBar.PlusButtonObj, m_STRBar.PlusButtonObj, m_VITBar.PlusButtonObj, m_INTBar.MinusButtonObj, m_INTBar.MinusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_INTBar.MinusButtonObj, m_STRBar.MinusButtonObj, m_VITBar.MinusButtonObj, m_INTBar.PlusButtonObj, m_INTBar.PlusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_VITBar.PlusButtonObj, m_INTBar.PlusButtonObj, m_MENBar.PlusButtonObj, m_VITBar.MinusButtonObj, m_VITBar.MinusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_VITBar.MinusButtonObj, m_INTBar.MinusButtonObj, m_MENBar.MinusButtonObj, m_VITBar.PlusButtonObj, m_VITBar.PlusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_MENBar.PlusButtonObj, m_VITBar.PlusButtonObj, m_DEXBar.PlusButtonObj, m_MENBar.MinusButtonObj, m_MENBar.MinusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_MENBar.MinusButtonObj, m_VITBar.MinusButtonObj, m_DEXBar.MinusButtonObj, m_MENBar.PlusButtonObj, m_MENBar.PlusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_DEXBar.PlusButtonObj, m_MENBar.PlusButtonObj, m_CancelLabel.transform.parent.gameObject, m_DEXBar.MinusButtonObj, m_DEXBar.MinusButtonObj));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_DEXBar.MinusButtonObj, m_MENBar.MinusButtonObj, m_OKButton, m_DEXBar.PlusButtonObj, m_DEXBar.PlusButtonObj));
		// OK and cancel point at each other as partners, matching the way each plus button pairs
		// with its own minus button.
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_OKButton, m_DEXBar.MinusButtonObj, m_STRBar.MinusButtonObj, m_CancelLabel.transform.parent.gameObject, m_CancelLabel.transform.parent.gameObject));
		focus.AddItemLinkElem(new UIFocusableItemLinkElem(m_CancelLabel.transform.parent.gameObject, m_DEXBar.PlusButtonObj, m_STRBar.PlusButtonObj, m_OKButton, m_OKButton));
	}

	/// <summary>
	/// フォーカス可能なオブジェクトを列挙したリストを返す
	/// </summary>
	List<GameObject> GetFocusObjList()
	{
		// Holds the same twelve objects that SetFocus links: two buttons per bar, then OK and
		// cancel's parent.
		List<GameObject> objList = new List<GameObject>();
		objList.Add(m_STRBar.PlusButtonObj);
		objList.Add(m_STRBar.MinusButtonObj);
		objList.Add(m_INTBar.PlusButtonObj);
		objList.Add(m_INTBar.MinusButtonObj);
		objList.Add(m_VITBar.PlusButtonObj);
		objList.Add(m_VITBar.MinusButtonObj);
		objList.Add(m_MENBar.PlusButtonObj);
		objList.Add(m_MENBar.MinusButtonObj);
		objList.Add(m_DEXBar.PlusButtonObj);
		objList.Add(m_DEXBar.MinusButtonObj);
		objList.Add(m_OKButton);
		objList.Add(m_CancelLabel.transform.parent.gameObject);

		return objList;
	}
}
