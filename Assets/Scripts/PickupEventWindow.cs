/*
 * Builds the pickup event popup: Create spawns the panel under the UI root and hides the main UI,
 * then SetEventInfo fills labels, hides or destroys buttons the event data does not support,
 * scales the title, starts the banner download and builds a focus ring over the buttons that
 * remain. Clicks on child objects are routed by object name to open the join window, the detail
 * web view or close the popup. CloseWindow is the single teardown path: it frees the runtime
 * banner atlas, destroys the join window and this panel, and restores the main UI hidden in
 * Create.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// ピックアップイベント画面.
/// </summary>
public class PickupEventWindow : UiPanelControl
{
	//=========================================================================
	#region SerializeField

	/// <summary>描画ドラッグパネル</summary>
	[SerializeField]
	private UIPanel dragPanel;

	/// <summary>タイトル</summary>
	[SerializeField]
	private UILabel titleLabel;

	/// <summary>イベント期間</summary>
	[SerializeField]
	private GameObject eventTerm;

	/// <summary>開始日</summary>
	[SerializeField]
	private UILabel startDateLabel;
	/// <summary>終了日</summary>
	[SerializeField]
	private UILabel endDateLabel;
	/// <summary>バナー画像</summary>
	[SerializeField]
	private UISprite bannarImage;
	/// <summary>説明</summary>
	[SerializeField]
	private UILabel descriptionLabel;

	/// <summary>参加する</summary>
	[SerializeField]
	private UILabel joinButtonLabel;
	/// <summary>詳細</summary>
	[SerializeField]
	private UILabel datailsButtonLabel;
	/// <summary>閉じる</summary>
	[SerializeField]
	private UILabel closeButtonLabel;

    /// <summary>参加ボタン</summary>
    [SerializeField]
    private GameObject joinButton;
	/// <summary>詳細ボタン</summary>
    [SerializeField]
	private GameObject detailsButton;
	/// <summary>閉じるボタン</summary>
    [SerializeField]
	private GameObject closeButton;
	/// <summary>バナーボタン</summary>
	[SerializeField]
	private GameObject bannerButton;

	/// <summary>参加時のNPC番号.</summary>
	private int npcNo = 0;

//---------------------------------------------------------------
	//情報ページの詳細URL
	private string detailsWebURL;

//---------------------------------------------------------------

	/// <summary>ピックアップ取得画面.</summary>
	private JoinEventWindow joinWindow = null;

    /// <summary>
    /// Kept so that CloseWindow can refuse to close while this web view is still open.
    /// </summary>
    private WebViewShopWindow detailWindow;

	// 閉じる際にバナー画像のアトラスを削除するか
	private bool isCloseAndDeleteAtlas = false;

	//表示座標.
	private const float UI_POS_Z = -30f;
	//表示座標.
	private const float detailWindowPosZ = -110f;
	// イベント期間の上余白.
	private const float tarmPaddingToTop = 10f;

	/// <summary>フォーカス制御.</summary>
	private UIFocusableComponent focusCom;
	#endregion
	//=========================================================================
	#region 静的メソッド群

	static readonly string UI_PATH = "01_00_Ch019_UI/Common/UIParts/UI2D_PickupEventWindow";
	/// <summary>
	/// The sprite and atlas names given to the atlas built at runtime from the downloaded banner
	/// texture.
	/// </summary>
	static readonly string BANNER_SPRITE_NAME = "Banner_Image";
	static readonly string BANNER_ATLAS_NAME = "Banner_Atlas";

	/// <summary>インスタンス作成.</summary>
    /// <returns>作成元オブジェクトが取得できない場合nullを返す.</returns>
	public static PickupEventWindow Create()
	{
		// Stays hidden until CloseWindow sets it back to true.
		UIManager.MainUIVisible = false;
		PickupEventWindow root = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, UI_PATH).GetComponent<PickupEventWindow>();
		root.transform.SetLocalPosZ(UI_POS_Z);
		return root;
	}
	#endregion
	//=========================================================================	
	#region 公開メソッド群
	/// <summary>
	/// 表示するイベント情報設定.
	/// </summary>
	/// <param name="currentEvent">Current event.</param>
	public void SetEventInfo(PickupEventElement currentEvent)
	{
		// A null event closes the popup straight away, which also restores the main UI.
		if (currentEvent != null) {
			// 情報を設定.
			SetParamToWindow (currentEvent);

            // Runs after SetParamToWindow because the focus list depends on which buttons were
            // destroyed or hidden there.
            SetFocus();
        }
		else {
			CloseWindow ();
		}
        
	}
	#endregion
	//=========================================================================
	#region 内部処理
	/// <summary>
	/// 引数の情報をウィンドウにセットします。
	/// </summary>
	private void SetParamToWindow(PickupEventElement currentEvent)
	{
		//---------------------------------------------------------------

		if (!string.IsNullOrEmpty (currentEvent.title)) {
			titleLabel.text	= currentEvent.title;
		} else {
			// Empty or null titles fall back to the string table's default title.
			titleLabel.text = StringTable.GetStringTable (StringTable.TableData.PICKUP_EVENT_DEFAULT_TITLE);
		}
		startDateLabel.text	= currentEvent.startDate.ToString();
		endDateLabel.text	= currentEvent.endDate.ToString();
		descriptionLabel.text = currentEvent.description;

		//---------------------------------------------------------------

		//テーブルから各文言取得
		joinButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.RESULTFIGURE_22);
		// The button captions come from string table entries, not from the event data.
		datailsButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.RESULTFIGURE_26);
		closeButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.RESULTFIGURE_25);

        //---------------------------------------------------------------

        //参加をクリックした際のNPCNO（0はnon表示）
        npcNo = currentEvent.npcNo;
        // Zero or any negative number hides both the join button and its label.
        bool isActiveJoinButton = (npcNo > 0);
        joinButton.SetActive(isActiveJoinButton);
        joinButtonLabel.gameObject.SetActive(isActiveJoinButton);

		//タイトルの文字サイズに依存してタイトルとメインウィンドウサイズ調整を入れ込む
		SetTitleSize(currentEvent.titleSize);

//---------------------------------------------------------------
		//詳細webURLとればウィンドウ内オープン

		detailsWebURL = currentEvent.detailsWebURL;

		// With no detail URL, the details button is removed and the banner loses its collider,
		// color and sound components, so it shows but cannot be clicked; fields are nulled because
		// Destroy is deferred and GetFocusObjList checks for null.
		if (string.IsNullOrEmpty (detailsWebURL)) {
			Destroy (detailsButton);
			detailsButton = null;
			//ボタン押下できなくする
			Destroy (bannerButton.GetComponent<BoxCollider> ());
			Destroy (bannerButton.GetComponent<UIButtonColor> ());
			Destroy (bannerButton.GetComponent<UISoundButton> ());

		}
//---------------------------------------------------------------
		if (!string.IsNullOrEmpty (currentEvent.bannerImageURL)) {
			// The coroutine runs synchronously up to its first yield, so the layout shift happens
			// before SetFocus.
			StartCoroutine (SetBannerImage (currentEvent.bannerImageURL));
		} else {
			Destroy (bannerButton);
			bannerButton = null;
		}
	}

	/// <summary>
	/// タイトルフォントサイズとパネルの高さに依存して調整する+-なし
	/// </summary>
	/// <param name="setSize">Set size.</param>
	private void SetTitleSize(string setSize)
	{
		// An empty or unparsable size leaves the title and panel at their prefab layout.
		if (string.IsNullOrEmpty (setSize)) {
			return;
		}

		float maxSize = 0f;
		// Invariant culture makes "1.5" parse the same on every device locale.
		if (!float.TryParse (setSize, NumberStyles.Float, CultureInfo.InvariantCulture, out maxSize)) {
			return;
		}

		//タイトルの実測スケールリミット取得
		float baseScaleY = titleLabel.transform.localScale.y;
		//タイトル表示スケール
		titleLabel.transform.SetLocalScaleX (maxSize);
		// The title is scaled uniformly, and the difference from its original height resizes the
		// scroll panel.
		titleLabel.transform.SetLocalScaleY (maxSize);

		// ウィンドウの拡大縮小率.
		float resultScale = -(maxSize - baseScaleY);

		// パネル実測座標取得
		UnityEngine.Vector4 panelValue = dragPanel.clipRange;
        // パネルY座標調整
        panelValue.y -= resultScale / 2f;
		//パネルの高さ調整
        panelValue.w += resultScale;
        // Example: base height 30 and maxSize 40 give resultScale -10, so the clip center y rises
        // by 5 and its height w shrinks by 10.
        dragPanel.clipRange = panelValue;

		// Moves the panel down by the same 10 in that example, so its bottom edge stays put while
		// its top drops below the taller title.
		dragPanel.transform.AddLocalPosY (resultScale);
	}

	/// <summary>
	/// バナー画像をリクエストして描画する
	/// </summary>
	IEnumerator SetBannerImage(string bannerImageURL){

        // Both are filled by the download callback and read after the yield returns.
        Texture2D img = null;
        string wwwError = null;

		//URLがなければ処理しない
		if (string.IsNullOrEmpty(bannerImageURL)) {
			yield break;
		}

        // Set before the download, but CloseWindow only frees the atlas if one was actually
        // assigned.
        this.isCloseAndDeleteAtlas = true;

        // バナーのスケールを取得
        Vector3 localScale = bannarImage.transform.localScale;

        // バナーの高さ分をイベント期間、概要表示場所に反映
        eventTerm.transform.AddLocalPosY(-(localScale.y + tarmPaddingToTop));
        // Moves both down by the banner height plus padding, even if the download later fails.
        descriptionLabel.transform.AddLocalPosY(-(localScale.y + tarmPaddingToTop));

        // WWW
        yield return WWWUtil.LoadWWW((error, texture) =>
        {
            img = texture;
            // Results are captured here because the coroutine cannot return values.
            wwwError = error;
        }, bannerImageURL, new byte[1], new System.Collections.Generic.Dictionary<string, string>() { { "User-Agent", "USER_AGENT" } }, 30.0f, 6);

        // Any error or a missing texture removes the banner.
        if (img == null || wwwError != null)
        {
            // 取得できなければバナーを消す
            Destroy(bannerButton);
            bannerButton = null;
            yield break;
        }

        // イメージの差し替え
        bannarImage.spriteName = BANNER_SPRITE_NAME;
        // Builds a new atlas from the texture; CloseWindow deletes it because
        // isCloseAndDeleteAtlas is set.
        bannarImage.atlas = UIUtil.CreateAtlas(img, BANNER_ATLAS_NAME, BANNER_SPRITE_NAME);

        // Sets panelControll to this panel, so clicks on the banner reach OnChildClick as
        // "OutgameHelp_Banner".
        bannerButton.AddComponent<UiComponentControl>().panelControll = this;

        img = null;
	}
	#endregion
	//=========================================================================	
	#region イベント関数

	public override void OnChildClick (GameObject component)
	{
		// Dispatch depends on the child object names in the prefab; the banner opens the same
		// detail page as the details button.
		string name = component.name;
		if (name == "Join_Button") {
			ClickJoinButton ();
		} else if (name == "Details_Button") {
			ClickDetailsButton ();
		} else if (name == "Close_Button") {
			ClickCloseButton ();
		} else if (name == "OutgameHelp_Banner") {
			ClickDetailsButton ();
		}
	}

	void ClickJoinButton(){
		OpenJoinWindow ();

	}

	private void ClickDetailsButton(){
		// The web view is placed at z -110, in front of this popup at -30.
		detailWindow = WebViewShopWindow.LoginWebShop(detailsWebURL, detailWindowPosZ);
	}
    private void ClickCloseButton(){
		CloseWindow ();
	}

	/// <summary>
	/// 参加する処理
	/// </summary>
	private void OpenJoinWindow(){
		//UIを隠す
		gameObject.SetActive (false);

		// The join window is created once and then reused; this popup hides while it is shown.
		if (joinWindow != null) {
			joinWindow.SetInfo (npcNo, 0);
			joinWindow.gameObject.SetActive (true);
		} else {
			joinWindow = JoinEventWindow.Create();
			joinWindow.SetInfo (npcNo, 0);

			// The callback is set only on creation; a true result closes everything, otherwise the
			// popup comes back.
			joinWindow.CallBack = (res) => {
				// クローズ
				if (res) {
					CloseWindow ();
				}
				joinWindow.gameObject.SetActive (false);
				gameObject.SetActive (true);
			};
		}

	}

	//ウィンドウを閉じる
	void CloseWindow(){

		//WebViewを開いていれば閉じない
		if(detailWindow){
			// While the web view is open, close requests, including the back key, are ignored.
			if (detailWindow.IsOpenWebView) {
				return;
			}
		}

		//バナー画像を更新していればアトラス開放
		if (this.isCloseAndDeleteAtlas) {
			// Unity's null check is used because the sprite may already be destroyed.
			if (bannarImage) {
				if (bannarImage.atlas != null) {

	                UIUtil.DeleteAtlas(bannarImage.atlas);
	                bannarImage.atlas = null;
	            }
			}
		}

		//参加申請画面が出てたら消す
		if(joinWindow){
			// The join window is a separate object, so it is not removed when this popup is
			// destroyed.
			Destroy (joinWindow.gameObject);
		}
			
		Destroy (this.gameObject);

		// Undoes the hiding done in Create.
		UIManager.MainUIVisible = true;
	}

	/// <summary>
	/// ウィンドウを閉じるイベントに登録 
	/// </summary>
	public override void OnBackKey ()
	{
		// The back key uses the same close path as the close button, including the web view guard.
		CloseWindow ();
	}
    #endregion
    //=========================================================================	
	#region フォーカス
	void SetFocus()
	{
		// フォーカスを当てるオブジェクト.
		var itemList = GetFocusObjList ();

		// フォーカスの制御コンポーネントを設定.
		focusCom = UIFocusableComponent.CreateAndSetFocus (itemList.ToArray(), UIFocusableComponent.OperationMode.NORMAL, this.gameObject);

		// フォーカスに優先順位を登録
		for (int i =0; i < itemList.Count; i++) {
			// Each button is linked to its neighbors in a loop.
			var selected = itemList [i];
			// Adding Count keeps the index non-negative for i = 0. With 3 items, item 0 gets item
			// 1 as top and item 2 as bottom.
			var top = itemList [(i + itemList.Count + 1) % itemList.Count];
			var bottom = itemList [(i + itemList.Count - 1) % itemList.Count];
			// The next item is passed in the top positions and the previous item in the bottom
			// positions.
			focusCom.AddItemLinkElem (new UIFocusableItemLinkElem (selected, bottom, top, top, bottom));
		}

		// フォーカス制御のオブジェクトを有効にする
		focusCom.gameObject.SetActive (true);

		// メインフォーカスを当てる
		UIFocusManager.RequestFocus (focusCom);
	}

	/// <summary>
	/// The list order (banner, join, details, close) sets the focus cycle; an empty list skips the
	/// loop, so the modulo by zero is never evaluated.
	/// </summary>
	List<GameObject> GetFocusObjList()
	{
		List<GameObject> itemList = new List<GameObject> ();
		// The button fields may already be null after the Destroy calls in SetParamToWindow.
		if (bannerButton != null && bannerButton.activeSelf) {
			itemList.Add(bannerButton);
		}
		if (joinButton != null && joinButton.activeSelf) {
			itemList.Add(joinButton);
		}
		if (detailsButton != null && detailsButton.activeSelf) {
			itemList.Add(detailsButton);
		}
		if (closeButton != null && closeButton.activeSelf) {
			itemList.Add(closeButton);
		}
		return itemList;
	}
	#endregion
}
