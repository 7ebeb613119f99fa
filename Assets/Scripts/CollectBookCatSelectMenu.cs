/*
 * Shows the entries of one collection-book category as a scrollable list of name bars and opens
 * the list of registered items for the entry the player picks. Create loads the panel and adds it
 * to the UI objects deleted as a group, Awake prepares the manager reference, focus and fixed
 * labels, and Init must then be called with a category to fill the title and bars. CreateBarList
 * reads the manager's AssortItemDic for that category, and each bar keeps its entry key in ExAttr1
 * so clicks can be mapped back to the dictionary. Back requests start the manager's main-menu
 * coroutine.
 */
using System.Collections.Generic;

using UnityEngine;

//! <summary>
//! コレクションブック・カテゴリ選択メニュー
//! </summary>
public class CollectBookCatSelectMenu : UiPanelControl {

	//====================================================================================================
	//	データメンバ
	//====================================================================================================

	[SerializeField]
	private UILabel m_TitleLabel = null;								// タイトルラベル
	[SerializeField]
	private UILabel m_BackButtonLabel = null;							// 戻るボタンラベル
	[SerializeField]
	private ScrollBarPanel m_ScrollBarPanel = null;						// スクロールパネル

	// カテゴリ名
	private string m_SelectCat;
	// コレクションブック管理クラス
	private CollectBookMenuManager m_Mane;
	// バーのデータが入ってるリスト
	private List<NameBar> m_BarList;
	// 戻れるかフラグ
	private bool m_IsBackKey;
	// フォーカス
	private UIFocusableComponent m_FocusCom;

	//====================================================================================================
	//	メンバ関数
	//====================================================================================================


	// <summary>
	// コレクションブック・カテゴリ選択メニューを生成
	// </summary>
	public static CollectBookCatSelectMenu Create() {

		// The component is read from the freshly created UI object, so the prefab at this path is
		// expected to carry a CollectBookCatSelectMenu.
		CollectBookCatSelectMenu res = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Canvas/CollectBook/panel_collectBookCatSelect" ).GetComponent< CollectBookCatSelectMenu >();			// UIをロード＆参照を取得.

		// 追加されたUI管理用ゲームオブジェクト.
		// 現状、コレクションブック関連のUI全部を1つのゲームオブジェクト内にまとめているので、個々の動的生成では管理リストに分けて入れたくない.
		// AddDeleteUiObject は、クエスト中断する過程でコレクションブック関連の UI が全部消えていない問題を解決するために作っている.
		CommonApiBase.AddDeleteUIObject( res.gameObject );	// このシーン中に表示されているコレクションブック関連のUIを全部一まとめにしておく.
		return res;
	}

	//====================================================================================================
	// 初期化
	//====================================================================================================

	protected override void Awake() {
		// The manager instance is cached here and used by every later lookup, so
		// CollectBookMenuManager.Inst must exist before this panel wakes.
		base.Awake();
		
		m_Mane = CollectBookMenuManager.Inst;						// 管理クラスを取得.
		m_BarList = new List<NameBar>();							// バーのリストを生成.
		// The bar list is still empty at this point, so the focus created here only covers the
		// back button until Init refreshes it.
		SetFocus();													// フォーカスの設定.

		SetText();													// テキストを設定.
	}

	/// <summary>
	/// テキスト類の設定.
	/// </summary>
	private void SetText() {
		
		// The title stays blank until Init knows the category and builds it.
		m_TitleLabel.text = string.Empty;
		m_BackButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.SYS_001 );


	}
	
	//====================================================================================================
	// メニューの初期化
	//====================================================================================================

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init( string  SelectCat) {

		// m_IsBackKey is false by default, so the back key does nothing until Init has run.
		m_IsBackKey = true;								// 戻ってOKの状態に.
		m_SelectCat = SelectCat;						// 選択したカテゴリを記録.

		// The empty-string key asks for the registered count across the whole category, unlike the
		// per-entry counts on the bars.
		m_TitleLabel.text = m_SelectCat + StringTable.GetStringTable( StringTable.TableData.EVE_xxx_280 ) + m_Mane.GetRegistItemNum( m_SelectCat, string.Empty ).ToString() + StringTable.GetStringTable( StringTable.TableData.SYS_005 );	// タイトル文を生成

		CreateBarList();								// バーを生成.

		// Focus is reset after the bars exist so the new bars plus the back button become the
		// focus targets.
		m_FocusCom.SetParts( GetFocusObjList(), true ); // フォーカスの設定
	}

	/// <summary>
	/// バーを生成.
	/// </summary>
	private void CreateBarList() {

		// Old bars are removed first so calling Init again for another category does not stack
		// bars.
		m_ScrollBarPanel.AllBarDestroy();

		// バーを生成.
		m_ScrollBarPanel.CreateAndSetBar< NameBar >( ( bar, index ) => { },
			( list ) => { m_BarList = list; },
			m_Mane.AssortItemDic[ m_SelectCat ].Count, NameBar.ResPath, this );

		// Bars are filled by position in dictionary key order, so bar N gets the Nth key; this
		// expects m_BarList to hold one bar per key when the loop runs.
		int idx = 0;
		// カテゴリー辞書から、キーを割り出しながら.
		foreach ( var key in m_Mane.AssortItemDic[ m_SelectCat ].Keys ) {

			m_BarList[ idx ].NameText = key + " " + m_Mane.GetRegistItemNum( m_SelectCat, key ) + StringTable.GetStringTable( StringTable.TableData.SYS_004 );
			// ClickBar reads this key back to look up the entry's item list and its registered
			// count.
			m_BarList[ idx ].ExAttr1 = key;// 逆引きに使いたいのでキーの情報をいれておく.

			idx++;
		}
	}
	//====================================================================================================
	// 各種コールバック
	//====================================================================================================

	/// <summary>
	/// 子階層のイベントを受け取る.
	/// </summary>
	public override void OnChildClick( UnityEngine.GameObject component ) {

		// Children are told apart only by GameObject name, so renaming the bar or back button
		// objects in the prefab stops these cases from matching.
		switch ( component.name ) {
			case "panel_nameBar":				// バー.
				ClickBar( component );
				break;
			case "button_back":					// 戻るボタン.

				ClickBack();

				break;
		}
	}

	/// <summary>
	/// 戻るキーが呼ばれた.
	/// </summary>
	public override void OnBackKey() {

		// The back key goes through the same path as the back button, but only after Init.
		if ( m_IsBackKey ) {						// 戻ってOKなら.
			ClickBack();							// 戻る.
		}
	}

	//====================================================================================================
	// ボタン押下
	//====================================================================================================

	/// <summary>
	/// 戻るボタン押下
	/// </summary>
	private void ClickBack() {

		// The coroutine is started on the manager rather than on this panel.
		CollectBookMenuManager.Inst.StartCoroutine( m_Mane.ChangeMainMenu() );
	}

	/// <summary>
	/// バーを押下
	/// </summary>
	private void ClickBar( GameObject barObject ) {

		// スクリプトを取得.
		NameBar bar = barObject.GetComponent< NameBar >();

		// 登録されていなければ遷移しない.
		int registItemNum = m_Mane.GetRegistItemNum( m_SelectCat, bar.ExAttr1 );
		// Entries with no registered items are ignored, so clicking them opens nothing.
		if ( registItemNum == 0 ) return;

		#region 紙を切れるフラグが立ってていっぱい持ってるとは限らないので

		// In paper mode the list is filtered and joined with NEXT_CATEGORY_SEP; otherwise the full
		// list is passed with ITEM_CATEGORY_SEP.
		if ( m_Mane.IsUsePaperMode ) {

			// 解析値が規定以上のものだけを抜き出す.
			CollectBookUI.CollectBookItemInfo tmp;

			List<CollectBookUI.CollectBookItemInfo> list = new List<CollectBookUI.CollectBookItemInfo>();
			foreach ( var itemInfo in m_Mane.AssortItemDic[ m_SelectCat ][ bar.ExAttr1 ] ) {
				tmp = itemInfo;

				// Only items with analysisVal of at least 100 pass; for example 100 is kept and 99
				// is dropped, so the list can be shorter than the registered count.
				if ( 100 <= tmp.analysisVal ) {
					list.Add( tmp );
				}
			}

			m_Mane.ChangeRegistListMenu( list, this.gameObject,
				m_SelectCat + GameDefine.NEXT_CATEGORY_SEP + bar.ExAttr1 );
		} else {
			m_Mane.ChangeRegistListMenu( m_Mane.AssortItemDic[ m_SelectCat ][ bar.ExAttr1 ], this.gameObject,
				m_SelectCat + GameDefine.ITEM_CATEGORY_SEP + bar.ExAttr1 );
		}
		#endregion



	}

	// <summary>
	// フォーカスの設定
	// </summary>
	void SetFocus() {
		// フォーカスの作成.

		// フォーカスしたいゲームオブジェクトを配列にして渡して、操作形態を設定.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.VERTICAL, this.gameObject );

	}

	// <summary>
	// フォーカスの設定
	// </summary>
	List< GameObject > GetFocusObjList() {

		// Order matters for vertical focus: bars in list order first, then the back button last.
		List< GameObject > ret = new List<GameObject>();

		// 登録されてる物全部.
		foreach ( var item in m_BarList ) {
			ret.Add( item.gameObject );
		}

		// 戻るボタンも追加
		ret.Add( m_BackButtonLabel.transform.parent.gameObject );
		return ret;
	}

}
