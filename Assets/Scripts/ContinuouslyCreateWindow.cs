/*
 * Shows a count picker for how many times to create equipment and reports the choice through a
 * callback of (confirmed, count). Create instantiates the prefab under the UI root and then calls
 * Init, which stores the callback and sets the count input to the range 1 to max, starting at max.
 * Awake fills the labels, sizes the background collider and builds focus navigation. It also
 * disables the player control pad, which OnDestroy re-enables, so every exit path ends by
 * destroying the window.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器防具生成時に回数を指定する際に使用するウィンドウ
/// </summary>
public class ContinuouslyCreateWindow : OverlayUiPanelControl
{
	/// <summary>
	/// タイトル表記
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel;

	/// <summary>
	/// 決定ボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_CreateButtonLabel;

	/// <summary>
	/// キャンセルボタンのラベル
	/// </summary>
	[SerializeField]
	private UILabel m_CancelButtonLabel;

	/// <summary>
	/// メッセージテキスト
	/// </summary>
	[SerializeField]
	private UILabel m_MessageTextLabel;

	/// <summary>
	/// カウントインプット
	/// </summary>
	[SerializeField]
	private CountInput m_CountInput;

	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	private BoxCollider m_Collider;

	/// <summary>
	/// 上限値
	/// </summary>
	private int m_ContinuouslyMax;

	/// <summary>
	/// 選択時に実行するアクション
	/// </summary>
	private System.Action<bool, int> m_Result;

	/// <summary>
	/// Focus操作版
	/// </summary>
	private UIFocusableComponent m_FocusCom;




	/// <summary>
	/// 生成
	/// </summary>
	/// <param name="action"> 選択時実行アクション</param>
	/// <param name="max"> 作成回数の上限</param>
	public static ContinuouslyCreateWindow
	Create(System.Action<bool, int> action, int max)
	{
		// インスタンスを取得
		ContinuouslyCreateWindow instance =
			CommonApiBase.CreateUi(
				GameConstants.UI_ROOT_PATH,
				Module.gwo<string>(2037638054u))
			.GetComponent<ContinuouslyCreateWindow>();

		// Init runs only after CreateUi has returned, so the count range is set here and not in
		// Awake; with max 5 the input allows 1 to 5 and shows 5.
		instance.Init(action, max);

		return instance;
	}


	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="action"> 実行後アクション</param>
	/// <param name="max"> 最大値となる、所持可能上限の値</param>
	private void
	Init(System.Action<bool, int> action, int max)
	{
		m_Result = action;

		m_ContinuouslyMax = max;

		// With a minimum of 1, a confirmed result never carries zero, and (false, 0) stays
		// distinct as the cancel result.
		m_CountInput.MinCnt = 1;
		m_CountInput.MaxCnt = m_ContinuouslyMax;

		// 上限値までデフォルトでする
		m_CountInput.NowCnt = m_ContinuouslyMax;
	}


	/// <summary>
	/// Collider設定
	/// </summary>
	private void
	ColliderSet()
	{
		// どの画面でも幅になるよう調整
		m_Collider.size =
			new Vector3(
				GameSystemBase.UIRootWidth,
				GameSystemBase.UIRootHeight,
				0.0f);
	}


	// ========================================
	/// <summary>
	/// 初期化を行う
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UMAKE_NUMBER);

		m_MessageTextLabel.text = StringTable.GetStringTable(StringTable.TableData.NUMBER_OF_CREATE);

		m_CreateButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NUMBER_OF_CREATE_YES);

		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.NUMBER_OF_CREATE_NO);

		// ColliderSet sizes the background collider to the current UI root width and height, so it
		// spans the panel area on any screen size.
		ColliderSet();
		SetFocus();

		// The pad stays disabled until OnDestroy runs, so the window must be destroyed to give
		// input back to the player.
		UIManager.playerControlPad.Enabled = false;
	}


	/// <summary>
	/// クリック時に呼ばれる関数
	/// </summary>
	public override void
	OnChildClick(GameObject component)
	{
		var objectName = component.name;

		// Buttons are matched by GameObject name: the first name confirms with the current count
		// and the second cancels with zero. Clicks on any other child fall through and do nothing.
		if (objectName == Module.gwn<string>(1388603369u))
		{
			m_Result(true, m_CountInput.NowCnt);
			Destroy(gameObject);
			return;
		}

		if (objectName == Module.gwn<string>(1338172514u))
		{
			m_Result(false, 0);
			Destroy(gameObject);
			return;
		}
	}


	/// <summary>
	/// The back key gives the same result as the cancel button.
	/// </summary>
	public override void OnBackKey()
	{
		m_Result(false, 0);
		Destroy(gameObject);
	}


	private void SetFocus()
	{
		m_FocusCom =
			UIFocusableComponent.CreateAndSetFocus(
				GetFocusObjList().ToArray(),
				UIFocusableComponent.OperationMode.AXIS_BUTTON,
				gameObject);

		// The cancel key does not close the window; it only moves focus onto the cancel button,
		// which the player must then press.
		m_FocusCom.onCancelKeyAction =
			() =>
			{
				m_FocusCom.SelectObject(m_CancelButtonLabel.transform.parent.gameObject);
			};
	}


	/// <summary>
	/// Focus order is the count input's own objects, then the create button, then the cancel
	/// button; each button object is the parent of its label.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objs = new List<GameObject>();

		objs.AddRange(m_CountInput.GetFocusObjList());

		objs.Add(m_CreateButtonLabel.transform.parent.gameObject);
		objs.Add(m_CancelButtonLabel.transform.parent.gameObject);

		return objs;
	}


	/// <summary>
	/// 終了時にプレイヤーの操作パッドを有効に戻す
	/// </summary>
	protected override void OnDestroy()
	{
		UIManager.playerControlPad.Enabled = true;
		base.OnDestroy();
	}
}
