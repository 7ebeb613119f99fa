//================================================================================
//! @file	$$safeitemname$$
//! @brief	パッドコンフィグウィンドウ(コントロール設定 パッド)
//! @date	2014/09/25
//================================================================================
#region  ## using句 ##
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#endregion

//================================================================================
//! @class	$$safeitemname$$
//! @brief	パッドコンフィグウィンドウ
//================================================================================
///  パッドコンフィグウィンドウクラス
public class OptionPadConfigWindow : UiPanelControl
{
	//==================================
	//! @enum   Type
	//! @brief  PadConfigPanelの順番
	//==================================
	private	enum Type
	{
		/// <summary>
		/// Shows one of four pad-binding panels (basic, move, camera, shortcut) and a shared
		/// confirm dialog, all created from prefabs the first time the window is enabled. Each Type
		/// value doubles as an index into a_pad_cfg_path and a_pad_cfg_objects, so change_panel
		/// turns on only the panel at that index. curCtrlType and curConfigPanel track the visible
		/// panel. enableConfirm uses curConfigPanel to pass the selected function and key into the
		/// dialog and to copy the key back when it closes. Clicks, the back key and the dialog's
		/// Yes/No answers switch or close panels, and closing sets Owner.closePadConfig. Focus
		/// covers this window's child colliders; a DEC press passes focus to the current panel.
		/// </summary>
		Basic,
		Move,
		Camera,
		Shortcut,
		/// <summary>
		/// HideAll is 4, equal to the number of prefab paths, so it indexes no panel and
		/// change_panel switches every panel off.
		/// </summary>
		HideAll,
		
		MAX,
	}
	
	#region		## Unity上の変数 ##
	/// < 左側のタイトルのラベル(基本操作) >
	[SerializeField] private UILabel m_LeftTitleLabel = null;
	/// < 右側のタイトルのラベル(なし) >
	[SerializeField] private UILabel m_RightTitleLabel = null;
	
	/// < 左部分のWindowを表示する時のボタンのラベル >
	[SerializeField] private UILabel m_ControlButtonLabel = null;
	/// < 決定ボタン(共通) >
	[SerializeField] private UILabel m_EnterButtonLabel = null;
	/// < 戻るボタン(共通) >
	[SerializeField] private UILabel m_ActionButtonLabel = null;
	/// < デフォルトボタン(共通) >
	[SerializeField] private UILabel m_DefaultButtonLabel = null;
	#endregion
	
	#region		## メンバー変数 ##
	/// < このUIを保持しているオブジェクト >
	private OptionControlSettingWindow owner = null;
	
	/// < 確認ダイアログのオブジェクト >
	private GameObject confirm_dlg_obj = null;
	/// < 確認ダイアログのePadConfigConfirm >
	private PadConfigConfirm confirmCom = null;
	
	/// < 基本、移動、カメラ、ショートカット処理用オブジェクトの配列格納先 >
	private GameObject[] a_pad_cfg_objects = null;
	/// < 基本、移動、カメラ、ショートカット処理用オブジェクトに付けたePadConfigPanel >
	private PadConfigPanel curConfigPanel = null;
	/// < 基本、移動、カメラ、ショートカット処理用オブジェクトのプレハブパス配列 >
	private string[] a_pad_cfg_path = {
		"Prefab/UI/OptionWindow/PadConfig_BasicPanel",
		"Prefab/UI/OptionWindow/PadConfig_MovePanel",
		"Prefab/UI/OptionWindow/PadConfig_CameraPanel",
		"Prefab/UI/OptionWindow/PadConfig_ShortcutPanel",
	};
	
	/// < 現在のコントロール設定ウィンドウの種類 >
	private Type curCtrlType = Type.HideAll;
	
	/// < ボタンのフォーカスを管理 >
	private UIFocusableComponent focusCom = null;
	
	/// < 最初にセットしたオブジェクトを動かすために一度オンにするかを管理 >
	private bool b_isEnableOnce = false;
	#endregion
	
	#region		## プロパティ ##
	/// < このUIを保持しているオブジェクトのgetter/setter >
	public OptionControlSettingWindow Owner
	{
		get { return this.owner; }
		set { this.owner = value; }
	}
	
	/// < フォーカス >
	public UIFocusableComponent FocusCom{	get{ return focusCom; } }
	
	/// <summary>
	/// 表示setter
	/// </summary>
	public bool Enable
	{
		set
		{
			// Activity is set before creating or switching panels, so the whole window follows
			// value even when the panels already exist.
			CommonUtilBase.SetActiveRecursively( gameObject , value );
			
			// Runs only on the first enable, because b_isEnableOnce then stays true: a local z of
			// 0 becomes -15 once and is never offset again.
			if( false == b_isEnableOnce && true == value )
			{
				Vector3 work = transform.localPosition;
				// チラつき防止するためにオフセットして待機する
				work.z -= padCfgPanelOffset;
				transform.localPosition = work;
				b_isEnableOnce = true;
			}
			if( true == value )
			{
				// 未生成の場合は生成し、基本設定パネルを表示する
				if( null == a_pad_cfg_objects )
				{
					create_panels();
				}
				change_panel(Type.Basic);
			}
			// Runs when hiding too, so focus is requested for this window's focus component on
			// every change as long as it exists.
			ChangeFocus();
		}
	}
	
	/// < パネル初期化位置に動かすのに使用する定数 >
	static public int	padCfgPanelOffset
	{
		// Fixed at 15; it is public and static, and here it is used only for the one-time z shift
		// in Enable.
		get { return 15; }
	}
	
	/// < 現在使用中のPanel >
	private GameObject	curCtrlPanel
	{
		get
		{
			// Returns null before the panels exist and for HideAll, since index 4 is not less than
			// the array length of 4.
			if( null != a_pad_cfg_objects )
			{
				if( (int)curCtrlType < a_pad_cfg_objects.Length )
				{
					return a_pad_cfg_objects[ (int)curCtrlType ];
				}
			}
			return null;
		}
	}
	
	/// <summary>
	/// 確認ダイアログのオンオフ setter
	/// </summary>
	public bool enableConfirm
	{
		set
		{
			// Does nothing until create_panels has made the dialog. The call there comes before
			// confirmCom is assigned, so at that point it only hides the dialog and re-enables
			// this window's child colliders.
			if( confirm_dlg_obj == null ) return;
			
			CommonUtilBase.SetActiveRecursively( confirm_dlg_obj , value );
			
			if( null != curConfigPanel && null != confirmCom )
			{
				if( true == value )
				{
					// 確認ダイアログに現在の設定内容を渡す
					confirmCom.curFuncText   = curConfigPanel.curFuncText;
					confirmCom.curButtonText = curConfigPanel.keyText;
					confirmCom.selFunction   = curConfigPanel.curFunction;
				}
				else
				{
					curConfigPanel.keyText = confirmCom.curButtonText;
				}
			}
			// Colliders on this window's direct children are off while the dialog is shown, so the
			// buttons behind it cannot be clicked.
			collsion_change( gameObject , !value );
		}
	}
	#endregion
	
	#region		## パブリック関数 ##
	/// <summary>
	///	指定したボタンの設定に変更する
	/// </summary>
	public bool ChangeButtonText( PadInput.Axes _func , ControllerButtons _button )
	{
		// Each function maps to a fixed panel index: 3 is Shortcut and 0 is Basic. The panels must
		// already exist. Any other axis returns false and leaves all panels unchanged.
		switch( _func )
		{
			case PadInput.Axes.JUMP:            // ジャンプ
			case PadInput.Axes.SWIM:            // 浮上
			case PadInput.Axes.SYSTEM_RETIRE:   // 戻る
			case PadInput.Axes.SENSE:           // センス
			case PadInput.Axes.CAMERA_RESET:
			case PadInput.Axes.BOOST:           // ブースト
			case PadInput.Axes.COMBAT:
			case PadInput.Axes.CHANGE:             // チェンジバトル
				a_pad_cfg_objects[3].GetComponent<PadConfigPanel>().ChangeText( _func , _button );
				break;
			case PadInput.Axes.SYSTEM_MENU:     // システムメニュー呼び出し
			case PadInput.Axes.SYSTEM_HELP:     // ヘルプ呼び出し
			case PadInput.Axes.SYSTEM_CHAT:     // チャット
				a_pad_cfg_objects[0].GetComponent<PadConfigPanel>().ChangeText( _func , _button );
				break;
			default:
				return false;
		}
		
		return true;
	}
	#endregion

	#region		## Unity標準関数 ##
	/// <summary>
	/// 起動
	/// </summary>
	protected override void Awake()
	{
		// Labels are filled before SetFocus gathers the focusable child colliders.
		base.Awake();
		
		// テキストを設定
		SetText();
		// フォーカスを設置
		SetFocus();
	}
	
	/// <summary>
	/// 破棄したときに呼ばれる
	/// </summary>
	private void OnDestroy()
	{
		// Panels and the dialog are created by create_panels rather than being part of this
		// object, so they are destroyed explicitly along with the window.
		if( null != a_pad_cfg_objects )
		{
			foreach( GameObject panel in a_pad_cfg_objects )
			{
				if( panel != null ) Object.DestroyImmediate( panel );
			}
		}
		
		if( confirm_dlg_obj != null ) Object.DestroyImmediate( confirm_dlg_obj );
	}
	
	private void Update()
	{
		// 正面右側のキーの入力チェックを行います
		CheckRightInput();
	}
	#endregion
	
	#region		## プロトタイプ ##

	/// < コマンドボタンが押されたときに呼ばれる >
	public override void OnChildClick( GameObject component )
	{
		// Each branch of ClickTask ends with yield break, so the coroutine finishes within its
		// first step.
		StartCoroutine( ClickTask( component ) );
	}
	///   < 戻るボタンが押されたときに呼ばれる >
	public override void OnBackKey()
	{
		// すべてを非表示であることを明確にし,
		change_panel(Type.HideAll);
		// 自分を非表示にし,
		this.Enable = false;
		// 最初のパネルを表示
		Owner.closePadConfig = true;
	}
	#endregion

	#region		## プライベート関数 ##
	/// <summary>
	/// <para>コマンドボタンが押された時の動作</para>
	/// </summary>
	private	IEnumerator ClickTask( GameObject _send_obj )
	{
		// Dispatch is by the clicked object's name. An unmatched name does nothing.
		switch( _send_obj.name )
		{
			case "Btn_Basic": change_panel( Type.Basic );     yield break;
			case "Btn_Move": change_panel( Type.Move );       yield break;
			case "Btn_Camera": change_panel( Type.Camera );   yield break;
			case "Btn_ShortCut": change_panel( Type.Shortcut );   yield break;
			case "Yes":	// 確認ウィンドウで「はい」が押された時の処理
				// The default layout is restored and saved first, and then the panel text is
				// refreshed.
				PadInput.SetDefaultWithSave();
				update_all_panel_button_text();
				// The same closing steps as OnBackKey: hide all panels, disable this window, and
				// notify the owner.
				change_panel( Type.HideAll );
				Enable = false;
				Owner.closePadConfig = true;
				yield break;
			case "No":	// 確認ウィンドウで「いいえ」が押された時の処理
				// "No" keeps the current bindings and closes the window the same way "Yes" does.
				change_panel( Type.HideAll );
				Enable = false;
				Owner.closePadConfig = true;
				yield break;
		}
	}
	
	#region	パネル生成時に使用
	/// <summary>
	/// <para>パネルを生成して初期設定後、デフォルト設定で値を更新する</para>
	/// </summary>
	private	void create_panels()
	{
		// Sized from the path list, giving four slots that line up with Basic through Shortcut.
		a_pad_cfg_objects = new GameObject[ a_pad_cfg_path.Length ];
		// 各パネルの生成
		{
			// 基本、移動、カメラ、ショートカット処理用オブジェクトのプレハブパス配列
			string cur_path = null;
			string[] cfg_path_link = a_pad_cfg_path;
			
			// 各パネルの生成開始
			for( int i = 0 ; cfg_path_link.Length > i ; i++ )
			{
				// 確認UIの生成
				if( 0 == i )
				{
					// The dialog is created only in the first iteration, before panel 0, so it
					// exists once no matter how many panels follow.
					confirm_dlg_obj = CommonApiBase.CreateUi( "Prefab/UI/OptionWindow" , "PadConfig_Confirm" );
					enableConfirm = false;
					// 正しい位置にするため少しだけ後ろに下げる
					Vector3 dlg_pos = confirm_dlg_obj.transform.localPosition;
					// The dialog is pushed back 7 on z and the panels 5, which keeps the two
					// layers at distinct depths.
					dlg_pos.z -= 7f;
					confirm_dlg_obj.transform.localPosition = dlg_pos;
					// 画面との紐付け
					confirmCom = confirm_dlg_obj.GetComponent<PadConfigConfirm>();
					confirmCom.Owner = this;
				}
				
				cur_path = cfg_path_link[ i ];
				
				// 次の為にenumの位置が0から始まる前提でパネルの生成
				a_pad_cfg_objects[ i ] = CommonApiBase.CreateUi( "Prefab/UI/OptionWindow" , cur_path );
				// 指定位置以外の場合はオフ
				CommonUtilBase.SetActiveRecursively( a_pad_cfg_objects[ i ] , ( 0 == i ) );
				// 正しい位置にするため少しだけ後ろに下げる
				Vector3 panel_pos = a_pad_cfg_objects[ i ].transform.localPosition;
				panel_pos.z -= 5f;
				a_pad_cfg_objects[ i ].transform.localPosition = panel_pos;
				// 画面との紐付け
				a_pad_cfg_objects[ i ].GetComponent<PadConfigPanel>().Owner = this;
			}
		}
	}
	#endregion
	
	/// <summary>
	/// パネルを切り替える
	/// </summary>
	///  パネルを切り替える
	/// \param[in] _type  切り替えたいパネルのtype
	private	void change_panel( Type _type )
	{
		// 種類が同じならスルー
		if( _type == curCtrlType ) return;
		
		// 破棄済みの場合は再生成
		if( null == a_pad_cfg_objects ) create_panels();
		
		// 指定した種類のパネル以外はオフにする
		{
			// Reaching this loop means the type really changed, because the early return above
			// also skips the title refresh. A panel is active only when its index equals
			// (int)_type, so for HideAll every panel turns off.
			GameObject panel = null;
			// 基本、移動、カメラ、ショートカット処理用オブジェクトのプレハブパス配列
			GameObject[] obj_link = a_pad_cfg_objects;
			// ループ開始
			for( int i = 0 , max_lp = obj_link.Length ; max_lp > i ; i++ )
			{
				panel = obj_link[i];
				if( null == panel ) continue;    // panelが空ならスルー
				
				// 指定した種類以外のパネルはオフにする
				CommonUtilBase.SetActiveRecursively( panel , ( (int)_type == i ) );
			}
		}
		
		// 今回変更した種類を保存
		curCtrlType = _type;
		// 右上タイトルのテキストを更新
		SetRightTitleText();
		
		// For HideAll this is null, so curConfigPanel keeps pointing at the last panel that was
		// shown.
		GameObject _curCtrlPanel = curCtrlPanel;
		// curCtrlPanelが破棄済みでなければ
		if( null != _curCtrlPanel )
		{
			// 現在のパネルに設定されたPadConfigPanelを保存
			curConfigPanel = _curCtrlPanel.GetComponent<PadConfigPanel>();
		}
	}
	
	/// <summary>
	/// <para>各パネルに設定されたボタン名、キー名を更新する</para>
	/// </summary>
	private	void update_all_panel_button_text()
	{
		// Assumes the panels exist. Its only caller is the dialog's "Yes" branch, and the dialog
		// is created together with the panels.
		GameObject panel = null;
		// 基本、移動、カメラ、ショートカット処理用オブジェクトのプレハブパス配列
		GameObject[] obj_link = a_pad_cfg_objects;
		// ループ開始
		for( int i = 0 , max_lp = obj_link.Length ; max_lp > i ; i++ )
		{
			panel = obj_link[i];
			if( null == panel ) continue;    // panelが空ならスルー
			
			panel.GetComponent<PadConfigPanel>().UpdateButtonText();
		}
	}
	
	/// <summary>
	/// すべて初期値に戻すボタンを押したときのコールバック
	/// </summary>
	public	void DefaultSetting() { ChangeDispObj(); }
	
	/// <summary>
	/// このパネルを表示切替時に呼ばれる
	/// </summary>
	public	void ChangeDispObj()
	{
	}
	
	/// <summary>
	/// コリジョンオンオフ
	/// </summary>
	private	void collsion_change( GameObject _rtobj , bool isFlag )
	{
		// Only direct children are visited; colliders deeper in the hierarchy and children without
		// a BoxCollider are left alone.
		for( int i = 0 ; i < _rtobj.transform.childCount ; i++ )
		{
			GameObject child = _rtobj.transform.GetChild( i ).gameObject;
			BoxCollider bc = child.GetComponent<BoxCollider>();
			
			if(bc) bc.enabled = isFlag;
		}
	}
	
	/// < フォーカスの設定 >
	private void SetFocus()
	{
		// フォーカス用コンポーネントを生成
		List<GameObject> focusObjList = GetFocusObjList();
		focusCom = UIFocusableComponent.CreateAndSetFocus(
			focusObjList.ToArray() , UIFocusableComponent.OperationMode.CHANGE_ANYWAY , gameObject );
		// フォーカス用コンポーネントの初期設定
		{
			// Left/right movement is turned off here and handled by the callback below.
			focusCom.disableDefaultLRMove = true;
			// 移動方向を自力でコントロール
			focusCom.OnCursorMoveAction = delegate( GameObject focusedObject )
			{
				// The hover message goes to the component's selected object rather than to the
				// argument. It is skipped when the focused object is named m_ConfirmDlg or
				// BaseButton.
				if( "m_ConfirmDlg" != focusedObject.name )
				{
					if( "BaseButton" != focusedObject.name )
					{
						focusCom.selectedObject.SendMessage( "ButtonHoverOn" );
					}
				}
			};
		}
	}

	/// <summary>
	/// フォーカスセットのために生成されている子要素のボタンから、フォーカスし得るオブジェクトを抽出し、Yが大きい順にリストに突っ込んで返します
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		// フォーカスし得るオブジェクトを抽出
		List<BoxCollider> bcForSortYList = new List<BoxCollider>();
		{
			// Only components on active objects are returned by this overload, so colliders hidden
			// at Awake are not focusable.
			bcForSortYList.AddRange( gameObject.GetComponentsInChildren<BoxCollider>() );
			// BoxColliderをYの降順にソートする
			bcForSortYList.Sort( (BoxCollider a, BoxCollider b)=>( int )( b.transform.localPosition.y - a.transform.localPosition.y ) );
		}
		
		// 抽出したフォーカス対象をリストに突っ込む
		List<GameObject> focusObjList = new List<GameObject>();
		foreach( var bc in bcForSortYList )
		{
			// フォーカス用配列に登録
			focusObjList.Add( bc.gameObject );
		}
		// できたリストを返す
		return focusObjList;
	}

	/// <summary>
	/// フォーカスをボタンにセットします。
	/// </summary>
	public void ChangeFocus()
	{
		// フォーカス対象が入っていることを確認
		if( focusCom == null ) return;
		// フォーカス変更
		UIFocusManager.RequestFocus( focusCom );
	}
	
	/// <summary>
	/// 正面右側のキーの入力チェックを行います
	/// </summary>
	private void CheckRightInput()
	{
		// Polled every frame from Update. Focus moves to the current panel only when this window
		// holds focus and a panel has been selected.
		if(PadInput.GetButtonDown( PadInput.Axes.DEC ))
		{
			// 自分にフォーカスがある時だけ、設定項目の詳細を表示するパネルへフォーカスを移します
			if(UIFocusManager.NowFocusComponent == focusCom)
			{
				if( null != curConfigPanel )
				{
					curConfigPanel.ChangeFocus();
				}
			}
		}
	}

	/// <summary>
	/// <para>テキストを設定</para>
	/// </summary>
	private	void SetText()
	{
		// Called from Awake. The right title stays empty until change_panel sets it for a panel
		// type.
		m_LeftTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_TITLE );
		
		m_RightTitleLabel.text	= string.Empty;
		
		m_ControlButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_WINDOW_CONTROL );
		m_ActionButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_BTN_BACK );
		m_DefaultButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_BTN_DEFALUT );
		m_EnterButtonLabel.text		= StringTable.GetStringTable( StringTable.TableData.SYS_OK );
	}
	
	/// <summary>
	/// 右上タイトルのテキストを更新
	/// </summary>
	private	void SetRightTitleText()
	{
		// HideAll and MAX fall through to the default case, leaving the previous title text in
		// place.
		Type type = this.curCtrlType;
		switch( type )
		{
			case Type.Basic:
				m_RightTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_WINDOW_BATTLE );
				break;
				
			case Type.Move:
				m_RightTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_WINDOW_MOVE );
				break;
				
			case Type.Camera:
				m_RightTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_WINDOW_CAMERA );
				break;
				
			case Type.Shortcut:
				m_RightTitleLabel.text	= StringTable.GetStringTable( StringTable.TableData.SYS_PAD_CONFI_WINDOW_SHORTCUT );
				break;
				
			default:
				break;
		}
	}
	#endregion
}
