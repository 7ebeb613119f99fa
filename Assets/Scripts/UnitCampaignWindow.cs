using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Unit Campaign Window Class
/// ユニットキャンペーンウインドウクラス
/// </summary>
public class UnitCampaignWindow : UiPanelControl {

	#region SerializeField

	/// <summary>
	/// Left Title Label
	/// 左タイトルラベル
	/// </summary>
	[SerializeField]
	UILabel _leftTitleLabel;

	/// <summary>
	/// Right Title Label
	/// 右タイトルラベル
	/// </summary>
	[SerializeField]
	UILabel _rightTitleLabel;

	/// <summary>
	/// URL Button Label
	/// URLボタンラベル
	/// </summary>
	[SerializeField]
	UILabel _urlButtonLabel;

	/// <summary>
	/// Apply Button Label
	/// 申し込みボタンラベル
	/// </summary>
	[SerializeField]
	UILabel _applyButtonLabel;

	/// <summary>
	/// Close Button Label
	/// 閉じるボタンラベル
	/// </summary>
	[SerializeField]
	UILabel _closeButtonLabel;

	/// <summary>
	/// Detail Panel
	/// 詳細パネル
	/// </summary>
	[SerializeField]
	UIDraggablePanel _detailPanel;

	/// <summary>
	/// Detail Panel Label
	/// 詳細パネルラベル
	/// </summary>
	[SerializeField]
	UILabel _detailLabel;

	/// <summary>
	/// URL Button Object
	/// URLボタン
	/// </summary>
	[SerializeField]
	GameObject _urlButton; 

	/// <summary>
	/// Apply Button Object
	/// 申し込みボタン
	/// </summary>
	[SerializeField]
	GameObject _applyButton;

	/// <summary>
	/// Close Button Object
	/// 閉じるボタン
	/// </summary>
	[SerializeField]
	GameObject _closeButton;

	/// <summary>
	/// Apply Button Collider
	/// 申し込みボタンのコライダー
	/// </summary>
	[SerializeField]
	BoxCollider _applyButtonCollider;

    /// <summary>
    /// Apply Button Sprite
    /// 申し込みボタンのスプライト
    /// </summary>
    [SerializeField]
    UISprite _applyButtonSprite;

    /// <summary>
    /// Bar Root
    /// バーのルートオブジェクト
    /// </summary>
    [SerializeField]
    UIGrid _barRoot;

	#endregion

	#region Property

    /// <summary>
    /// Left Title Label
    /// 左タイトルラベル
    /// </summary>
    UILabel leftTitleLabel { get { return _leftTitleLabel; } }

    /// <summary>
    /// Right Title Label
    /// 右タイトルラベル
    /// </summary>
    UILabel rightTitleLabel { get { return _rightTitleLabel; } }

    /// <summary>
    /// URL Button Label
    /// URLボタンラベル
    /// </summary>
    UILabel urlButtonLabel { get { return _urlButtonLabel; } }

    /// <summary>
    /// Apply Button Label
    /// 申し込みボタンラベル
    /// </summary>
    UILabel applyButtonLabel { get { return _applyButtonLabel; } }

    /// <summary>
    /// Close Button Label
    /// 閉じるボタンラベル
    /// </summary>
    UILabel closeButtonLabel { get { return _closeButtonLabel; } }

    /// <summary>
    /// Detail Panel
    /// 詳細パネル
    /// </summary>
    UIDraggablePanel detailPanel { get { return _detailPanel; } }

    /// <summary>
    /// Detail Panel Label
    /// 詳細パネルラベル
    /// </summary>
    UILabel detailLabel { get { return _detailLabel; } }

    /// <summary>
    /// URL Button Object
    /// URLボタン
    /// </summary>
    GameObject urlButton { get { return _urlButton; } }

    /// <summary>
    /// Apply Button Object
    /// 申し込みボタン
    /// </summary>
    GameObject applyButton { get { return _applyButton; } }

    /// <summary>
    /// Close Button Object
    /// 閉じるボタン
    /// </summary>
    GameObject closeButton { get { return _closeButton; } }

    /// <summary>
    /// Apply Button Collider
    /// 申し込みボタンのコライダー
    /// </summary>
    BoxCollider applyButtonCollider { get { return _applyButtonCollider; } }

    /// <summary>
    /// Apply Button Sprite
    /// 申し込みボタンのスプライト
    /// </summary>
    UISprite applyButtonSprite { get { return _applyButtonSprite; } }

	/// <summary>
	/// Bar Root
	/// バーのルートオブジェクト
	/// </summary>
	UIGrid barRoot { get { return _barRoot; } }

    /// <summary>
    /// Event when URL button is clicked
    /// URLボタンが押された際のイベント
    /// </summary>
    public virtual System.Action onClickUrl { get; set; }

	/// <summary>
	/// Event when apply button is clicked
	/// 申し込みボタンが押された際のイベント
	/// </summary>
	public virtual System.Action onClickApply {get; set;}

    /// <summary>
    /// Event when close button is clicked
    /// 閉じるボタンが押された際のイベント
    /// </summary>
    public virtual System.Action onClickClose { get; set; }

    /// <summary>
    /// Event when bar is clicked
    /// バーが押された際のイベント
    /// </summary>
    public virtual System.Action<UnitCampaignControl.UnitCampaignBarData> onClickBar { get; set; }

    /// <summary>
    /// Campaign Bar List
    /// キャンペーンバーのリスト
    /// </summary>
    List<UnitCampaignBar> barList { get; set; }

	/// <summary>
	/// Focus Component
	/// フォーカスコンポーネント
	/// </summary>
	UIFocusableComponent focusCom { get; set; }

	#endregion

	#region Const

	/// <summary>
	/// Disabled Color
	/// 無効時の色
	/// </summary>
	readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

	#endregion

	/// <summary>
	/// Awake　起動時の処理
	/// </summary>
	protected override void Awake() {
		barList = new List<UnitCampaignBar>();
		
		base.Awake();

		//text setting　テキスト反映
		leftTitleLabel.text = StringTable.GetStringTable (StringTable.TableData.REMINDER);
		urlButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.UNIT_CAMPAIGN_WINDOW_SITE);
		applyButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.UNIT_CAMPAIGN_WINDOW_APPLY);
		closeButtonLabel.text = StringTable.GetStringTable (StringTable.TableData.CLOSE);

		// The site and apply buttons start hidden until a campaign is picked through
		// SetDetailElement.
		SetButtonsActive (false);
	}

	/// <summary>
	/// On child-click
	/// 子オブジェクトがクリックされた際の処理
	/// </summary>
	public override void OnChildClick (GameObject component) {
        // Each click callback is invoked without a null check, so all three must be assigned
        // before the window can be clicked.
        if (component == closeButton) {
            onClickClose();
            return;
        }

        if (component == urlButton) {
            onClickUrl();
            return;
        }

        if (component == applyButton) {
            onClickApply();
        }
    }

	/// <summary>
	/// On back-key
	/// BackKey時の処理
	/// </summary>
	public override void OnBackKey () {
        // The back key behaves exactly like the close button.
        onClickClose();
	}

	/// <summary>
	/// Update the data of bars
	/// バーのデータを更新する
	/// </summary>
	public void SetElements(UnitCampaignControl.UnitCampaignBarData[] datas) {
        if (datas.Length == 0) {
            if (barList.Count == 0) {
                CreateBars(1);
            }

            // With no campaigns one bar is kept visible but cleared, so the list always has at
            // least one bar and index 0 is safe to touch. If no bar exists yet, one is created
            // first.
            barList [0].data = null;
            barList[0].NonSelect();

            for (int j = 1; j < barList.Count; ++j) {
                barList[j].gameObject.SetActive(false);
            }

            rightTitleLabel.text = string.Empty;
            detailLabel.text = string.Empty;

            // A null detail deselects every bar, hides the site and apply buttons and blanks both
            // labels, so nothing from an earlier campaign stays on screen.
            SetDetailElement(null);

            return;
        }

        // Bars are only ever added, never destroyed. For example, with 5 bars and 3 campaigns,
        // diff is -2: nothing is created, bars 0-2 get data and bars 3-4 are hidden for reuse.
        int diff = datas.Length - barList.Count;

        if ( diff > 0 ) {
            CreateBars(diff);
        }

        // For initialize.
		// 初期化
        int i = 0;
        for (;i < datas.Length; ++i) {
            // After CreateBars, barList.Count is at least datas.Length, so this break is never
            // reached by the shown code.
            if (i >= barList.Count) {
                break;
            }

            barList [i].data = datas [i];
            barList[i].gameObject.SetActive(true);
            // Every refreshed bar starts unselected. The caller has to call SetDetailElement again
            // to mark a selection.
            barList[i].NonSelect();
		}

        for (;i < barList.Count; ++i) {
            barList[i].gameObject.SetActive(false);
        }

        // The grid lays out again after bars are shown or hidden, so hidden bars leave no gaps.
        barRoot.repositionNow = true;
	}

	/// <summary>
	/// Update the data for displaying in detail panel
	/// 詳細パネルで表示するためのデータを更新する
	/// </summary>
	public void SetDetailElement(UnitCampaignControl.UnitCampaignBarData data) {
        for (int i = 0;i < barList.Count; ++i) {
            // Bars are matched by reference to their data object. A copy with equal contents would
            // not be selected.
            if (data == null || data != barList[i].data) {
                barList[i].NonSelect();
                continue;
            }

            barList[i].Select();
        }

        if (data == null) {
            SetApplyButtonActive(false);
            SetButtonsActive(false);

            rightTitleLabel.text = string.Empty;
            detailLabel.text = string.Empty;

            return;
        }

        // Data that is not null must have a non-null element, since its name is read here.
        rightTitleLabel.text = data.element.name;
        detailLabel.text = UnitCampaignControl.CreateDetailText (data);

		//Set buttons when data is not null データがnullでない時にボタンを表示する
		detailPanel.ResetPosition ();

        SetButtonsActive(true);
        // Apply is enabled only when the campaign is not yet applied and its appliedPlayerNo
        // matches the main player's playerNo. Otherwise it shows the applied text, greyed out.
        SetApplyButtonActive(!data.isApplied && data.appliedPlayerNo == NetManager.inst.mainPlayer.playerNo);
    }

	/// <summary>
	/// Set active state of apply-button
	/// 申し込みボタンの有効・無効を設定する
	/// </summary>
	/// <param name="isActive">Is active? / 有効か</param>
	void SetApplyButtonActive(bool isActive) {
		//Set the state of collider
		applyButtonCollider.enabled = isActive;

        // The collider was switched off above when inactive, so a greyed button takes no clicks
        // even though it stays visible.
        if (isActive) {
			applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UNIT_CAMPAIGN_WINDOW_APPLY);
			applyButtonLabel.color = Color.yellow;
			applyButtonSprite.color = Color.white;
		} else {
			applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UNIT_CAMPAIGN_WINDOW_APPLIED);
			applyButtonLabel.color = OFF_BUTTON_COLOR;
			applyButtonSprite.color = OFF_BUTTON_COLOR;
		}
	}

	/// <summary>
    /// Create campaign bars
	/// キャンペーンのバーを作成する
	/// </summary>
	/// <param name="createCount">Create count / 作成数</param>
	void CreateBars(int createCount) {
		// The prefab is loaded from Resources once per call. The path must match the asset
		// location or Instantiate gets null.
		GameObject prefab = (GameObject)Resources.Load("Battle/UI/UnitCampaignBar");
		GameObject bar = null;
		UnitCampaignBar barCom = null;

		for (int i = 0; i < createCount; i++) {
			bar = Instantiate(prefab);

            // Passing false keeps the prefab's local layout instead of its world position, so the
            // grid can place the bar.
            bar.transform.SetParent(barRoot.transform, false);
			barCom = bar.GetComponent<UnitCampaignBar>();

            // onClickBar is read here, when the bar is created. It must be set before the first
            // SetElements call, or creation throws, and a later reassignment is not seen by
            // existing bars.
            barCom.onClick = onClickBar.Invoke;
			barList.Add(barCom);
		}
	}

	/// <summary>
	/// Set the state of buttons
	/// ボタンの状態を設定する
	/// </summary>
	public void SetButtonsActive(bool isActive) {
		applyButton.gameObject.SetActive(isActive);
		urlButton.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// Set focus
    /// フォーカスを設定する
    /// </summary>
    public void SetFocus() {
        focusCom = UIFocusableComponent.CreateAndSetFocus(
            GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, gameObject);

        // The cancel key only moves focus to the close button and does not close the window.
        focusCom.onCancelKeyAction = () => {
            focusCom.SelectObject(closeButton, false);
        };
    }

	/// <summary>
    /// Get objects for focus
	/// フォーカス用オブジェクトを取得する
	/// </summary>
	List<GameObject> GetFocusObjList() {
		List<GameObject> focusObjs = new List<GameObject>();

		// Focus follows the order of this list: all bars, including hidden ones, then close, apply
		// and site. Call SetFocus again after SetElements adds bars, because the list is captured
		// when focus is created.
		for (int i = 0; i < barList.Count; ++i) {
			focusObjs.Add(barList[i].gameObject);
		}

		focusObjs.Add(closeButton.gameObject);
        focusObjs.Add(applyButton.gameObject);
		focusObjs.Add(urlButton.gameObject);

		return focusObjs;
	}
}
