/*
 * Runs a paged pet-box window: it shows the player's pets ten at a time on reused bars, and
 * picking a bar loads that pet's name, status text and 3D model into the right-hand panel and sets
 * which action buttons can be used. Create builds the window and passes in the pet list, the pet
 * currently taken out and a result callback; Unity's Awake has already built the bars and the
 * focus list by then, and Start opens the preview mode. Stroll, leave and favorite run server
 * calls behind a connect dialog, hide the window while the result dialog is open, then reload the
 * list through InfoUpdate. Synthesis, evolution, sell, the shop and back hand off to other
 * windows, and m_Result reports YES after a confirmed synthesis, evolution or sale and NO when the
 * window closes. The m_IsClick flag is shared by these steps so that clicks are dropped while an
 * operation runs.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PetBoxWindow : UiPanelControl
{
	//左上タイトル
	[SerializeField]
	private UILabel		m_LeftTitleLabel	= null;

	[SerializeField]
	private UILabel		m_ExtensionButtonLabel	= null;

	[SerializeField]
	private UILabel		m_BackButtonLabel	= null;

	[SerializeField]
	private ScrollBarPanel_lambda	m_ScrollBarPanel	= null;

	//ページ
	[SerializeField]
	private BarPageControl	m_BarPageCtrl	= null;

	/// <summary>
	/// Fixed pool of MAX_BAR_COUNT bars, built once in CreateBar and refilled with new data on each
	/// page change instead of being recreated.
	/// </summary>
	private List<PetBar>	m_PetBarList	= null;

	private GameObject		m_BarPrefab	= null;

	/// <summary>
	/// Bar currently highlighted; ClickBar clears its colour before highlighting the next one.
	/// </summary>
	private PetBar			m_SelectBar	= null;

	[SerializeField]
	private UILabel		m_RightTitleLabel	= null;

	[SerializeField]
	private UILabel		m_PreviewButtonLabel	= null;

	[SerializeField]
	private UILabel		m_StatusButtonLabel	= null;

	[SerializeField]
	private UILabel		m_StrollButtonLabel	= null;

	[SerializeField]
	private UILabel		m_CreateButtonLabel	= null;

	[SerializeField]
	private UILabel		m_FavoriteButtonLabel	= null;

	[SerializeField]
	private UILabel		m_SellButtonLabel	= null;

	//PREVIEWボタンの背景
	[SerializeField]
	private UISprite		m_PreviewButtonBack	= null;

	//STATUSボタンの背景
	[SerializeField]
	private UISprite		m_StatusButtonBack	= null;

	//STROLLボタンの背景
	[SerializeField]
	private UISprite		m_StrollButtonBack	= null;

	//CREATEボタンの背景
	[SerializeField]
	private UISprite		m_CreateButtonBack	= null;

	//SELLボタンの背景
	[SerializeField]
	private UISprite		m_SellButtonBack	= null;

	//ストロールボタンの色を変える
	[SerializeField]
	private UIButtonColor	m_StrollButtonColor	= null;

	//合成ボタンの色を変える
	[SerializeField]
	private UIButtonColor	m_CompoundButtonColor	= null;

	//お気に入りボタンの色を変える
	[SerializeField]
	private UIButtonColor	m_FavoriteButtonColor	= null;

	//売却ボタンの色を変える
	[SerializeField]
	private UIButtonColor	m_SellButtonColor	= null;

	//プレビューの時のオブジェクト
	[SerializeField]
	private GameObject	m_PreviewModeObj	= null;

	[SerializeField]
	private PetViewer	m_PetViewer	= null;

	//ペット情報の時
	[SerializeField]
	private GameObject	m_StatusModeObj		= null;

	//右のステータス説明
	[SerializeField]
	private ItemDescPanel	m_StateDescPanel	= null;

	//ペットのデータ一覧
	private PetData[]		m_PetDatas	= null;

	//取得中のペット
	private PetData? m_TakePetData   = null;

	//選択中のペットのデータ
	private PetData? m_SelectPetData   = null;

	//選択中のペットの要素
	private PetsElement	m_SelectPetEle	= null;

	//右側のモード
	private PetManageWindow.WindowMode	m_SelectMode	= PetManageWindow.WindowMode.Preview;

	/// <summary>
	/// Called with NO when the window closes through back, and with YES after a confirmed
	/// synthesis, evolution or sale, always just before the window destroys itself.
	/// </summary>
	private Action<GameConstants.WindowResult>	m_Result	= null;

	//操作中かどうか
	private bool				m_IsClick	= false;

	//合成か進化か
	private SynEvoMode			m_SynEvoMode	= SynEvoMode.Synthesis;

	/// <summary>
	/// Bars per page; it sets both the pool size and the page arithmetic in UpdateBar.
	/// </summary>
	private readonly int MAX_BAR_COUNT	= 10;

	private readonly string NON_SELECT_SPRITE	= "btn_common.skin@btn_c_05_up";

	private readonly string SELECT_SPRITE		= "btn_common.skin@btn_c_06_up";

	/// <summary>
	/// Tint for whichever of the preview and status tab buttons is active; the other tab goes back
	/// to white.
	/// </summary>
	private readonly Color32 BUTTONSELECT_COLOR	= new Color32(84, 255, 0, 80);

	/// <summary>
	/// Colour for a disabled action button, applied to its label, background and button-colour
	/// component together.
	/// </summary>
	private readonly Color32 BUTTON_OFF_COLOR	= new Color32(121, 121, 121, 255);

	//ステータス効果の見出しの前後
	private readonly string STATUS_EFFECT_HEAD_PREFIX	= "\n";
	/// <summary>
	/// The heading of the stroll status-effect message is wrapped in these, one value line follows
	/// per non-zero stat, and STATUS_EFFECT_TAIL closes the block.
	/// </summary>
	private readonly string STATUS_EFFECT_HEAD_SUFFIX	= "\n";

	//ステータス効果の値
	private readonly string STATUS_EFFECT_VALUE_FORMAT	= " +{0}\n";

	//ステータス効果の末尾
	private readonly string STATUS_EFFECT_TAIL	= "\n";

	//フォーカスカーソル
	private UIFocusableComponent	m_FocusCom	= null;

	/// <summary>
	/// Chosen in RightInfoUpdate from the pet's level and read by the create button in OnClickTask
	/// to open either the synthesis menu or the evolution window.
	/// </summary>
	private enum SynEvoMode
	{
		Synthesis,
		Evolution,
	}

	//作成
	public static PetBoxWindow Create( Action<GameConstants.WindowResult> result, PetData[] datas, PetData? take_pet )
	{
		PetBoxWindow box = CommonApiBase.CreateUi( "PetBoxWindow", "PetBoxWindow" ).GetComponent<PetBoxWindow>();

		// Awake has already run when CreateUi returns the instantiated object, so the bar pool
		// exists before Init fills it.
		box.Init( result, datas, take_pet );

		return box;
	}

	//初期化
	private void Init( Action<GameConstants.WindowResult> result, PetData[] datas, PetData? take_pet )
	{
		m_Result	= result;
		m_PetDatas	= datas;
		m_TakePetData   = take_pet;

		// Page count comes from the pet count and the ten bars per page; NowPage is then reset to
		// the first page.
		m_BarPageCtrl.CalcMaxPage( m_PetDatas.Length, MAX_BAR_COUNT );

		//ページの初期化
		m_BarPageCtrl.NowPage	= 1;

		// The owned/max count in the left title is fetched in parallel while the bars are filled
		// at once from the passed-in data.
		StartCoroutine( BoxAmountUpdate() );

		//表示を更新する
		UpdateBar();
	}

	protected override void Awake()
	{
		//子にリダイレクトを付ける
		for( int i=0; i < transform.childCount; i++ ) {

			// Each direct child gets a redirect so its clicks reach OnChildClick on this window.
			AddRedirectComponentToChild( transform.GetChild( i ).gameObject );

		} //for

		m_ExtensionButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE3 );

		//ACショップが使えない時は拡張ボタンを隠す
		if( AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop ) {

			// The shop button is the label's parent object; it is hidden when the platform or
			// AcShopManager turns the shop off, although GetFocusObjList still adds it to the
			// focus list.
			if( m_ExtensionButtonLabel.transform.parent != null ) {

				m_ExtensionButtonLabel.transform.parent.gameObject.SetActive( false );

			}

		}

		m_BackButtonLabel.text		= StringTable.GetStringTable( StringTable.TableData.COMMON_BACK );
		m_PreviewButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE4 );
		m_StatusButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE5 );
		m_StrollButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE6 );
		m_CreateButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE7 );
		m_FavoriteButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE8 );
		m_SellButtonLabel.text		= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE9 );

		m_BarPrefab = (GameObject)Resources.Load( "PetBar" );

		// Taps on a bar go through ClickBar, which refuses them while m_IsClick is set.
		m_ScrollBarPanel.BarClickFunc	= ( GameObject bar ) => {

			ClickBar( bar );

		};

		//リストの作成
		m_PetBarList	= new List<PetBar>();

		//表示バー生成
		CreateBar();

		//戻る
		this.inputEvent	+= () => {

			BackEvent();

		};

		// Changing page only refills the bars; the selection itself lives in m_SelectPetData, so
		// UpdateBar can re-highlight it if that pet is on the new page.
		m_BarPageCtrl.UpdateFunc	= ( int page ) => {

			UpdateBar();

		};

		// m_IsClick is the busy flag; it is set while the right panel loads or a server task or
		// child window is open, and ClickBar and OnClickTask drop input while it is true.
		m_IsClick	= false;

		//位置合わせ
		SetFocus();
	}

	/// <summary>
	/// Start runs after Init, so the right panel opens in preview mode with the first selection
	/// already set.
	/// </summary>
	private void Start()
	{
		//プレビュー
		SetRightWindowMode( PetManageWindow.WindowMode.Preview );
	}

	//ペット情報のアップデート
	private IEnumerator InfoUpdate()
	{
		// Reloads the pet list and taken pet from the server after stroll, leave or favorite, then
		// rebuilds the page from page 1.
		CommonUtilBase.CreateConnectDialog();

		// Both values are cleared first and refilled only inside the GetPetList callback.
		m_PetDatas	= null;
		m_TakePetData	= null;

		yield return PetManageWindow.GetPetList( ( List<PetData> arg1, PetData? arg2 ) => {

			m_PetDatas	= arg1.ToArray();
			m_TakePetData	= arg2;

		} );

		CommonUtilBase.DeleteConnectDialog();

		//プレビュー
		SetRightWindowMode( m_SelectMode );

		//ペット取得数表示
		yield return BoxAmountUpdate();

		//ページのリセット
		m_BarPageCtrl.CalcMaxPage( m_PetDatas.Length, MAX_BAR_COUNT );

		//ページのリセット
		m_BarPageCtrl.NowPage	= 1;

		//表示バー更新
		UpdateBar();
	}

	//ペットの所持数のアップデート
	private IEnumerator BoxAmountUpdate()
	{
		// The callback writes num and max into the left title format, giving the owned count
		// against the box capacity.
		yield return CommonApi.PetGetBoxAmountStart( ( int num, int max ) => {

			m_LeftTitleLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PBOX_TITLE2_EX2), num, max);

		} );
	}

	//一列の作成
	private void CreateBar()
	{
		PetBar bar	= null;

		// All ten bars are created inactive; UpdateBar later turns on only those that have a pet
		// to show.
		for( int i=0; i < MAX_BAR_COUNT; i++ ) {

			//バーの生成
			bar	= ChatWindowExec.CreatePreUI( m_BarPrefab, m_ScrollBarPanel.BarRoot.transform ).GetComponent<PetBar>();

			//ドラッグ対応
			UIDragPanelContents drag = bar.gameObject.AddComponent<UIDragPanelContents>();
			// Lets dragging on a bar scroll the panel that holds it.
			drag.draggablePanel = m_ScrollBarPanel.draggablePanel;

			//リストに追加
			m_ScrollBarPanel.AddBar( bar.gameObject );

			//とりあえず非アクティブ
			bar.gameObject.SetActive( false );

			m_PetBarList.Add( bar );

		} //for

		//整列
		m_ScrollBarPanel.BarRoot.Reposition();
	}

	//１列表示の更新
	private void UpdateBar()
	{
		PetData data;

		//リスト上の0番目のアドレス
		int base_page	= (m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT;

		//表示する
		for( int bar=0; bar < MAX_BAR_COUNT; bar++ ) {

			//データ取得
			int ofs	= base_page + bar;

			// Bars past the end of the data are hidden and their highlight cleared, so a short
			// last page shows no stale rows.
			if( ofs >= m_PetDatas.Length ) {

				//非アクティブ
				m_PetBarList[ bar ].gameObject.SetActive( false );

				//バー色変更
				m_PetBarList[ bar ].ChangeColor( false );

				continue;

			}

			//セットする
			m_PetBarList[ bar ].PetData	= m_PetDatas[ ofs ];

			//アクティブ
			m_PetBarList[ bar ].gameObject.SetActive( true );

			//現状選択しているやつと一緒だったら
			if( m_SelectPetData.HasValue ) {

				data	= m_SelectPetData.Value;

				//同じだったら選択状態にする
				if( data.pet_uid == m_PetDatas[ ofs ].pet_uid ) {

					ClickBar( m_PetBarList[ bar ].gameObject );

				}

			} else if( bar < MAX_BAR_COUNT ) {

				//選択状態
				ClickBar( m_PetBarList[ bar ].gameObject );

			}

		} //for

		m_ScrollBarPanel.ScrollReset();
	}

	//バークリック時
	private void ClickBar( GameObject obj )
	{
		PetBar	pet_bar	= null;

		// A click is ignored while a load or task runs, so the panel is not refreshed by two
		// coroutines at once.
		if( obj == null || m_IsClick ) {

			return;

		}

		if( m_SelectBar != null ) {

			//解除
			m_SelectBar.ChangeColor( false );

		} //if

		//取得
		pet_bar	= obj.GetComponent<PetBar>();

		if( pet_bar != null ) {

			pet_bar.ChangeColor( true );

			// The highlight and m_SelectBar change at once, while the right panel fills in
			// asynchronously.
			m_SelectBar	= pet_bar;

			//選択ペットの情報を表示する
			StartCoroutine( RightInfoUpdate( pet_bar.PetData, pet_bar.Element ) );

		} //if
	}

	//右側ウインドウの情報更新
	private IEnumerator RightInfoUpdate( PetData data, PetsElement ele )
	{
		// Sets the right panel and button states for one pet; the connect dialog and m_IsClick
		// cover the whole load, including the status text and model steps.
		PetData	take;
		bool	is_take	= false;

		//操作中
		m_IsClick	= true;

		CommonUtilBase.CreateConnectDialog();

		// The selection is stored before the first yield, so later tasks act on this pet even
		// while its panel is still loading.
		m_SelectPetData	= data;
		m_SelectPetEle	= ele;

		//名前
		m_RightTitleLabel.text		= PetStatusWindow.GetPetNameText( data, ele );

		//説明
		yield return PetStatusWindow.GetStatusText( ( string text ) => {

			m_StateDescPanel.DescText	= text;

		}, data );

		//３Ｄモデルの更新
		yield return m_PetViewer.InitTask( ele );

		//今取得しているペットなら
		if( m_TakePetData.HasValue ) {

			take	= m_TakePetData.Value;

			is_take	= take.pet_uid == data.pet_uid;

		}

		// Three cases: the taken-out pet (stroll becomes leave, no sale), another pet whose
		// taking_mode is non-zero (stroll, create and sell all off), or a free pet (stroll and
		// sell on).
		if( is_take ) {

			//連れ帰る
			m_StrollButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE14 );

			StrollButtonEnable( true );

			//売却できなくする
			SellButtonEnable( false );

		} else if( data.taking_mode != 0 ) {

			m_StrollButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE6 );

			//何もできなくする
			StrollButtonEnable( false );
			CreateButtonEnable( false );
			SellButtonEnable( false );

		} else {

			m_StrollButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE6 );

			//ストロールできるように設定する
			StrollButtonEnable( true );

			//売却できるようにする
			SellButtonEnable( true );

		}

		// The create button is only recomputed for the first and third cases; in the second it
		// stays disabled from above.
		if( is_take || data.taking_mode == 0 ) {

			//ｓｔｒ　ｌｖから合成か進化のどちらである
			if( data.st_lv >= m_SelectPetEle.max_lv ) {

				//進化
				m_SynEvoMode				= SynEvoMode.Evolution;

				m_CreateButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE16 );

				//進化先があるかどうかを調べる
				CreateButtonEnable( GlobalResources.GLOBAL_RESOURCES.petsData.FindNextRankPet( ele ) != null );

			} else {

				//合成
				m_SynEvoMode	= SynEvoMode.Synthesis;

				m_CreateButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE7 );

				CreateButtonEnable( true );

			}

		}

		//お気に入り解除
		if( data.lock_flg ) {

			m_FavoriteButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE18 );

			//売却できなくする
			SellButtonEnable( false );

		//そうでなければ
		} else {

			m_FavoriteButtonLabel.text	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE8 );

		}

		CommonUtilBase.DeleteConnectDialog();

		//操作中でない
		m_IsClick	= false;
	}

	//右側のウインドウモード変更
	private void SetRightWindowMode( PetManageWindow.WindowMode mode )
	{
		// The stored mode is reused by InfoUpdate and by task cancels to decide whether the 3D
		// model is shown again.
		m_SelectMode	= mode;

		//プレビュー
		if( m_SelectMode == PetManageWindow.WindowMode.Preview ) {

			m_PetViewer.EnableModel	= true;

			//プレビュー選択状態
			m_PreviewButtonBack.color	= BUTTONSELECT_COLOR;
			m_PreviewButtonBack.spriteName	= SELECT_SPRITE;

			//ステータス
			m_StatusButtonBack.color	= Color.white;
			m_StatusButtonBack.spriteName	= NON_SELECT_SPRITE;

		//状態
		} else {

			m_PetViewer.EnableModel	= false;

			//プレビュー非選択状態
			m_PreviewButtonBack.color	= Color.white;
			m_PreviewButtonBack.spriteName	= NON_SELECT_SPRITE;

			//ステータスのボタン
			m_StatusButtonBack.color	= BUTTONSELECT_COLOR;
			m_StatusButtonBack.spriteName	= SELECT_SPRITE;

		}

		// Exactly one of the two right-panel bodies is active, matching the highlighted tab.
		m_PreviewModeObj.SetActive( m_SelectMode == PetManageWindow.WindowMode.Preview );

		m_StatusModeObj.SetActive( m_SelectMode != PetManageWindow.WindowMode.Preview );
	}

	//ストロール
	private IEnumerator PetStrollTask()
	{
		string title	= string.Empty;
		string message		= string.Empty;
		bool isOk		= false;

		//操作中に設定
		m_IsClick	= true;

		//入れ替えの確認
		if( m_TakePetData.HasValue ) {

			bool yes_no	= false;

			PetsElement take_ele	= GlobalResources.GLOBAL_RESOURCES.petsData.find( m_TakePetData.Value.pet_no );

			//モデルを非表示にする
			m_PetViewer.EnableModel	= false;

			YesNoExec yes_no_exec = YesNoExec.Create( ( bool res ) => {

				yes_no	= res;

			}, StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE10 )
			, string.Format( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE11 ), take_ele.pet_name, m_SelectPetEle.pet_name ) );

			yes_no_exec.SetButtonText( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE12 ), StringTable.GetStringTable( StringTable.TableData.COMMON_CLOSE ) );

			//閉じるまで待つ
			while( yes_no_exec != null ) {

				yield return null;

			}

			//キャンセル
			if( !yes_no ) {

				if( m_SelectMode == PetManageWindow.WindowMode.Preview ) {

					m_PetViewer.EnableModel	= true;

				}

				m_IsClick	= false;

				yield break;

			}

		}

		CommonUtilBase.CreateConnectDialog();

		//連れて行く
		yield return CommonApi.PetChangeTakingStart( ( ServerApiResult res ) => {

			if( res == ServerApiResult.SUCCESS ) {

				isOk	= true;

			}

		}, m_SelectPetData.Value.pet_uid, true );

		// Only on success is the effect list fetched and the pet spawned; on failure the dialog
		// shows the stroll-failed text.
		if( isOk ) {

			title	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE10 );

			//取得したペットのステータス効果を表示する
			yield return CommonApi.PetGetStatusEffectStart( ( PetGetStatusEffectResponse.Info? info ) => {

				// When no effect info comes back, message stays empty and only the success line from
				// PBOX_TITLE13 is shown.
				if( !info.HasValue ) {

					return;

				}

				PetGetStatusEffectResponse.Info effect	= info.Value;

				// Example: add_hp 10 and add_str 3 give newline, heading, newline, HP label "
				// +10", STR label " +3", then the tail newline; stats that are zero are left out.
				message	= STATUS_EFFECT_HEAD_PREFIX + StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_STATUS_EFFECT ) + STATUS_EFFECT_HEAD_SUFFIX;

				if( effect.add_hp != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_HP ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_hp );

				}

				if( effect.add_sp != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_SP ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_sp );

				}

				if( effect.add_str != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_STR ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_str );

				}

				if( effect.add_vit != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_VIT ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_vit );

				}

				if( effect.add_int != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_INT ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_int );

				}

				if( effect.add_men != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_MEN ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_men );

				}

				if( effect.add_dex != 0 ) {

					message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.STATUS_TEXT_DEX ) + STATUS_EFFECT_VALUE_FORMAT, effect.add_dex );

				}

				message	+= STATUS_EFFECT_TAIL;

			}, m_SelectPetData.Value.pet_uid );

			// The success line is appended after any effect block, so it is the whole message when
			// no effect info came back.
			message	+= string.Format( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE13 ), m_SelectPetEle.pet_name );

			//ペットを出す
			if( PlayerController.inst.PetCtrl == null ) {

				PlayerController.inst.PetCtrl	= PetController.Create( PlayerController.inst, m_SelectPetEle );

			} else {

				PlayerController.inst.PetCtrl.Init( PlayerController.inst, m_SelectPetEle );

			}

		//失敗
		} else {

			title	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE10 );

			message	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_STROLL_FAILED );

		}

		CommonUtilBase.DeleteConnectDialog();

		// The OK callback must reactivate the object before StartCoroutine, because a coroutine
		// cannot start on an inactive object.
		OkWindowExec.Create( ( bool res ) => {

			gameObject.SetActive( true );

			//情報更新
			StartCoroutine( InfoUpdate() );

			//操作中でない
			m_IsClick	= false;

		}, title, message );

		// Hiding the window is the last step, since deactivating the object also stops the
		// coroutines running on it.
		gameObject.SetActive( false );
	}

	//連れ帰る
	private IEnumerator PetLeaveTask()
	{
		string title	= string.Empty;
		string message		= string.Empty;

		//操作中に設定
		m_IsClick	= true;

		CommonUtilBase.CreateConnectDialog();

		// The title is set in both outcomes; on failure the callback returns before deleting the
		// player's pet, leaving it in place.
		yield return CommonApi.PetChangeTakingStart( ( ServerApiResult res ) => {

			title	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE14 );

			//失敗
			if( res != ServerApiResult.SUCCESS ) {

				message	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_LEAVE_FAILED );

				return;

			}

			message	= string.Format( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE15 ), m_SelectPetEle.pet_name );

			//ペット削除
			if( PlayerController.inst.PetCtrl != null ) {

				PlayerController.inst.PetCtrl.Delete();

			}

		}, m_SelectPetData.Value.pet_uid, false );

		CommonUtilBase.DeleteConnectDialog();

		OkWindowExec.Create( ( bool res ) => {

			gameObject.SetActive( true );

			//未選択状態にして初期化する
			m_SelectPetData	= null;

			//情報更新
			StartCoroutine( InfoUpdate() );

			//操作中でない
			m_IsClick	= false;

		}, title, message );

		gameObject.SetActive( false );
	}

	//お気に入りのアップデート
	private IEnumerator FavoriteTask()
	{
		string title	= string.Empty;
		string message		= string.Empty;
		bool yes_no		= false;
		bool lock_state	= false;

		//操作中
		m_IsClick	= true;

		// lock_state is the target state, the opposite of the current lock_flg, and it selects
		// both the confirm text and the result text.
		PetData data	= m_SelectPetData.Value;

		if( data.lock_flg ) {

			//お気に入り解除
			title	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_UNLOCK );
			message	= string.Format( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE17 ), m_SelectPetEle.pet_name );

			lock_state	= false;

		} else {

			//お気に入り登録
			title	= StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_LOCK );
			message	= string.Format( StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_YOROSHIIKAME ), m_SelectPetEle.pet_name );

			lock_state	= true;

		}

		//モデルを非表示にする
		m_PetViewer.EnableModel	= false;

		YesNoExec yes_no_exec = YesNoExec.Create( ( bool res ) => {

			yes_no	= res;

		}, title, message );

		//閉じるまで待つ
		while( yes_no_exec != null ) {

			yield return null;

		}

		//キャンセル
		if( !yes_no ) {

			if( m_SelectMode == PetManageWindow.WindowMode.Preview ) {

				m_PetViewer.EnableModel	= true;

			}

			m_IsClick = false;

			yield break;

		}

		CommonUtilBase.CreateConnectDialog();

		//お気に入りに登録する
		yield return CommonApi.PetChangeLockStart( ( ServerApiResult res ) => {

			// The title from the confirm step is kept; only the message changes to the locked,
			// unlocked or failure text.
			if( res == ServerApiResult.SUCCESS ) {

				message	= lock_state ? StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_LOCKED ) : StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_UNLOCKED );

			//失敗
			} else {

				message	= lock_state ? StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_LOCK_FAILED ) : StringTable.GetStringTable( StringTable.TableData.PBOX_TITLE_UNLOCK_FAILED );

			}

		}, data.pet_uid, lock_state );

		CommonUtilBase.DeleteConnectDialog();

		// As in the stroll task, the window is reactivated before the reload coroutine starts and
		// hidden last.
		OkWindowExec.Create( ( bool res ) => {

			gameObject.SetActive( true );

			//情報更新
			StartCoroutine( InfoUpdate() );

			m_IsClick	= false;

		}, title, message );

		gameObject.SetActive( false );
	}

	//ストロールできるかどうか
	private void StrollButtonEnable( bool enable )
	{
		// Enabled uses white and disabled uses BUTTON_OFF_COLOR; the collider on the label's
		// parent follows the flag, which is what OnChildClick checks.
		Color color	= default( Color );

		//できる
		if( enable ) {

			color	= Color.white;

		//できない
		} else {

			color	= BUTTON_OFF_COLOR;

		} //if

		m_StrollButtonColor.Cancel( color );

		m_StrollButtonLabel.color	= color;

		m_StrollButtonBack.color	= color;

		m_StrollButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
	}

	//育成ができるかどうか
	private void CreateButtonEnable( bool enable )
	{
		// Same pattern as StrollButtonEnable, applied to the synthesis/evolution button.
		Color color	= default( Color );

		if( enable ) {

			color	= Color.white;

		} else {

			color	= BUTTON_OFF_COLOR;

		} //if

		m_CompoundButtonColor.Cancel( color );

		m_CreateButtonLabel.color	= color;

		m_CreateButtonBack.color	= color;

		m_CreateButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
	}

	//売却できるかどうか
	private void SellButtonEnable( bool enable )
	{
		// Same pattern for the sell button; RightInfoUpdate may call it twice for one pet, and the
		// later call wins.
		Color color	= default( Color );

		if( enable ) {

			color	= Color.white;

		} else {

			color	= BUTTON_OFF_COLOR;

		} //if

		m_SellButtonColor.Cancel( color );

		m_SellButtonLabel.color	= color;

		m_SellButtonBack.color	= color;

		m_SellButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
	}

	//ボタンクリック時
	public override void OnChildClick( GameObject component )
	{
		//止めている
		if( !component.GetComponent<Collider>().enabled ) {

			return;

		}

		StartCoroutine( OnClickTask( component ) );
	}

	//ボタンごとの処理
	private IEnumerator OnClickTask( GameObject component )
	{
		//操作中
		if( m_IsClick ) {

			// Any click while another operation holds m_IsClick is ignored; buttons are told apart
			// by their label's parent object.
			yield break;

		}

		//拡張
		if( component == m_ExtensionButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			// After the shop closes, the window is shown again and MainUIVisible and
			// invalidGamePlay are set on the way back.
			AcShopManager.Create( ( GameConstants.WindowResult res ) => {

				gameObject.SetActive( true );

				m_IsClick	= false;

				UIManager.MainUIVisible	= false;

				SceneManager.invalidGamePlay	= true;

			}, AcShopTopWindow.AcShopCategory.RECOMMEND_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopItemIdPetBoxFrame );

			gameObject.SetActive( false );

		//戻る
		} else if( component == m_BackButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			// Back reports NO and destroys the window; m_IsClick stays set because the object is
			// going away.
			m_Result( GameConstants.WindowResult.NO );

			Destroy( gameObject );

		//プレビュー
		} else if( component == m_PreviewButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			// Tab switches finish synchronously, so the busy flag is set and cleared within one
			// call.
			SetRightWindowMode( PetManageWindow.WindowMode.Preview );

			m_IsClick	= false;

		//ステータス
		} else if( component == m_StatusButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			SetRightWindowMode( PetManageWindow.WindowMode.Status );

			m_IsClick	= false;

		//ストロール
		} else if( component == m_StrollButtonLabel.transform.parent.gameObject ) {

			//今取得しているペットなら連れ帰る
			if( m_TakePetData.HasValue && m_TakePetData.Value.pet_uid == m_SelectPetData.Value.pet_uid ) {

				yield return PetLeaveTask();

			} else {

				yield return PetStrollTask();

			}

		//合成・進化
		} else if( component == m_CreateButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			//合成
			if( m_SynEvoMode == SynEvoMode.Synthesis ) {

				PetSynthesisMenu synthesis_menu	= null;

				//素材になれるペットを集める
				List<PetData> material_list	= new List<PetData>();

				// Synthesis materials exclude locked pets, pets with non-zero taking_mode, the
				// selected pet itself and the pet taken out.
				foreach( PetData pet in m_PetDatas ) {

					if( pet.lock_flg ) {

						continue;

					}

					if( pet.taking_mode != 0 ) {

						continue;

					}

					if( pet.pet_uid == m_SelectPetData.Value.pet_uid ) {

						continue;

					}

					if( m_TakePetData.HasValue && pet.pet_uid == m_TakePetData.Value.pet_uid ) {

						continue;

					}

					material_list.Add( pet );

				} //foreach

				synthesis_menu	= PetSynthesisMenu.Create( ( GameConstants.WindowResult res ) => {

					//キャンセル
					if( res == GameConstants.WindowResult.NO ) {

						Destroy( synthesis_menu.gameObject );

						gameObject.SetActive( true );

					} else {

						m_Result( GameConstants.WindowResult.YES );

						Destroy( synthesis_menu.gameObject );

						Destroy( gameObject );

					}

					m_IsClick	= false;

				}, material_list, m_SelectPetData.Value );

			//進化
			} else {

				PetEvolutionWindow.Create( ( GameConstants.WindowResult res ) => {

					//yes
					if( res == GameConstants.WindowResult.YES ) {

						m_Result( GameConstants.WindowResult.YES );

						Destroy( gameObject );

					//キャンセル
					} else {

						gameObject.SetActive( true );

					}

					m_IsClick	= false;

				}, m_SelectPetData.Value, m_SelectPetEle );

			}

			// Hidden after the child window is created, and shown again by that window's callback.
			gameObject.SetActive( false );

		//お気に入り
		} else if( component == m_FavoriteButtonLabel.transform.parent.gameObject ) {

			yield return FavoriteTask();

		//売却
		} else if( component == m_SellButtonLabel.transform.parent.gameObject ) {

			m_IsClick	= true;

			PetSellConfirmMenu sell_menu	= null;

			// The sell confirm menu takes a list, here holding only the selected pet.
			List<PetData> sell_list	= new List<PetData>();
			sell_list.Add( m_SelectPetData.Value );

			sell_menu	= PetSellConfirmMenu.Create( ( GameConstants.WindowResult res ) => {

				Destroy( sell_menu.gameObject );

				// Any result other than NO counts as a sale: YES is reported and the window is
				// destroyed.
				if( res != GameConstants.WindowResult.NO ) {

					m_Result( GameConstants.WindowResult.YES );

					Destroy( gameObject );

				//キャンセル
				} else {

					gameObject.SetActive( true );

					m_IsClick	= false;

				}

			}, sell_list );

			gameObject.SetActive( false );

		}
	}

	public override void OnBackKey()
	{
		//位置合わせの親が残っていたら
		if( OverlayUiPanelControl.isExist ) {

			return;

		}

		m_Result( GameConstants.WindowResult.NO );

		//削除
		Destroy( gameObject );
	}

	//位置合わせを設定
	private void SetFocus()
	{
		// Focus moves left and right over the list from GetFocusObjList, in the order it is built.
		m_FocusCom	= UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.LEFT_RIGHT, gameObject );

		//バックキー時のアクション
		m_FocusCom.onCancelKeyAction	= () => {

			//戻るボタン
			m_FocusCom.SelectObject( m_BackButtonLabel.transform.parent.gameObject, false );

		};
	}

	//位置合わせオブジェクトのリストを取得する
	private List<GameObject> GetFocusObjList()
	{
		// Order: the ten pooled bars, page controls, stroll, create, back, favorite, shop,
		// preview, status, items from the status description panel, then sell.
		List<GameObject> focusObjs	= new List<GameObject>();

		//ボックスページバー
		foreach( PetBar bar in m_PetBarList ) {

			//リストに追加
			focusObjs.Add( bar.gameObject );

		} //foreach

		//ボックスページ操作
		focusObjs.AddRange( m_BarPageCtrl.GetFocusObjList() );

		//ボタン
		focusObjs.Add( m_StrollButtonLabel.transform.parent.gameObject );
		focusObjs.Add( m_CreateButtonLabel.transform.parent.gameObject );

		focusObjs.Add( m_BackButtonLabel.transform.parent.gameObject );

		focusObjs.Add( m_FavoriteButtonLabel.transform.parent.gameObject );

		focusObjs.Add( m_ExtensionButtonLabel.transform.parent.gameObject );

		focusObjs.Add( m_PreviewButtonLabel.transform.parent.gameObject );
		focusObjs.Add( m_StatusButtonLabel.transform.parent.gameObject );

		//ステータス説明
		focusObjs.AddRange( m_StateDescPanel.GetFocusObjList() );

		//売却
		focusObjs.Add( m_SellButtonLabel.transform.parent.gameObject );

		return focusObjs;
	}
}
