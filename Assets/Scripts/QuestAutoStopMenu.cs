/*
 * Shows a panel listing the quests whose auto-stop succeeded. Awake writes the fixed title and
 * info texts and makes the back button the focus target. InitInfo builds one label from a list of
 * quest IDs while the panel's children are hidden and the back key is suspended. The back key and
 * a click on the back button both destroy the GameObject, while WindowOFF only hides the children.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestAutoStopMenu : UiPanelControl {

	#region SerializeField
	/// <summary>クエストオートストップ画面のタイトル</summary>
	[SerializeField]
	private UILabel m_titleLabel = null;

	/// <summary>クエストオートストップ画面の説明文</summary>
	[SerializeField]
	private UILabel m_infoLabel = null;

	/// <summary>オートストップ情報のドラッグ可能パネル</summary>
	[SerializeField]
	private UIDraggablePanel m_autoStopPanel = null;

	/// <summary>オートストップしたクエスト名のラベル</summary>
	[SerializeField]
	private UILabel m_autoStopLabel = null;

	#endregion


	/// <summary>戻る操作のイベントをスキップ</summary>
	private bool m_backEventSkip = false;


	/// <summary>コンストラクタ</summary>
	public QuestAutoStopMenu() {
	}

	/// <summary>作成直後に呼ばれる</summary>
	protected override void Awake() {
		base.Awake();

		// タイトル表示
		this.m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.QUEST_TOPMENU_TITLE);
		// 説明文表示
		this.m_infoLabel.text = StringTable.GetStringTable(StringTable.TableData.TEXT_AUTOSTOP_INFO);

		// 初期操作場所の指定
		this.SetFocus();
	}

	/// <summary>オートストップ情報の初期化</summary>
	public void InitInfo(List<int> _stopSuccsessList)
	{
		// 初期化中は戻る操作を無効化する
		m_backEventSkip = true;

		// 一旦非表示にする
		CommonUtilBase.SetChildActiveRecursively(this.gameObject,false);

		// The text starts from a base string fetched by key, and each quest found is appended
		// through a format string holding its quest_name. For IDs [10, 20] the text becomes base +
		// entry(10) + separator, then + separator + entry(20) + closing piece. The closing piece
		// depends on the index being the last in the list, not on the last quest actually found.
		this.m_autoStopLabel.text = Module.gwm<string>(3882410139u);
		bool isFirst = true;
		for (int i = 0; i < _stopSuccsessList.Count; ++i)
		{
			bool isLast = (i+1) == _stopSuccsessList.Count;

			// IDs missing from questData are skipped and add nothing, not even a separator.
			QuestElement _stoppedQuest = GlobalResources.GLOBAL_RESOURCES.questData.find(_stopSuccsessList[i]);
			if (_stoppedQuest == null)
			{
				continue;
			}

			// リストアイテム間に区切りを挿入
			this.m_autoStopLabel.text = this.m_autoStopLabel.text + (isFirst ? string.Empty : Module.gwo<string>(1283031023u)) +
				// 指定クエスト名
				string.Format(Module.gwl<string>(3418739810u), _stoppedQuest.quest_name) + (isLast ? Module.gwn<string>(3238958533u) : Module.gwo<string>(1283031023u));
			isFirst = false;
		}

		// 表示する
		CommonUtilBase.SetChildActiveRecursively(this.gameObject,true);
		// 表示位置を戻す
		this.m_autoStopPanel.ResetPosition();

		// 戻る操作を有効化する
		m_backEventSkip = false;
	}

	/// <summary> クエストオートストップ画面を消す </summary>
	public void WindowOFF()
	{
		// Hides the children but keeps the object alive, so InitInfo can show it again.
		CommonUtilBase.SetChildActiveRecursively(this.gameObject,false);
	}
		
	/// <summary>クエストオートストップ画面を閉じる</summary>
	private void WindowClose() {
		UnityEngine.Object.Destroy(this.gameObject);
	}
		
	/// <summary>子要素がクリックされた時に呼び出される</summary>
	public override void OnChildClick( GameObject component )
	{
		// Only a child whose name matches the back button's key closes the panel; clicks on any
		// other child do nothing.
		this.StartCoroutine(this.OnClickTask(component));
	}

	/// <summary>クリック時のイベントタスク</summary>
	[DebuggerHidden]
	private IEnumerator OnClickTask( GameObject component )
	{
		// 戻るボタン
		if(component.name == Module.gwp<string>(2130575200u))
		{
			// 画面を閉じる
			this.WindowClose();
		}

		// The single yield only makes this an iterator, because the close has already happened
		// before it.
		yield return null;
	}

	/// <summary>戻るキー押下時</summary>
	public override void OnBackKey() {
		// The back key is ignored while InitInfo is rebuilding the list.
		if(m_backEventSkip)
		{
			return;
		}

		// クエストオートストップ画面を閉じる
		this.WindowClose();
	}

	/// <summary>操作場所を指定する</summary>
	private void SetFocus() {
		List<GameObject> focusTarget = new List<GameObject>();
		// 戻るボタン
		focusTarget.Add(this.transform.Find(Module.gwl<string>(2377547677u)).gameObject);
		// The focus list holds only the back button. Transform.Find returns null for an absent
		// path, so the prefab must contain that child or the lookup above throws.
		UIFocusableComponent.CreateAndSetFocus( focusTarget.ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, this.gameObject );
	}
}
