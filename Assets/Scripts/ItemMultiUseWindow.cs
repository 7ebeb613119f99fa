/*
 * Shows a window for using several units of one inventory item and reports back through a
 * callback. Create builds the UI object, Init fills the count input and item bar from the bag, and
 * Awake sets the fixed labels and keyboard/touch focus. Pressing use opens a yes/no confirmation,
 * hides the window's contents and blocks the device back key. On yes, the caller's use coroutine
 * runs with the bag and chosen count. Every exit ends by invoking the callback with Cancel and
 * destroying the window.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

/// <summary>
/// アイテム複数使用画面制御
/// </summary>
public class ItemMultiUseWindow : UiPanelControl
{
	//---------------------------------
	// インスペクター設定項目
	//---------------------------------
	/// <summary>
	/// タイトル表示用ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel;	
	/// <summary>
	/// 使用ボタン表示用ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_UseButtonLabel;
	/// <summary>
	/// 戻るボタン表示用ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_BackButtonLabel;
	/// <summary>
	/// テキスト表示用ラベル
	/// </summary>
	[SerializeField]
	private UILabel m_TextLabel;
	/// <summary>
	/// アイテムバー
	/// </summary>
	[SerializeField]
	private DispItemBarBase m_DispItemBar;
	/// <summary>
	/// 個数入力
	/// </summary>
	[SerializeField]
	private CountInput m_CountInput;

	/// <summary>
	/// フォーカスコンポーネント
	/// </summary>
	private UIFocusableComponent m_FocusCom;

	/// <summary>
	/// 操作ウィンドウが現在表示されているか
	/// </summary>
	private bool isWindowDisp { get; set; } = false;

	/// <summary>
	/// 複数使用アイテム情報
	/// </summary>
	private InventoryListResponsePacket.Bag m_Bag = default(InventoryListResponsePacket.Bag);
	/// <summary>
	/// アイテム情報
	/// </summary>
	private ItemElement m_Element = null;
	/// <summary>
	/// 完了時のコールバック
	/// </summary>
	private System.Action<GameConstants.WindowResult> m_Result = null;
	/// <summary>
	/// アイテム使用時に動作させるタスク
	/// </summary>
	private System.Func<InventoryListResponsePacket.Bag, int, IEnumerator> m_UseTask = null;

	/// <summary>
	/// インスタンス作成処理
	/// </summary>
	public static ItemMultiUseWindow Create(System.Action<GameConstants.WindowResult> res, System.Func<InventoryListResponsePacket.Bag, int, IEnumerator> useTask, InventoryListResponsePacket.Bag in_Bag)
	{
		ItemMultiUseWindow rev = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwp<string>(4044958062u)).GetComponent<ItemMultiUseWindow>();

		// The use task is stored after Init, which is fine because it is only read once the use
		// button is confirmed.
		rev.Init(res, in_Bag);
		rev.m_UseTask = useTask;

		return rev;
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init(System.Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_Bag)
	{
		// 完了時コールバックセット
		m_Result = res;

		// バッグの情報のセット
		m_Bag = in_Bag;

		// 個数情報のセット
		m_CountInput.MinCnt = 1;
		// The count range runs from 1 to the bag's stock and starts at the maximum, so a bag of 5
		// offers 1–5 with 5 preselected.
		m_CountInput.MaxCnt = m_Bag.itemCount;
		m_CountInput.NowCnt = m_Bag.itemCount;

		// アイテム情報のセット
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);

		// 名称
		m_DispItemBar.NameLabel.text = m_Element.jpName;
		// 装備レベルは表示しない
		m_DispItemBar.ParamLabel.text = string.Empty;
		m_DispItemBar.SetItemIcon(m_Element);
		// タグなどは一旦通常に複数設定で初期化
		m_DispItemBar.ElementIconPath = string.Empty;
		m_DispItemBar.CommonParts.Reset();
		// Turning the bar off and back on makes Unity run its OnDisable and OnEnable handlers
		// again after the fields above have changed.
		m_DispItemBar.gameObject.SetActive(false);
		m_DispItemBar.gameObject.SetActive(true);
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// ウィンドウ表示中
		isWindowDisp = true;

		// 文言適用
		m_TitleLabel.text = StringTable.GetStringTable((StringTable.SETTOBOX + 7));
		m_TextLabel.text = StringTable.GetStringTable((StringTable.MLD_UIITEM + 7));
		m_UseButtonLabel.text = StringTable.GetStringTable((StringTable.MLD_COMMON + 9));
		m_BackButtonLabel.text = StringTable.GetStringTable((StringTable.MENU + 1));

		// フォーカス設定
		SetFocus();
	}

	/// <summary>
	/// 使用処理
	/// </summary>
	private IEnumerator UseTask()
	{
		// Waits for the caller's coroutine to finish before reporting, using the count shown at
		// confirmation time.
		yield return m_UseTask(m_Bag, m_CountInput.NowCnt);

		// The callback receives Cancel here as well, so the caller sees the same result for a
		// completed use as for backing out.
		m_Result(GameConstants.WindowResult.Cancel);

		// 破棄
		GameObject.DestroyImmediate(gameObject);
	}
	
	/// <summary>
	/// 子オブジェクトクリック時の処理
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}
	
	/// <summary>
	/// 押下時処理タスク
	/// </summary>
	private IEnumerator OnClickTask(GameObject component)
	{
		/// -戻るボタン
		if (component.name == Module.gwp<string>(3484481133u))
		{
			ClickBackButton();
		}
		/// -使用ボタン
		else if (component.name == Module.gwl<string>(2304762083u))
		{
			// Yes starts UseTask, while No goes through ClickBackButton, so either answer reports
			// to the callback and destroys the window. The message is built from the item name and
			// the currently selected count.
			YesNoExec.Create(res =>
			{
				if (res)
				{
					StartCoroutine(UseTask());
				}
				else
				{
					ClickBackButton();
				}
			},
			StringTable.GetStringTable((StringTable.SETTOBOX + 7)),
			string.Format(StringTable.GetStringTable((StringTable.SETTOBOX + 13)), Module.gwo<string>(1455851948u) + m_Element.jpName + Module.gwo<string>(1043022482u) + m_CountInput.NowCnt + Module.gwo<string>(1986706330u)) + Module.gwo<string>(1283031023u) + StringTable.GetStringTable((StringTable.SETTOBOX + 17)));

			// 確認中はウィンドウの中身を隠す
			CommonUtilBase.SetChildActiveRecursively(gameObject, false);

			// 操作不能にする
			isWindowDisp = false;
		}

		yield break;
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	private void ClickBackButton()
	{
		// The callback runs before DestroyImmediate, which removes the object in the same frame,
		// so nothing on this instance should be used afterwards.
		m_Result(GameConstants.WindowResult.Cancel);
		GameObject.DestroyImmediate(gameObject);
	}	

	/// <summary>
	/// 端末の戻るボタン処理
	/// </summary>
	public override void OnBackKey()
	{
		// 操作不能な状態の時は何も行わない
		if (!this.isWindowDisp)
		{
			// isWindowDisp is cleared while the confirmation is open and never set back, because
			// both answers destroy the window.
			return;
		}

		ClickBackButton();
	}

	/// <summary>
	/// フォーカス設定
	/// </summary>
	private void SetFocus()
	{
		// Focus order follows the list: the count input's objects first, then use, then back.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.TOUCH_FORCUS, this.gameObject);
	}

	/// <summary>
	/// フォーカス登録したいボタンリスト
	/// CountInputが内部でGameObject化したリストを作成しているので外に広げる
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> result = new List<GameObject>();

		result.AddRange(m_CountInput.GetFocusObjList());
		// Each button's GameObject is taken as the parent of its label.
		result.Add(m_UseButtonLabel.transform.parent.gameObject);
		result.Add(m_BackButtonLabel.transform.parent.gameObject);

		return result;
	}
}
