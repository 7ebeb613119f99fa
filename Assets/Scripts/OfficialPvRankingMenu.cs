/*
 * Shows a menu for the official PV in session where the player opens either the preliminary or the
 * final ranking, or backs out. Create builds the panel under the UI root and stores the result
 * callback, PV element and team number. Awake fills the labels and sets up vertical focus
 * navigation. Picking a ranking hides this menu until that ranking window's callback shows it
 * again. Back destroys the menu and reports SubButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class OfficialPvRankingMenu : UiPanelControl {
	[SerializeField]
	UILabel TitleLabel;
	[SerializeField]
	UILabel PreliminaryRankButtonLabel;	
	[SerializeField]
	UILabel FinalRankButtonLabel;	
	[SerializeField]
	UILabel BackButtonLabel;
    protected OfficialPvElement PvInSessionEle;//セッション中の公式PV情報

    System.Action<GameConstants.WindowResult> result;	//このウィンドウの結果を返す為の変数
	int myTeamNo;
	UIFocusableComponent m_FocusCom;

	public static OfficialPvRankingMenu Create(System.Action<GameConstants.WindowResult> res, OfficialPvElement ele, int in_myTeamNo) {
		OfficialPvRankingMenu window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "OfficialPvRankingMenu").GetComponent<OfficialPvRankingMenu>();
		window.result = res;
        window.PvInSessionEle = ele;
		window.myTeamNo = in_myTeamNo;
		return window;
	}

	// Use this for initialization
	protected override void Awake () {
		base.Awake();

		TitleLabel.text = StringTable.GetStringTable (StringTable.TableData.System, 3373);
		BackButtonLabel.text					= StringTable.GetStringTable(StringTable.TableData.System, 1);
		PreliminaryRankButtonLabel.text 		= StringTable.GetStringTable (StringTable.TableData.System, 3374);	//予選ランキング
		FinalRankButtonLabel.text 				= StringTable.GetStringTable (StringTable.TableData.System, 3375);	//本戦ランキング

		SetFocus ();
	}

	public override void OnChildClick(GameObject component) {
		switch (component.name ){
			//予選ランキング
			case "PreliminaryRankButton":
				//このウィンドウを非表示
				this.gameObject.SetActive(false);
	
				// The two ranking calls differ only in the third argument: false opens the
				// preliminary ranking and true opens the final one.
				OfficialPvRankingWindow.Create(
					(bool res) => {
						this.gameObject.SetActive(true);	//ランキングのウィンドウを破棄したら再度表示
					},
					this.PvInSessionEle,
					false,
					true,
					myTeamNo);
				
				break;
			//本戦ランキング
			case "FinalRankButton":
				//このウィンドウを非表示
				this.gameObject.SetActive(false);

				OfficialPvRankingWindow.Create(
					(bool res) => {
						this.gameObject.SetActive(true);	//ランキングのウィンドウを破棄したら再度表示
					},
					this.PvInSessionEle,
					true,
					true,
					myTeamNo);
				
				break;
			case "BackButton":
				// Unity defers Destroy to the end of the frame, so the callback after it still
				// runs on a live object.
				Destroy (this.gameObject);
				result(GameConstants.WindowResult.SubButton);
				break;
		}
	}
	
	// この画面で何か表示している時にOSのバックキーが押された場合の処理
	public override void OnBackKey() {
		//他のウィンドウが表示されている場合は何もしない
		if (OverlayUiPanelControl.isExist) return;
		
		// This reports the same result as BackButton, here before Destroy.
		result(GameConstants.WindowResult.SubButton);
		Destroy (this.gameObject);
	}

	// フォーカスオブジェクトの設定
	void SetFocus() {
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus (GetFocusObjList ().ToArray (), UIFocusableComponent.OperationMode.VERTICAL, this.gameObject);
	}

	//フォーカスオブジェクトリスト取得
	public List<GameObject> GetFocusObjList() {

		List<GameObject> focusObjs = new List<GameObject> ();

		// Each label's parent is the button that takes focus, and the list order (preliminary,
		// final, back) sets the vertical navigation order.
		focusObjs.Add (PreliminaryRankButtonLabel.transform.parent.gameObject);
		focusObjs.Add (FinalRankButtonLabel.transform.parent.gameObject);
		focusObjs.Add (BackButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
