/*
 * Shows released help entries as a paged list of reusable bars. Create builds the panel and stores
 * a result callback. Awake loads the bar prefab, makes the bars, sets labels, hides optional parts
 * based on data, platform and language, and sets up focus. Start then gathers the numbers of
 * released entries in ascending order and shows page one. Opening an entry or the movie hides this
 * panel until it returns. Closing or the back key calls the callback with true and destroys the
 * panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class HelpBookExec : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;

	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_ExplanationLabel;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement helpBookElement;

	//バー
	private GameObject m_BarPrefab;
    /// <summary>
    /// Bars per page. It is also the number of bar objects made once in CreateBar and reused for
    /// every page.
    /// </summary>
    readonly int MAX_BAR_COUNT = 10;
    private UIFocusableComponent m_FocusCom;
    private List<HelpItemBar> m_BarList;

	/// <summary>
	/// リリースしたNoリスト
	/// </summary>
	private List<byte> m_ReleaseNoList;

	/// <summary>
	/// Only invoked, with true, when the panel closes through the close button or the back key.
	/// </summary>
	private Action<bool> m_Result;

	//============================================
	// Public
	//============================================

	/// <summary>
	///  外部からのUIの作成
	/// </summary>
	/// <returns>HelpBookExec</returns>
	static public HelpBookExec Create( Action<bool> res)
	{
		HelpBookExec window = CommonApiBase.CreateUi( "HelpBookPanel", "UI_WINDOW_HELPBOOK" ).GetComponent<HelpBookExec>();
		window.m_Result = res;
		return window;

	}

	//============================================
	// System
	//============================================

	protected override void Awake()
	{
		base.Awake();

		m_BarList = new List<HelpItemBar>();

		//バーのプレファブの取得
		m_BarPrefab = Resources.Load("UiPrefabs/HelpItemBar") as GameObject;

		//ScrollBarPanelへのデリゲートの登録
		m_ScrollBarPanel.BarClickFunc = ( GameObject bar ) => { ClickBar(bar); };

		{
			ConstElement obj = GlobalResources.GLOBAL_RESOURCES.constData.Find("constData");
			ContentInviteData invitedata = GlobalResources.GLOBAL_RESOURCES.contentInviteData;
			// Find returns a nullable struct. helpBookElement stays null unless an entry exists
			// and is enabled, which hides the help-book button and makes OnClickHelpBook return
			// early.
			ContentInviteElement? element = invitedata.Find( UiWindowNameEnum.HELP_BOOK );
			if ( element != null)
			{
				ContentInviteElement cicon = (ContentInviteElement)element;
				if ( cicon.isEnable )
				{
					helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(cicon.help_book_id);
				}
			}
			if ( helpBookElement == null )
			{
				m_helpBookButton.SetActive( false );
			}
			if( obj != null )
			{
				Transform view = transform.Find( "m_ExplanationView" );
				if ( view != null )
				{
					// A first const value of "1" leaves the explanation sprite and collider as
					// they were, and any other value turns both off; &= can never switch them back
					// on.
					bool active = obj.value[0] == "1";
					UISlicedSprite title = view.GetComponent<UISlicedSprite>();
					title.enabled &= active;
					Collider titleCol = view.GetComponent<Collider>();
					titleCol.enabled &= active;
				}
			}
		}

		// On iPhone, or in any language other than Japanese, this turns off the explanation sprite
		// and the movie button collider regardless of the const value above.
		if ( Application.platform == RuntimePlatform.IPhonePlayer || StringTable.languageType != LanguageType.JAPANESE )
		{
			gameObject.transform.Find( "m_ExplanationView" ).GetComponent<UISlicedSprite>().enabled = false;
			gameObject.transform.Find( "m_MovieButton" ).GetComponent<BoxCollider>().enabled = false;
		}

		//リリースしたヘルプのNOを格納
		m_ReleaseNoList = new List<byte>();



		//タイトル名
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.HELP_BOOK_LABEL);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BOX_PRESENT_CLOSE_BUTTON);
		m_ExplanationLabel.text = StringTable.GetStringTable(StringTable.TableData.HELP_BOOK_EXPLANATION);

		// Must run before SetFocus, because the focus list is built from m_BarList.
		CreateBar();

		// The page argument is ignored; UpdateBar reads NowPage itself.
		m_BarPageCtrl.UpdateFunc = (int page) => 
		{
			UpdateBar();
		};

		SetFocus();
	}

	void Start()
	{
		//辞書をソートして格納
		var releaseDict = new SortedList<byte, HelpBookManager.ReleaseState>();
		// Copying into a SortedList orders the entries by help number, so the bars list them
		// ascending.
		foreach ( KeyValuePair<byte, HelpBookManager.ReleaseState> data in HelpBookManager.m_inst.HelpFlagDict.GetEnumerable())
		{
			releaseDict.Add( data.Key, data.Value );
		}

		foreach ( KeyValuePair<byte, HelpBookManager.ReleaseState> dic in releaseDict)
		{
			if ( dic.Value != HelpBookManager.ReleaseState.NON )
			{
				m_ReleaseNoList.Add(dic.Key);
			}
		}

		//ページの設定
		m_BarPageCtrl.CalcMaxPage(m_ReleaseNoList.Count, MAX_BAR_COUNT);
		// NowPage is set directly, so UpdateBar is called explicitly afterwards.
		m_BarPageCtrl.NowPage = 1;

		//バーを一度作成してインスタンスのコンポーネントを取得して表示を切り替える
		UpdateBar();
	}

	void CreateBar()
	{
		HelpItemBar instBar;
		for(int i = 0 ; i < MAX_BAR_COUNT; i++)
		{
			instBar = ChatWindowExec.CreatePreUI( m_BarPrefab, m_ScrollBarPanel.BarRoot.transform ).GetComponent<HelpItemBar>();


			//ScrollBarPanelへの登録
			m_ScrollBarPanel.AddBar(instBar.gameObject);
			//リポジション
			m_ScrollBarPanel.BarRoot.Reposition();
			//とりあえず消しておく
			instBar.gameObject.SetActive(false);
			m_BarList.Add(instBar);
		}
	}

	/// <summary>
	/// バーの表示を変える
	/// </summary>
	void UpdateBar()
	{
		if(m_ReleaseNoList == null)
			return;

		var tmpFilter = HelpBookManager.m_inst.HelpFlagDict;


		// Example: on page 2 the start index is 10, so the bars show list indices 10 to 19; with
		// 14 released entries, bars 4 to 9 are hidden.
		int startIndex = ((m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT);

		for(int i = 0 ; i < MAX_BAR_COUNT ; i++)
		{

			int helpContentIndex = startIndex + i;

			if(helpContentIndex >= m_ReleaseNoList.Count)
			{
				m_BarList[i].gameObject.SetActive(false);
				continue;
			}

			//ヘルプを取得して設定して有効化
			HelpBookElement helpElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(m_ReleaseNoList[helpContentIndex]);
			// A number with no help data hides its bar, leaving an empty slot within the page.
			if(helpElement == null)
			{
				m_BarList[i].gameObject.SetActive(false);
				continue;
			}

			//有効
			m_BarList[i].gameObject.SetActive(true);
			m_BarList[i].Element = helpElement;
			// The state is looked up again by help number in the manager dictionary.
			m_BarList[i].ReleaseState = tmpFilter[m_ReleaseNoList[helpContentIndex]];
			//名前とカテゴリの更新
			m_BarList[i].SetLabel();

		}

		//ScrollBarのリセット
		m_ScrollBarPanel.ScrollReset();
	}
	/// <summary>
	/// バークリック時の処理
	/// </summary>
	void ClickBar(GameObject obj)
	{
		HelpItemBar instbar = obj.GetComponent<HelpItemBar>();
		//出現時は新規→リリースに変更させる
		if (instbar.ReleaseState == HelpBookManager.ReleaseState.NEW)
		{
			// Saves the change and also updates the bar, so a second click does not save again.
			HelpBookManager.m_inst.HelpFlagSave(instbar.Element.helpNo, HelpBookManager.ReleaseState.RELEASE);
			instbar.ReleaseState = HelpBookManager.ReleaseState.RELEASE;
		}

		//Panel消去
		gameObject.SetActive(false);
		// The callback reactivates this panel whatever res is.
		HelpContentExec.Create( ( bool res ) => { gameObject.SetActive( true ); }, instbar.Element);
	}

	/// <summary>
	/// おしたら呼ばれる関数
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if (name == null)
		{
			return;
		}
		//×ボタン
		if (name == "m_CloseButton")
		{
			// The callback runs before the object is destroyed.
			m_Result( true );
			DestroyImmediate( gameObject );
			return;
		}

		//こちら
		if (name == "m_HelpBookButton")
		{
			OnClickHelpBook();
			return;
		}

		//映す
		if (name == "m_MovieButton")
		{
			gameObject.SetActive(false);
			// Started through CommonUtilBase because this object was just deactivated, and Unity
			// cannot run a coroutine on an inactive object.
			CommonUtilBase.StartCoroutine(StartTutorialMovieMenu());
			return;
		}
	}

    private void OnClickHelpBook()
    {
		if(helpBookElement == null)
			return;

		//パネルの非表示
		gameObject.SetActive( false );
		//ヘルプ一つの表示
		HelpContentExec contentExec = HelpContentExec.Create( ( bool res ) => { gameObject.SetActive( true ); }, helpBookElement);
    }

	/// <summary>
	/// 動画再生の処理
	/// </summary>
	private IEnumerator StartTutorialMovieMenu()
    {
        // 再生
        TutorialMovieMenu menu = TutorialMovieMenu.Create();

        // 再生が終わるまで待つ
        while (menu != null)
        {
            yield return null;
        }

        gameObject.SetActive(true);
    }

	/// <summary>
	/// バックキー
	/// </summary>
	public override void OnBackKey()
	{
		m_Result( true );
		DestroyImmediate( gameObject );
	}

	void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject );
		// The cancel key only moves focus to the close button, the parent of its label; it does
		// not close the panel.
		m_FocusCom.onCancelKeyAction = () => { m_FocusCom.SelectObject( m_CloseButtonLabel.transform.parent.gameObject, false);};
	}

	/// <summary>
	/// フォーカスオブジェクトリストの取得
	/// </summary>
	/// <returns></returns>
	List<GameObject> GetFocusObjList()
	{
		List<GameObject> res = new List<GameObject>();
		foreach( HelpItemBar bar in m_BarList)
		{
			res.Add( bar.gameObject );
		}

		// Focus order is the bars, then the page controls, then the close button.
		res.AddRange( m_BarPageCtrl.GetFocusObjList() );
		
		res.Add( m_CloseButtonLabel.transform.parent.gameObject );
		return res;
	}
}
