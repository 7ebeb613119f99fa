/*
 * Shows a paged list of tutorial movies and plays the one the player picks. Awake hides the main
 * UI, sets the labels and copies the movie id list; Start then builds a fixed pool of bars once
 * and fills them for the current page, and each page change refills the same pool instead of
 * creating new bars. A bar click hides this window and starts a coroutine that asks for
 * confirmation and plays the movie in one of three ways, chosen by the element's play style. Each
 * play path ends by reactivating the window, and the back key restores the main UI and destroys
 * it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//====================================================================================
/// <summary>
/// チュートリアル動画確認画面
/// </summary>
//====================================================================================
public class TutorialMovieMenu : UiPanelControl
{
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_CloseButtonLabel;
	/// <summary>
	/// Scroll panel that owns the bar grid and reports bar clicks through BarClickFunc.
	/// </summary>
	[SerializeField] private ScrollBarPanel_lambda				m_ScrollBarPanel;
	/// <summary>
	/// Paging control; its current page sets which slice of m_DataList the bars show.
	/// </summary>
	[SerializeField] private BarPageControl						m_BarPageCtrl;

	/// <summary>
	/// Last clicked bar, kept so its highlight can be cleared when another bar is clicked.
	/// </summary>
	private TutorialMovieBar m_selectBar = null;

	private Color32 SELECT_COLOR = new Color32(84, 255, 0, 80);
	private Color32 NONE_COLOR = new Color32(0, 0, 0, 255);

	/// <summary>
	/// Size of the bar pool and the number of rows per page.
	/// </summary>
	private int MAX_BAR_COUNT = 20;
	/// <summary>
	/// Total movie count from the movie data; used for the page count and to hide rows past the
	/// end.
	/// </summary>
	private int m_MaxElement;
	private List<TutorialMovieBar> m_BarList = new List<TutorialMovieBar>();
	/// <summary>
	/// Bar pool in creation order; entry i is row i on every page.
	/// </summary>
	private List<MovieBar> m_barList = new List<MovieBar>();

	/// <summary>
	/// Thin wrapper around a bar reference. Copying the struct still points at the same bar, so
	/// changes made through mBar.bar reach the real object.
	/// </summary>
	private struct MovieBar
	{
		public TutorialMovieBar bar;

		public MovieBar(TutorialMovieBar _bar)
		{
			bar = _bar;
		}
	}

	//====================================================================================
	// 再生スタイル
	//====================================================================================
	public enum MovieStyle
	{
		/// <summary>
		/// Values come from casting the element's PlayStyle. Any value other than these three makes
		/// PlayMovie reactivate the window without playing.
		/// </summary>
		WebViep = 0,			// WebView(ムービーの開始を受け取れない為、非推奨）
		Application = 1,		// アプリで再生
		Local = 2,				// ローカルから再生（デバッグ用）
	}

	/// <summary>
	/// Set while OnChildTask runs so that OnChildClick ignores repeated clicks.
	/// </summary>
	private bool m_isClick = false;

	/// <summary>
	/// Movie ids in list order, filled in Awake. Row i on a page reads the entry at the page offset
	/// plus i.
	/// </summary>
	private List<int> m_DataList = new List<int>();

	//====================================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//====================================================================================
	public static TutorialMovieMenu Create()
	{
		TutorialMovieMenu movieMenu = CommonApi.CreateUi("UI/TutorialMenuWindow/TutorialMovieMenuWindow", "TutorialMovieMenuWindow").GetComponent<TutorialMovieMenu>();

		return movieMenu;
	}

	//====================================================================================
	/// <summary>
	/// 初期化
	/// </summary>
	//====================================================================================
	protected override void Awake()
	{
		base.Awake();

		// Stays hidden while this window is open. It is shown again only in OnBackKey or
		// OnChildTask.
		UIManager.MainUIVisible = false;

		m_BarPageCtrl.NowPage = 1;

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.MENU_POSSIBLE);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER0034);

		// Filled in Awake so the ids are ready before Start's first UpdateBar reads them.
		GlobalResources.GLOBAL_RESOURCES.tutorialMovieData.addIdList(ref m_DataList);
	}

	//====================================================================================
	/// <summary>
	/// スタート
	/// </summary>
	//====================================================================================
	private void Start()
	{
		//ページング設定
		m_MaxElement = GlobalResources.GLOBAL_RESOURCES.tutorialMovieData.element_count;

		// CreateBar must run first, because UpdateBar indexes m_barList from 0 to MAX_BAR_COUNT -
		// 1.
		CreateBar();
		UpdateBar();

		m_ScrollBarPanel.BarClickFunc = (GameObject bar) =>
		{
			ClickBar(bar);
		};

		// ページ移動
		m_BarPageCtrl.UpdateFunc = (page) =>
		{
			UpdateBar();
		};
	}

	//====================================================================================
	/// <summary>
	/// バー生成
	/// </summary>
	//====================================================================================
	private void CreateBar()
	{
		// The prefab is loaded once and instantiated MAX_BAR_COUNT times.
		GameObject prefab = (GameObject)Resources.Load("UI/TutorialMenuWindow/MovieBar");

		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			TutorialMovieBar bar = ChatWindowExec.CreatePreUI(prefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<TutorialMovieBar>();

			InitBar(bar);

			MovieBar mBar = new MovieBar(bar);
			m_barList.Add(mBar);

			m_ScrollBarPanel.AddBar(bar.gameObject);
		}

		m_ScrollBarPanel.ScrollReset();
	}

	//====================================================================================
	/// <summary>
	/// バー基本要素初期化
	/// </summary>
	//====================================================================================
	private void InitBar(TutorialMovieBar bar)
	{
		// The grid's cell size is applied to each bar's collider and sprite so the click area and
		// background match the layout cell.
		float cellWidth = m_ScrollBarPanel.BarRoot.cellWidth;
		float cellHeight = m_ScrollBarPanel.BarRoot.cellHeight;

		// Lets a drag that starts on a bar scroll the panel.
		UIDragPanelContents dragPanelContents = bar.gameObject.AddComponent<UIDragPanelContents>();
		dragPanelContents.draggablePanel = m_ScrollBarPanel.GetComponent<UIDraggablePanel>();

		bar.GetComponent<BoxCollider>().size = new Vector3(cellWidth, cellHeight, 1);

		bar.GetComponentInChildren<UISlicedSprite>().transform.localScale = new Vector3(cellWidth, cellHeight, 1);

		bar.BackGround.color = NONE_COLOR;
	}

	//====================================================================================
	/// <summary>
	/// バー更新
	/// </summary>
	//====================================================================================
	private void UpdateBar()
	{
		// Offset of this page's first id. For example, if NowPageAsIdx is 2, addIdx is 40 and rows
		// 0 to 19 show list entries 40 to 59.
		int addIdx = m_BarPageCtrl.NowPageAsIdx * MAX_BAR_COUNT;

		// The maximum page is recomputed on every refill from the total count and the rows per
		// page.
		m_BarPageCtrl.CalcMaxPage(m_MaxElement, MAX_BAR_COUNT);

		TutorialMovieData data = GlobalResources.GLOBAL_RESOURCES.tutorialMovieData;

		for (int i = 0; i < MAX_BAR_COUNT; i++)
		{
			MovieBar mBar = m_barList[i];

			// Rows past the end are hidden. With 25 movies and addIdx 20, rows 0 to 4 are shown
			// and rows 5 to 19 are hidden.
			if (i + addIdx >= m_MaxElement)
			{
				mBar.bar.gameObject.SetActive(false);
			}
			else
			{
				TutorialMovieElement trainData = data.find(m_DataList[i + addIdx]);
				// When find returns null, the bar keeps the id and name it already had but is
				// still shown.
				if (trainData != null)
				{
					mBar.bar.CategoryNo = trainData.Id;
					mBar.bar.CategoryName = trainData.Name;
				}
				mBar.bar.gameObject.SetActive(true);
			}

			// Every row's label color is reset to white, hidden rows included.
			mBar.bar.UILableColor = Color.white;
		}

		m_ScrollBarPanel.ScrollReset();
	}

	//====================================================================================
	/// <summary>
	/// バークリックメソッド
	/// </summary>
	//====================================================================================
	private void ClickBar(GameObject barObject)
	{
		// The window stays hidden during the confirmation and playback. Each play coroutine sets
		// it active again when it finishes or is declined.
		gameObject.SetActive(false);

		TutorialMovieBar clickedBar = barObject.GetComponent<TutorialMovieBar>();
		if (m_selectBar != null)
		{
			m_selectBar.BackGround.color = NONE_COLOR;
		}

		clickedBar.BackGround.color = SELECT_COLOR;
		// The coroutine runs through CommonUtilBase, not this component, because a coroutine on
		// this component would stop once its GameObject was deactivated above. The element may be
		// null if the bar's CategoryNo is not found.
		CommonUtilBase.StartCoroutine(PlayMovie(GlobalResources.GLOBAL_RESOURCES.tutorialMovieData.find(clickedBar.CategoryNo)));

		m_selectBar = clickedBar;
	}

	//====================================================================================
	/// <summary>
	/// 動画再生
	/// </summary>
	//====================================================================================
	private IEnumerator PlayMovie(TutorialMovieElement data)
	{
		if (data == null)
		{
			gameObject.SetActive(true);
			yield break;
		}

		// Integer play styles are cast straight to the enum. An unknown value reaches the final
		// else branch.
		MovieStyle style = (MovieStyle)data.PlayStyle;
		if (style == MovieStyle.WebViep)
		{
			CommonUtilBase.StartCoroutine(PlayWeb(data));
		}
		else if (style == MovieStyle.Application)
		{
			CommonUtilBase.StartCoroutine(PlayApp(data));
		}
		else if (style == MovieStyle.Local)
		{
			CommonUtilBase.StartCoroutine(PlayLocal(data));
		}
		else
		{
			gameObject.SetActive(true);
		}
	}

	//====================================================================================
	/// <summary>
	/// WEBで再生
	/// </summary>
	//====================================================================================
	IEnumerator PlayWeb(TutorialMovieElement data)
	{
		bool bPlayMovie = false;
		bool bLoadWait = true;

		// The yes/no callback stores the answer and clears bLoadWait. The loop below then polls it
		// once per frame.
		yield return YesNoExec.Create((bool isYes) => {bPlayMovie = isYes; bLoadWait = false;},
										data.Name, StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER4891));

		while (true)
		{
			if (bLoadWait == false)
				break;

			yield return null;
		}

		if (bPlayMovie == false)
		{
			gameObject.SetActive(true);
			yield break;
		}

		// The server session timeout is set from the movie's play time around playback and set
		// back to 0 afterward.
		CommonApi.SetServerSessionTimeOut((int)(data.PlayTime));

		WebViewShopWindow webview = WebViewShopWindow.MovieWeb(data.Path, -500);

		CommonApi.SetServerSessionTimeOut(0);

		// Polls each frame until webview compares equal to null. If the main player dies first,
		// the view is closed and the reference cleared, which ends the loop.
		while (true)
		{
			if (webview == null) break;

			// プレイヤーが倒れたら再生を閉じる
			if (NetManager.inst.mainPlayer.FieldPlayerCtrl.IsDead)
			{
				webview.CloseWebView();
				webview = null;
			}

			yield return null;
		}

		gameObject.SetActive(true);
	}

	//====================================================================================
	/// <summary>
	/// アプリ内で再生
	/// </summary>
	//====================================================================================
	IEnumerator PlayApp(TutorialMovieElement data)
	{
		bool bPlayMovie = false;
		bool bLoadWait = true;

		yield return YesNoExec.Create((bool isYes) => {bPlayMovie = isYes; bLoadWait = false;},
										data.Name, StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER4891));

		while (true)
		{
			if (bLoadWait == false)
				break;

			yield return null;
		}

		if (bPlayMovie == false)
		{
			gameObject.SetActive(true);
			yield break;
		}

		CommonApi.SetServerSessionTimeOut((int)(data.PlayTime));

		// Unlike PlayWeb, this branch keeps no handle and does not wait for the view to close.
		WebViewShopWindow.MovieWeb(data.Path);

		CommonApi.SetServerSessionTimeOut(0);

		gameObject.SetActive(true);
	}


	//====================================================================================
	/// <summary>
	/// アプリ内のローカルで再生（開発用）
	/// </summary>
	//====================================================================================
	IEnumerator PlayLocal(TutorialMovieElement data)
	{
		bool bPlayMovie = false;
		bool bLoadWait = true;

		yield return YesNoExec.Create((bool isYes) => {bPlayMovie = isYes; bLoadWait = false;},
										data.Name, StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER4891));

		while (true)
		{
			if (bLoadWait == false)
				break;

			yield return null;
		}

		if (bPlayMovie == false)
		{
			gameObject.SetActive(true);
			yield break;
		}

		// The download URL and the cached file path share the same relative data.Path, one on the
		// resource server and one under the temporary cache movie directory.
		string url = ServerInfo.currentServerInfo.ResourceServerDataUrl + data.Path;
		string fileName = Application.temporaryCachePath + Common.MOVIE_DIRECTORY + data.Path;

		CommonApi.SetServerSessionTimeOut(data.PlayTime);

		// The element's integer control mode is cast directly to Unity's
		// FullScreenMovieControlMode.
		FullScreenMovieControlMode controlMode = (FullScreenMovieControlMode)data.ControlMode;

		if (System.IO.File.Exists(fileName) == false)
		{
			// bLoadWait is reused to wait for the download prompt. Declining clears it at once.
			// Otherwise the download's callback clears it once the file is written, or after a
			// failure or interruption notice has been closed.
			bLoadWait = true;

			yield return YesNoExec.Create((bool isYes) =>
			   {
				   if (isYes == true)
				   {
					   CommonUtilBase.StartCoroutine(WWWUtil.LoadWWWInterruption
						(
								(bool complete) => { bLoadWait = false; },
							  url,
							  fileName,
							  true,
							  0
							  )
						   );
				   }
				   else
				   {
					   bLoadWait = false;
				   }
			   },
				StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER4883),
				StringTable.GetStringTable(StringTable.TableData.STRING_NUMBER3912)
			);

			while (true)
			{
				if (bLoadWait == false)
					break;

				yield return null;
			}
		}

		// The check runs again after the prompt, so a declined or failed download skips playback.
		// The timeout is still reset and the window still reactivated.
		if (System.IO.File.Exists(fileName) == true)
		{
			yield return Handheld.PlayFullScreenMovie(url, Color.black, controlMode);
		}

		CommonApi.SetServerSessionTimeOut(0);

		gameObject.SetActive(true);
	}


	//====================================================================================
	/// <summary>
	/// 戻る
	/// </summary>
	//====================================================================================
	public override void OnBackKey()
	{
		// The main UI is restored before the window is destroyed, matching what Awake hid.
		UIManager.MainUIVisible = true;
		DestroyImmediate(gameObject);
	}

	//====================================================================================
	/// <summary>
	/// バークリック
	/// </summary>
	//====================================================================================
	public override void OnChildClick(GameObject component)
	{
		// A click that arrives while an earlier one is still being handled is dropped.
		if (m_isClick == true)
			return;

		m_isClick = true;
		StartCoroutine(OnChildTask(component));
	}

	//====================================================================================
	/// <summary>
	/// バークリック時の処理
	/// </summary>
	//====================================================================================
	private IEnumerator OnChildTask(GameObject component)
	{
		// Dispatches on the clicked object's name. The single case does the same as OnBackKey.
		string barName = component.name;
		switch (barName)
		{
			case "":
				UIManager.MainUIVisible = true;
				DestroyImmediate(gameObject);
				break;
		}

		// Clears the guard so that the next child click is accepted.
		m_isClick = false;

		yield return null;
	}
}
