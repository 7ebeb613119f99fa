/*
 * Shows a paged guild message board. BulletinBoardUpdate fetches messages from the server in
 * batches of 50 into m_guildMessageS, and PageUpdate rebuilds one page of log bar objects from
 * that list. The comment button opens a touch keyboard that Update polls each frame; when input
 * finishes, commentSend cleans the text and posts it, and a successful post reloads the board. The
 * focus list is rebuilt whenever the bars change, so focus follows the current page. Closing by
 * button or back key calls the close callback and then destroys the window.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GuildBulletinBoardWindow : UiPanelControl {

	[SerializeField]
	private UILabel TitleLabel;

	[SerializeField]
	private UILabel UpdateLabel;

	[SerializeField]
	private UILabel CommentLabel;

	[SerializeField]
	private UILabel CloseLabel;

	[SerializeField]
	private UIDraggablePanel draggablePanel;

	[SerializeField]
	private GuildBulletinBoardGrid Grid;

	[SerializeField]
	private UIScrollBar ScrollBar;

	[SerializeField]
	private BarPageControl BarPageCtrl;

	/// <summary>
	/// Bars built for the current page; DeleteBar destroys them, and GetFocusObjList adds them to
	/// the focus order.
	/// </summary>
	private List<GameObject> barList;
	private GameObject barPrefab;

	/// <summary>
	/// Seeds the keyboard when it opens. It holds the last cleaned comment and is cleared on each
	/// reload or when the keyboard is dismissed by logout or a field change.
	/// </summary>
	private string m_text = string.Empty;

	/// <summary>
	/// 1ページに表示する件数
	/// </summary>
	private int logDispMaxCount = 20;

	/// <summary>
	/// コメントの最大文字数
	/// </summary>
	private int msgMaxCount = 20;

	TouchScreenKeyboard CommentKeyboard;
	/// <summary>
	/// Set when the comment button opens the keyboard and cleared when a post starts or the input
	/// is cancelled; Update sends only while it is true.
	/// </summary>
	private bool CommentSendFlag = false;

	/// <summary>
	/// Passed to Create and invoked with true just before the window destroys itself.
	/// </summary>
	private Action<bool> closeFlag;
	/// <summary>
	/// Set by PageUpdate so the next Update moves the scroll bar back to the top after the grid has
	/// been repositioned.
	/// </summary>
	private bool m_scrollBarReset = false;

	/// <summary>
	/// ギルドメッセージデータ
	/// </summary>
	private List<GuildMessageElement> m_guildMessageS = new List<GuildMessageElement>();

	//*****フォーカス用*****
	private UIFocusableComponent m_FocusCom; //<フォーカス用のクラス



	/// <summary>
	/// Both close paths call the stored callback without a null check, so a callback must be
	/// supplied here.
	/// </summary>
	public static GuildBulletinBoardWindow Create(Action<bool> close){
		GuildBulletinBoardWindow ret = CommonApiBase.CreateUi("GuildBulletinBoardWindow","GuildBulletinBoardWindow").GetComponent<GuildBulletinBoardWindow>();
		ret.closeFlag = close;
		return ret;
	}

	protected override void Awake(){
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_TITLE);
		UpdateLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_UPDATE);
		CommentLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_COMMENT);
		CloseLabel.text = StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_CLOSE);

		barList = new List<GameObject>();
		barPrefab = (GameObject)Resources.Load("prefab/GuildBulletin/BulletinBorad/LogBar");

		// Server constants replace the default of 20; int.Parse throws if an entry is not numeric.
		ConstElement tabledata = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_BULLET_BOARD_LOG_MAX_COUNT);
		if (tabledata != null)
			logDispMaxCount = int.Parse(tabledata.value[0]);

		tabledata = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.GUILD_BULLET_BOARD_MSG_MAX_COUNT);
		if (tabledata != null)
			msgMaxCount = int.Parse(tabledata.value[0]);

		// The page control calls PageUpdate whenever the user changes page.
		BarPageCtrl.UpdateFunc = PageUpdate;
		//*****フォーカス用*****
		SetFocus();
	}

	/// <summary>
	/// Waits for the first full load so that the focus list includes the first page's bars.
	/// </summary>
	IEnumerator Start(){
		yield return BulletinBoardInfoUpdate ();
		m_FocusCom.SetParts(GetFocusObjList(),true);
	}

	private void Update () {
		if( CommentKeyboard != null ){

			// Finished, not cancelled, and opened from the comment button: the text is cut to
			// msgMaxCount characters and posted.
			if( CommentKeyboard.done && !CommentKeyboard.wasCanceled && CommentSendFlag ){
				// 文字列の取得
				CommentSend(StringLengthCheck(CommentKeyboard.text,msgMaxCount));
				// 破棄
				CommentKeyboard = null;
			}
			else if (!NetManager.inst.isLogin || UIManager.playerControlPad.IsFieldChange) {
				// Logging out or changing field while the keyboard is open closes it and drops the
				// typed text.
				CommentKeyboard.active = false;
				CommentKeyboard = null;
				m_text = String.Empty;	
			}

			// Clears the flag on cancel so that a later done state is never sent.
			if( CommentKeyboard != null && CommentKeyboard.wasCanceled ){
				// 破棄
				CommentSendFlag = false;
				CommentKeyboard = null;
			}
		}

		if (m_scrollBarReset == true) {
			ScrollBar.scrollValue = 0.0f;
			ScrollBar.ForceUpdate();
			m_scrollBarReset = false;
		}
	}

	public IEnumerator BulletinBoardInfoUpdate(){
		yield return BulletinBoardUpdate();
	}

	private IEnumerator BulletinBoardUpdate(){
		bool isLoop = false;
		// Paging example: 120 messages give requests at offsets 0, 50 and 100, and the loop
		// repeats only while the server reports isNext.
		int offset = 0;
		int count = 50;
		CommonUtilBase.CreateConnectDialog();
		m_text = string.Empty;
		m_guildMessageS.Clear();
		do {
		
			yield return CommonApi.GuildMessageListStart ((GuildMessageElement[] obj, bool isNext) => {
				m_guildMessageS.AddRange (obj);
				isLoop = isNext;
			}, offset, count);
			offset += count;
		}while (isLoop == true);

		CommonUtilBase.DeleteConnectDialog();
		BarPageCtrl.CalcMaxPage(m_guildMessageS.Count,logDispMaxCount);
		BarPageCtrl.NowPage = 1;

		PageUpdate(1);
	}

	private void PageUpdate(int page){
		// With 20 per page, page 3 starts at index 40; for 45 messages the loop builds bars 40 to
		// 44 and breaks at 45.
		int start = (page - 1) * logDispMaxCount;
		int j;
		DeleteBar();
		for (int i = 0; i < logDispMaxCount; i++) {
			GameObject makeObj;
			j = i + start;
			if(j >= m_guildMessageS.Count){
				break;
			}
			makeObj = ChatWindowExec.CreatePreUI (barPrefab, Grid.transform);
			// A bar that fails to be created is skipped, so that page shows fewer entries.
			if (makeObj == null) {
				continue;
			}
            
			// Lets a drag that starts on a bar scroll the shared draggable panel.
			UIDragPanelContents dragPanelCont = makeObj.AddComponent<UIDragPanelContents> ();
			dragPanelCont.draggablePanel = draggablePanel;

			barList.Add (makeObj);

			BulletinBoradLogBar bbl = makeObj.GetComponent<BulletinBoradLogBar> ();
			CommentListAdd(bbl, m_guildMessageS [j]);
		}

		Grid.Reposition ();
		m_scrollBarReset = true;
		//*****フォーカス用*****
		m_FocusCom.SetParts(GetFocusObjList(),false);
	}
		
	/// <summary>
	/// コメントリストに反映させる
	/// </summary>
	/// <param name="bar">Bar.</param>
	/// <param name="ele">Ele.</param>
	private void CommentListAdd(BulletinBoradLogBar bar,GuildMessageElement ele){
		string name = GuildUtil.GetGuildMessageNameString(ele);
		string message = GuildUtil.GetGuildMessageCommentString(ele, 25, msgMaxCount);

		bar.SetInfo (name, message);
	}

	/// <summary>
	/// コメントを送信
	/// </summary>
	/// <param name="in_text">入力された文字列</param>
	private Coroutine CommentSend(string in_text){
		return StartCoroutine(commentSend(in_text));
	}

	/// <summary>
	/// Order of cleaning: symbols are stripped, banned words are replaced, then invalid characters
	/// are replaced. The result is kept in m_text so the keyboard shows it when reopened. result
	/// starts as OK, so if the handler is never invoked the board reloads.
	/// </summary>
	private IEnumerator commentSend(string in_text){
		ServerApiResult result = ServerApiResult.OK;
		var resultHandler = new Action<ServerApiResult>(res => {
			result = res;
		});

		CommonUtilBase.CreateConnectDialog();
		// Cleared before the request is awaited, so Update cannot start a second send meanwhile.
		CommentSendFlag = false;

		in_text = NGUITools.StripSymbols(in_text, "");
		m_text = in_text;
		m_text = CommonUtilBase.ReplaceInvalidChars(GlobalResources.GLOBAL_RESOURCES.wordNGChatData.changeString(m_text));

		yield return CommonApi.GuildMessagePostStart(resultHandler, m_text);
		CommonUtilBase.DeleteConnectDialog();

		// Only a successful post reloads the board. A banned-word rejection shows the first
		// message, and every other result shows the second message, with no reload.
		if (result == ServerApiResult.OK) {
			yield return BulletinBoardUpdate ();
		} else if (result == ServerApiResult.NG_WORD_CHECK_ERROR) {
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_TITLE),StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_ERR1));
		} else {
			yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_TITLE),StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_ERR2));
		}
	}

	/// <summary>
	/// バーを削除する
	/// </summary>
	private void DeleteBar(){
		// DestroyImmediate removes the old bars within the same frame, before Grid.Reposition lays
		// out the new ones.
		int i;
		if (barList != null) {
			for (i = 0; i < barList.Count; i++) {
				DestroyImmediate (barList [i]);
			}
			barList.Clear ();
		}
	}

	/// <summary>
	/// Toggles every child recursively while the window's own object stays active.
	/// </summary>
	private void WindowOnOff(bool enable){
		for (int i = 0; i < this.transform.childCount; i++) {
			GameObject child = this.transform.GetChild (i).gameObject;
			CommonUtilBase.SetActiveRecursively (child, enable);
		}
	}
		
	/// <summary>
	/// 文字列の長さをチェックして、最大数以上除去
	/// </summary>
	/// <returns>The length check.</returns>
	/// <param name="in_text">In text.</param>
	private string StringLengthCheck(string in_text,int textMax){
		// Remove(textMax) drops everything from index textMax onward; for example, a 26-character
		// text with a maximum of 20 keeps its first 20 characters after one pass.
		string ret_string = in_text;
		if (ret_string.Length > textMax) {
			while(ret_string.Length > textMax){
				ret_string = ret_string.Remove (textMax);
			}
		}
		return ret_string;
	}

	private IEnumerator DebugInputTask( Action<string> text ){
		yield return CommonApi.DebugInputTask (text);
	}

	/// <summary>
	/// Routes a click by the clicked object's name; a null component matches no branch.
	/// </summary>
	public override void OnChildClick(GameObject component){
		StartCoroutine (OnClickTask(component));
	}

	private IEnumerator OnClickTask(GameObject component){
		string bname = null;
		if (component != null)
		{
			bname = component.name;
		}
		if (bname == "CommentButton") {
			CommentKeyboard = TouchScreenKeyboard.Open(m_text,TouchScreenKeyboardType.Default,false,false, false, false, string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_BULLET_COMMENT_WINDOW), msgMaxCount));
			CommentSendFlag = true;

		} else if (bname == "CloseButton") {
			// The callback runs before the destroy, while this window still exists.
			closeFlag(true);
			DestroyImmediate(this.gameObject);
		} else if (bname == "UpdateButton") {
			yield return BulletinBoardUpdate ();
		}
	}

	#region フォーカス設定用

	/// <summary>
	/// The back key closes the window the same way the close button does.
	/// </summary>
	public override void OnBackKey()
	{
		closeFlag(true);
		DestroyImmediate(this.gameObject);
	}

	//*****フォーカス用*****
	private void SetFocus()
	{
		var compList = GetFocusObjList();
		//フォーカス用クラスにコンポーネントリストと動作モードを渡す
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(compList.ToArray(), UIFocusableComponent.OperationMode.NORMAL, this.gameObject);
	}

	/// <summary>
	/// Focus order: the update label's parent, the page's bars from top to bottom, the page
	/// control's objects, then the parents of the comment and close labels.
	/// </summary>
	private List<GameObject> GetFocusObjList(){
		List<GameObject> resultList = new List<GameObject>();
		resultList.Add(UpdateLabel.transform.parent.gameObject); //フォーカスしようとするコンポーネントを追加
		List<GameObject> barObjs = new List<GameObject>();
		foreach(UnityEngine.GameObject barObject in barList){
			resultList.Add(barObject.gameObject);
		}
		barObjs = BarPageCtrl.GetFocusObjList();
		resultList.AddRange(barObjs);
		resultList.Add(CommentLabel.transform.parent.gameObject);
		resultList.Add(CloseLabel.transform.parent.gameObject);
		return resultList;
	}

	#endregion
}
