/*
 * Shows a reward box for one challenge-dungeon floor, with a judge button, an open button, a close
 * button and a help button. Create builds the window and stores the result callback and floor
 * number. Awake then reads the judge item number, loads the bar prefab, sets the labels and
 * prepares help and focus. Start looks through the inventory for the judge item, then Init asks
 * for the floor's box, greys out or enables the judge button and rebuilds the item bars. Clicks
 * are told apart by object name; child dialogs hide this window until their callbacks restore it
 * or close it through m_Result.
 */
using System.Collections.Generic;
using UnityEngine;

//! お知らせ＞報酬BOXダイアログ
public class ChallengeDungeonRewardWindow : UiPanelControl
{
	//----------------------------------------------------------------
	// パブリック、プロテクト
	//----------------------------------------------------------------

	//! 左タイトルラベル
	[SerializeField]
	private UILabel m_LeftTitleLabel;

	//! 右タイトルラベル
	[SerializeField]
	private UILabel m_RightTitleLabel;

	//! 判定ボタンラベル
	[SerializeField]
	private UILabel m_JudgeButtonLabel;

	//! 開放ボタンラベル
	[SerializeField]
	private UILabel m_OpenButtonLabel;

	//! 閉じるボタンラベル
	[SerializeField]
	private UILabel m_CloseButtonLabel;

	//! 判定ボタンオブジェクト
	[SerializeField]
	private GameObject m_JudgeButtonObj;

	//! 判定ボタンの背景
	[SerializeField]
	private UISlicedSprite m_JudgeButtonBack;

	//! 報酬一覧バーグリッド
	[SerializeField]
	private UIGrid m_RewardBarGrid;

	//! 報酬一覧ドロワブルパネル
	[SerializeField]
	private UIDraggablePanel m_RewardDraggablePanel;

	//! ヘルプ＆ブックボタン
	[SerializeField]
	private GameObject m_helpBookButton;


	//----------------------------------------------------------------
	// プライベート
	//----------------------------------------------------------------

	//! 生成した報酬バーを記録するリスト
	private List<GameObject> m_RewardBarList;

	//! 報酬バープレハブ
	private GameObject m_RewardBarPrefab;

	//! 判定アイテム番号
	private int m_JudgeItemNo;

	//! 判定アイテムユニーク番号
	private long m_JudgeItemUID;

	//! 判定アイテム所持フラグ
	private bool m_IsJudgeItemPossession;

	//! 挑戦階層
	private int m_ToFloorNo;

	//! 報酬BOXのバー生成用情報
	private ChallengeItemListResponse.BoxInfo m_RewardBoxInfo;

	//! ヘルプ＆ブック用情報
	private HelpBookElement m_helpBookElement;

	//! ウィンドウの処理結果用デリゲート
	private System.Action<GameConstants.WindowResult> m_Result;

	//! 禁止ボタンの色
	private readonly Color32 OFF_BUTTON_COLOR = new Color32(81, 81, 81, 255);

	//! フォーカスコンポーネント
	private UIFocusableComponent m_FocusCom;


	//! 生成処理
	public static ChallengeDungeonRewardWindow Create( System.Action<GameConstants.WindowResult> in_result , int in_floor_no )
	{
		// The window is instantiated from the UI root path and the prefab path, and its component
		// is taken from the new object.
		ChallengeDungeonRewardWindow create_window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH , "ChallengeDungeon/ChallengeDungeonRewardWindow" ).GetComponent<ChallengeDungeonRewardWindow>() ;
		// Every close path (close button, back key, the open dialog's callback and any judge
		// result other than END or UI_CLOSED) calls this callback with 0, which converts
		// implicitly to the enum's zero value.
		create_window.m_Result = in_result;
		// The floor number is read only later, by the box query in Init and by the child dialogs,
		// never in Awake.
		create_window.m_ToFloorNo = in_floor_no;
		return create_window;
	}


	//! (継承)初期化
	protected override void Awake()
	{
		// If the constant table has no entry for the judge item key, m_JudgeItemNo stays 0, and
		// the inventory search in Start then compares item numbers against 0.
		base.Awake();

		//テーブルデータを検索
		ConstElement p_token =  GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.REWARD_JUDGE_ITEM_NO);

		//テーブルからデータを引っ張る処理
		if ( p_token != null )
		{
			//中にある配列の一番初めに入ってるやつが判定アイテム番号
			m_JudgeItemNo = int.Parse(p_token.value[0]);
		}

		//生成した報酬バーを記録するリストの生成
		m_RewardBarList = new List<GameObject>();

		//報酬バープレハブの取得
        m_RewardBarPrefab = (GameObject)Resources.Load("UI/ChallengeDungeon/ChallengeDungeonRewardItemBar");

		//左側のタイトルラベルの設定
		m_LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3711);

		//右側のタイトルラベルの設定
		m_RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)3712);
		//判定ボタンラベルの設定
		m_JudgeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3713);
		//開放ボタンラベルの設定
		m_OpenButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3715);

		//閉じるボタンのラベル
		m_CloseButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)0);

		//ヘルプ＆ブックの設定
		SetHelpBookElement();

		//フォーカスの設定
		SetFocus();
	}

	//! ヘルプ＆ブック設定
	void SetHelpBookElement()
	{
		//ヘルプ＆ブックのコンテンツIDからテーブルを参照する
		var contentInviteData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.ChallengeOpenDialog);

		//ヘルプ＆ブック設定内容登録
		if (contentInviteData != null)
		{
			// The lookup result is unwrapped with Value only after the null check, so a missing
			// entry skips the whole help setup.
			var contentInviteValue = contentInviteData.Value;

			// When the entry is missing or disabled, m_helpBookElement stays null and the help
			// button keeps its state; OnClickHelpBook then does nothing.
			if (contentInviteValue.isEnable)
			{
				//ブックの設定
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteValue.help_book_id);
				// Only an enabled entry whose help book id has no book hides the button.
				if (m_helpBookElement == null)
				{
					//ヘルプボタンを無効にする
					m_helpBookButton.SetActive(false);
				}
			}
		}
	}



	//! 開始処理
	private System.Collections.IEnumerator Start()
	{
		//通信ダイアログ表示
		CommonUtilBase.CreateConnectDialog();

		//所持アイテムの取得
		yield return CommonApi.GetInventoryItemListStart( ( InventoryListResponsePacket inventory ) =>
		{
			//持っているアイテムの中から、判定アイテムを探し当てて、判定アイテムのユニークidを取得する
			foreach ( InventoryListResponsePacket.Bag p_item in inventory.inBag )
			{
				//アイテム番号が判定アイテムのアイテム番号と合致した場合
				if ( p_item.itemNo == m_JudgeItemNo )
				{
					//判定アイテム所持フラグを立てる
					m_IsJudgeItemPossession = true;

					//判定アイテムのユニーク番号
					m_JudgeItemUID = p_item.itemUniqueNo;

					//回避登録
					break;
				}
			}
		} );

		//報酬BOXのデータからもろもろの初期化処理
		yield return Init();
	}


	//! 初期化
	private System.Collections.IEnumerator Init()
	{
		//通信ダイアログ表示
		CommonUtilBase.CreateConnectDialog();

		//生成したバーを削除
		DeleteBar();

		//報酬BOXの内容を問い合わせる
		yield return CommonApi.ChallengeItemListStart( ( ChallengeItemListResponse response ) =>
		{
			//報酬BOXの内容を取得
			m_RewardBoxInfo = response.infoS[0];
		},m_ToFloorNo);

		//判定ボタンの活性化
		if ( m_RewardBoxInfo.is_readied == false )
		{
			//判定ボタンのコライダーを有効化
			m_JudgeButtonObj.GetComponent<Collider>().enabled = true;

			//判定ボタンの文字色と背景色を通常に戻す
			m_JudgeButtonBack.color = Color.white;

			//判定ボタンのラベルを通常にする
			m_JudgeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3713);

			//判定ボタンの文字色を通常に戻す
			m_JudgeButtonLabel.color = Color.white;
		}
		else
		{
			//判定ボタンのコライダーを無効化
			m_JudgeButtonObj.GetComponent<Collider>().enabled = false;

			//判定ボタンの文字色と背景色を判定禁止にする
			m_JudgeButtonBack.color = OFF_BUTTON_COLOR;

			//判定ボタンのラベルを判定済みにする
			m_JudgeButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3714);

			//判定ボタンの文字色のみ禁止色にする
			m_JudgeButtonLabel.color = OFF_BUTTON_COLOR;
		}

		//報酬バー生成処理
		CreateRewardBar( m_RewardBoxInfo.is_readied );

		//通信ダイアログを閉じる
		CommonUtilBase.DeleteConnectDialog();

		// By this point the judge button state, the bars and the focus list all match the latest
		// box data, and the connect dialog is closed.
		yield return null;
	}

	//! 報酬バーを生成する
	private void CreateRewardBar( bool in_isJudged )
	{
		//報酬BOXに登録されているアイテムを参照
		foreach( var p_item in m_RewardBoxInfo.itemS )
		{
			//アイテム番号や個数が0の場合(存在しない)ことがあるので、ケアしておく
			if( p_item.item_no <= 0 || p_item.item_amount <= 0 )
			{
				//この処理は行わない
				continue;
			}

			//バーを生成
			GameObject p_bar = ChatWindowExec.CreatePreUI( m_RewardBarPrefab , m_RewardBarGrid.transform );

			//生成できなかった場合は処理しない
			if( p_bar == null )
			{
				// A bar that failed to build is not added to m_RewardBarList, so DeleteBar only
				// destroys bars that exist.
				continue;
			}

			//バーの格納用
			m_RewardBarList.Add( p_bar );

			//アイテムテーブルを参照
			ItemElement p_item_element = GlobalResources.GLOBAL_RESOURCES.itemData.find( p_item.item_no );

			//バーコンポーネントを取得
			ChallengeDungeonRewardItemBar p_bar_component = p_bar.GetComponent<ChallengeDungeonRewardItemBar>();

			//名前
			string p_name_str = Module.gwo<string>(1232958029u);

			//アイコン
			string p_icon_str = p_item_element.iconPath;

			//種別に応じた表示文字列
			string p_rare_str = Module.gwl<string>(2354829309u);

			// Items of kind 6 or 7 get a different third string for SetData; all other kinds keep
			// the default set just above.
			if( p_item_element.itemKind == 6 || p_item_element.itemKind == 7 )
			{
				// The rarity string is chosen before the judged check, so it is the same before
				// and after judging.
				p_rare_str = Module.gwo<string>(4095156061u);
			}

			//判定前はアイテムの種類のみ表示する
			if (in_isJudged == false)
			{
				// Before judging, the real icon is swapped for a category icon, tested in the
				// order pet, weapon, armor, other; the first flag that is true wins, so an item
				// marked both pet and weapon shows the pet icon.
				if( p_item_element.isPet )
				{
					// Pet category icon.
					p_icon_str = Module.gwn<string>(2039603043u);
				}
				else if( p_item_element.isWeapon )
				{
					// Weapon category icon.
					p_icon_str = Module.gwl<string>(771387665u);
				}
				else if( p_item_element.isArmor )
				{
					// Armor category icon.
					p_icon_str = Module.gwp<string>(3009322805u);
				}
				else
				{
					// Any item with none of the three flags gets this fallback icon.
					p_icon_str = Module.gwn<string>(946460897u);
				}
			}
			else
			{
				//判定済みは名前と個数を表示
				p_name_str = p_item_element.jpName + Module.gwo<string>(1763812411u) + p_item.item_amount;
			}

			// Unjudged bars get the default name and a category icon. Judged bars get the item's
			// name, a separator string and the amount, so an amount of 3 ends the name with "3",
			// together with the item's own icon.
			p_bar_component.SetData(p_name_str,p_icon_str,p_rare_str);
		}

		//グリッドを再配置
		m_RewardBarGrid.Reposition();

		//フォーカスコンポーネントに再登録
		m_FocusCom.SetParts( GetFocusObjList() , true );

	}

	//! 報酬バー削除
	private void DeleteBar()
	{
		//報酬BOX格納リスト初期化
		if( m_RewardBarList != null )
		{
			//格納リストの長さ分繰り返して処理
			for ( int p_i = 0 ; p_i < m_RewardBarList.Count ; p_i++ )
			{
				//バーを削除
				Object.DestroyImmediate( m_RewardBarList[p_i] );
			}

			//報酬アイテムバーのリストを初期化
	 		m_RewardBarList.Clear();
		}
	}



	//オブジェクトクリックされた
	public override void OnChildClick( GameObject component )
	{
		// OnClickTask has no yield before its final yield break, so all of its work runs inside
		// this StartCoroutine call.
		StartCoroutine( OnClickTask( component ) );
	}
	//! オブジェクトクリック処理
	private System.Collections.IEnumerator OnClickTask( GameObject component )
	{
		//コンポーネント名を取得
		string p_name = component.name;

		//閉じる
		if( p_name == "CloseButton" )
		{
			//ウィンドウ終了
			m_Result.Invoke(0);

			//自分を削除
			Destroy( this.gameObject );
		}

		//判定ボタン
		if( p_name == "JudgeButton" )
		{
			//画面を非表示にする
			this.gameObject.SetActive( false );

			//判定アイテム確認ダイアログ生成
			ChallengeDungeonJudgeWindow.Create( ( in_result ) =>
			{
				//判定ダイアログが終了した場合
				if( in_result == GameConstants.WindowResult.END )
				{
					//画面をアクティブにする
					this.gameObject.SetActive( true );

					//判定ボタン用ダイアログが終了したら再度調べに行く
					StartCoroutine( Init() );
				}
				//ダイアログが閉じられた場合
				else if( in_result == GameConstants.WindowResult.UI_CLOSED )
				{
					//画面をアクティブにする
					this.gameObject.SetActive( true );
				}
				else
				{
					//ウィンドウ終了
					m_Result.Invoke(0);

					//自分を削除
					Destroy( this.gameObject );
				}
			} , m_IsJudgeItemPossession , GlobalResources.GLOBAL_RESOURCES.itemData.find(m_JudgeItemNo) , m_JudgeItemUID , m_ToFloorNo );
		}

		//開封ボタン
		if( p_name == "OpenButton" )
		{
			//画面を非表示にする
			this.gameObject.SetActive( false );

			//報酬を開封ダイアログ生成
			ChallengeDungeonRewardOpenWindow.Create( ( GameConstants.WindowResult res ) =>
			{
				//ダイアログが閉じられた場合
				if( res == GameConstants.WindowResult.UI_CLOSED )
				{
					//画面をアクティブにする
					this.gameObject.SetActive( true );
				}

				//親要素に通知する
				m_Result.Invoke(0);
			} , m_ToFloorNo);
		}

		//ヘルプボタン
		if( p_name == Module.gwl<string>(673661157u) )
		{
			// The help button's object name is compared against a string from Module; the three
			// other buttons use literal names.
			OnClickHelpBook();
		}

		// The judge result END re-runs Init, which queries the box and rebuilds the bars, but the
		// ownership flag and unique number found in Start are reused unchanged.
		yield break;
	}

	//バックキー
	public override void OnBackKey()
	{
		//上に重なる画面が無い場合のみ処理する
		if ( OverlayUiPanelControl.isExist == false )
		{
			//ウィンドウ終了
			m_Result.Invoke(0);

			//自分を削除
			Destroy( this.gameObject );
		}
	}


	//ヘルプボタンが押された時の処理
	private void OnClickHelpBook()
	{
		// Stays null when help setup found no enabled entry or no book, so the click is ignored.
		if (m_helpBookElement != null)
		{
			//非表示
			this.gameObject.SetActive(false);

			//ヘルプ＆ブック生成
			HelpContentExec contentExec = HelpContentExec.Create(( bool res ) =>
			{
				//復活する
				this.gameObject.SetActive(true);
				// The help callback ignores its bool and always shows this window again.
				return;
			} , m_helpBookElement);
		}
	}

	//----------------------------------------------------------------
	// フォーカス制御
	//----------------------------------------------------------------
	//! フォーカスの設定
	private void SetFocus()
	{
		//フォーカス用コンポーネント作成
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray() , UIFocusableComponent.OperationMode.LIMIT_TO_TARGETS , this.gameObject );
	}

	//フォーカスイベント用のオブジェクトを生成し、取り出す
	private List<GameObject> GetFocusObjList()
	{
		// A new list is built on each call, in the order close, open, judge, help. Awake uses it
		// through SetFocus, and CreateRewardBar uses it again after rebuilding the bars.
		List<GameObject> p_result = new List<GameObject>();

		//閉じるボタンを登録
		p_result.Add( m_CloseButtonLabel.transform.parent.gameObject );

		//開封ボタンを登録
		p_result.Add( m_OpenButtonLabel.transform.parent.gameObject );

		//判定ボタンを登録
		p_result.Add( m_JudgeButtonObj );

		//ヘルプアンドボタンを登録
		p_result.Add(transform.Find(Module.gwm<string>(3787902723u)).gameObject);

		// The close and open buttons are the parents of their labels; the judge button is its own
		// object and the help button is found by a child path.
		return p_result;
	}
}
