/*
 * Shows the outcome of a trade, using title, result, message and item text supplied by the caller,
 * with a single OK button. Create builds the window from its prefab, and Init fills the labels and
 * puts focus on the OK button. Pressing OK reports SUCCESS through the callback given to Create
 * and destroys the window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// トレード結果ウィンドウ.
/// </summary>
public class TradeResultWindow : UiPanelControl {

	// ------------------------------------------------------------
	// SerializeField
	// ------------------------------------------------------------

	[SerializeField]
	private UILabel TitleLabel = null;
	[SerializeField]
	private UILabel OkButtonLabel = null;

	[SerializeField]
	private UILabel ResultLabel = null;
	[SerializeField]
	private UILabel MessageLabel = null;
	[SerializeField]
	private UILabel TradeItemLabel = null;

	// ------------------------------------------------------------
	// private member
	// ------------------------------------------------------------

	/// <summary>
	/// フォーカス制御.
	/// </summary>
	private UIFocusableComponent		m_FocusCom = null;

	/// <summary>
	/// 結果表示を行うデリゲート.
	/// </summary>
	private Action<GameConstants.WindowResult> result = null;

	/// <summary>
	/// 生成.
	/// </summary>
	public static TradeResultWindow Create(Action<GameConstants.WindowResult> res , string title , string res_text , string mess_text , string item_text) {
		// Instantiates the prefab named TradeResultWindow under the UI root and initializes its
		// component before returning it.
		GameObject windowObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "TradeResultWindow");

		TradeResultWindow script = windowObject.GetComponent<TradeResultWindow>();
		script.Init(res , title , res_text , mess_text , item_text);

		return script;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(Action<GameConstants.WindowResult> res , string title , string res_text , string mess_text , string item_text) {
		// Every text except the OK button label comes from the caller unchanged.
		result = res;

		// ラベル系の初期化
		TitleLabel.text 		= title;
		OkButtonLabel.text 		= StringTable.GetStringTable(StringTable.ID.OK);
		ResultLabel.text 		= res_text;
		MessageLabel.text		= mess_text;
		TradeItemLabel.text		= item_text;

		SetFocus();

	}

	/// <summary>
	/// 於 UiPanelControl.
	/// </summary>
	public override void OnChildClick( GameObject component ) {
		// Only the child named OK reacts; clicks on any other child are ignored.
		string name = component.name;

		// 戻る.
		if( name == "OK") {
			// SUCCESS is the only result this class sends.
			result(GameConstants.WindowResult.SUCCESS);
			Destroy(gameObject);
		}
	}

	// ------------------------------------------------------------
	// private method
	// ------------------------------------------------------------

	/// <summary>
	/// フォーカスの設定.
	/// </summary>
	private void SetFocus() {
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.LOOPING_VERTICAL_SINGLE,
			gameObject
		);
	}

	/// <summary>
	/// フォーカスの対象になるリストを取得.
	/// </summary>
	public List<GameObject> GetFocusObjList() {
		List<GameObject> focusObjs = new List<GameObject>();
		// The OK button is taken as the parent object of its label and is the sole focus target.
		focusObjs.Add(OkButtonLabel.transform.parent.gameObject);

		return focusObjs;
	}
}
