/*
 * Builds the recycle point top menu panel: labels get text from the string table, three option
 * checkboxes are restored from PlayerPrefs, the help button stays visible only when matching help
 * data is enabled, and keyboard focus is prepared. Child clicks are routed by button name to
 * closing, the convert or trade flows, or the help viewer. Before convert or trade starts, the
 * checkbox states are copied to RecyclePointManager.instance, and this panel is hidden until that
 * flow's callback shows it again. When the panel is destroyed, by the close button or the back
 * key, the checkbox states are written back to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// リサイクルポイントのメインメニュー
/// </summary>
namespace RecyclePoint
{
	/// <summary>
	/// Derives from UiPanelControl, which delivers child button clicks and the back key through the
	/// OnChildClick and OnBackKey overrides below.
	/// </summary>
	public class RecyclePointTopMenu : UiPanelControl
	{
		#region プロパティ
		[SerializeField]
		private UILabel titleLabel;			// タイトルのラベル
		[SerializeField]
		private UILabel optionTitleLabel;	// オプションのタイトルラベル
		[SerializeField]
		private UILabel convertButtonLabel;	// 変換ボタンのラベル
		[SerializeField]
		private UILabel tradeButtonLabel;	// 交換ボタンのラベル
		[SerializeField]
		private UILabel closeButtonLable;	// 閉じるボタンのラベル
		[SerializeField]
		private UILabel detailOpenTextLabel;	// 詳細を常に表示するラベル
		[SerializeField]
		private UILabel selectNumTextLabel;	// 選択数ラベル
		[SerializeField]
		private UILabel dispUpgradeTextLabel;	// 上位景品表示ラベル
		[SerializeField]
		private UILabel dispUpgradeDescTextLabel;	// 上位景品表示の説明ラベル
		[SerializeField]
		private GameObject convertButton;	// 変換ボタン
		[SerializeField]
		private GameObject tradeButton;		// 交換ボタン
		[SerializeField]
		private GameObject closeButton;		// 閉じるボタン
		[SerializeField]
		private GameObject helpBookButton;	// ヘルプボタン
		[SerializeField]
		private UICheckbox detailOpenCheckBox;	// 詳細をひらく　チェックボックス
		[SerializeField]
		private UICheckbox selectNumCheckBox;	// 選択数を表示　チェックボックス
		[SerializeField]
		private UICheckbox dispUpgradeCheckBox;	// 上位景品を表示　チェックボックス
		[SerializeField]
		private Collider selectNumCheckBoxCollider;	// 選択数を表示　チェックボックスのコライダー

		/// <summary>
		/// 各メニューのボタンを押したら
		/// </summary>
		private bool isClickTask;
		/// <summary>
		/// ヘルプブックデータ
		/// </summary>
		private HelpBookElement helpBookElement;
		/// <summary>
		/// フォーカス処理
		/// </summary>
		private UIFocusableComponent focus;

		/// <summary>
		/// リサイクルポイント変換リストを開く前に移動前確認フラグを保存する用のキー
		/// </summary>
		private const string RECYCLE_OP_ITEM_DETAIL = "RECYCLE_OP_ITEM_DETAIL";

		/// <summary>
		/// リサイクルポイント変換リスト　個数選択をする前に
		/// 移動前確認フラグを保存する用のキー
		/// </summary>
		private const string RECYCLE_OP_EACH_SELECT = "RECYCLE_OP_EACH_SELECT";

		/// <summary>
		/// 上位景品表示フラグを保存する用のキー
		/// </summary>
		private const string RECYCLE_OP_NO_UPGRADE = "RECYCLE_OP_NO_UPGRADE";

		#endregion

		#region 生成

		/// <summary>
		/// リサイクルポイント交換所のプレハブを生成する
		/// </summary>
		/// <returns>メニューのオブジェクト</returns>
		public static GameObject Create()
		{
			// Instantiates the prefab under GameConstants.UI_ROOT_PATH; Awake on the new panel
			// then does all setup.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "04_recyclePoint/RecyclePointTopMenu");
		}

		#endregion

		#region 初期化・メニューテキスト表示

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Awake()
		{
			// Base initialisation runs first, then label text, saved options, help button
			// visibility and focus, in that order.
			base.Awake();

			// メニューテキスト初期化
			SetText();
			// Missing PlayerPrefs keys default to checked for the detail and upgrade boxes and
			// unchecked for the select-number box.
			LoadCheckBoxOption();

			// ヘルプブック
			SetHelpBookElement();

			// フォーカス初期化
			SetFocus();
		}

		/// <summary>
		/// 全ラベルにテキストをセット
		/// </summary>
		private void SetText()
		{
			// Every label text comes from StringTable entries, so wording changes belong in the
			// table, not here.
			this.titleLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0001);
			this.closeButtonLable.text = StringTable.GetStringTable(StringTable.TableData.SAA_060_000_0003);	// 閉じるボタンラベル
			this.convertButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0002);
			this.tradeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0004);
			this.optionTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0049);
			this.detailOpenTextLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0050);
			this.selectNumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0051);
			this.dispUpgradeTextLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0052);
			this.dispUpgradeDescTextLabel.text = StringTable.GetStringTable(StringTable.TableData.S04_102_000_0053);
		}

		/// <summary>
		/// 子が押されたら呼ばれる関数
		/// </summary>
		/// <param name="component">押されたボタン</param>
		public override void OnChildClick(GameObject component)
		{
			// メニュー遷移中は何もしない
			if (this.isClickTask) return;

			// 押されたボタンに応じた処理
			StartCoroutine(this.ClickTask(component));
		}

		/// <summary>
		/// 遷移系ボタンが押されたときのコルーチン
		/// </summary>
		/// <param name="button">押されたボタン</param>
		/// <returns>null</returns>
		private IEnumerator ClickTask(GameObject button)
		{
			// Buttons are told apart only by GameObject name, so the four buttons need distinct
			// names; close, convert, trade and help are tested in that order, and a name matching
			// none of them does nothing.
			string buttonName = button.name;

			// 閉じるボタンを押したらこのメニューを閉じる
			if (buttonName == this.closeButton.name)
			{
				// Destroying the panel also runs OnDestroy, which saves the option checkboxes.
				this.ClickCloseButton();
			}
			else if (buttonName == this.convertButton.name)
			{
				// The coroutine waits here until the convert flow finishes.
				yield return CommonUtilBase.StartCoroutine(this.ClickConvertButton());
			}
			else if (buttonName == this.tradeButton.name)
			{
				yield return CommonUtilBase.StartCoroutine(this.ClickTradeButton());
			}
			else if (buttonName == this.helpBookButton.name)
			{
				// ヘルプボタンを押したらヘルプを表示
				this.ClickHelpBookButton();
			}
		}
		
		/// <summary>
		/// 戻るキーが押されたら呼ばれる関数
		/// </summary>
		public override void OnBackKey()
		{
			// リサイクルポイント講座やシステムメッセージなどメニュー遷移中のウィンドウは
			// リサイクルポイント画面でバックキーを押しても戻らない
			if (this.isClickTask) return;

			// 戻るキーを押したらPanel削除
			this.ClickCloseButton();
		}

		/// <summary>
		/// リサイクルポイントメニューの閉じるボタンが押された際の処理
		/// </summary>
		private void ClickCloseButton()
		{
			// 削除
			Destroy(this.gameObject);
		}

		#endregion

		#region ボタン押し処理

		#region 状態遷移

		/// <summary>
		/// リサイクルポイントメニューの変換ボタンが押された際の処理
		/// </summary>
		/// <returns></returns>
		private IEnumerator ClickConvertButton()
		{
			// このウィンドウは隠しておく
			CommonUtilBase.SetActiveRecursively(this.gameObject, false);

			// 変換・交換ボタンに値を渡す
			this.SendCheckBoxInfo();

			// 変換へ移動
			yield return CommonUtilBase.StartCoroutine(RecyclePointExec.ConvertMenuExec(
				() =>
				{
					// Clears the click flag so OnChildClick and OnBackKey react again, then
					// reactivates the whole panel; recursive activation would also show the help
					// button, so it is hidden again when no help book entry was found.
					this.isClickTask = false;
					// このウィンドウを再表示
					CommonUtilBase.SetActiveRecursively(this.gameObject, true);

					// ヘルプが無ければヘルプブックボタンは非表示
					if (this.helpBookElement == null) this.helpBookButton.SetActive(false);
				}));
		}

		/// <summary>
		/// リサイクルポイントメニューの交換ボタンが押された際の処理
		/// </summary>
		/// <returns></returns>
		private IEnumerator ClickTradeButton()
		{
			// このウィンドウは隠しておく
			CommonUtilBase.SetActiveRecursively(this.gameObject, false);

			// 変換・交換ボタンに値を渡す
			this.SendCheckBoxInfo();

			// 交換へ移動
			yield return CommonUtilBase.StartCoroutine(RecyclePointExec.TradeMenuExec(
				() =>
				{
					// Same return handling as the convert callback: clear the flag, show the
					// panel, re-hide the help button if there is no help data.
					this.isClickTask = false;
					// このウィンドウを再表示
					CommonUtilBase.SetActiveRecursively(this.gameObject, true);

					// ヘルプが無ければヘルプブックボタンは非表示
					if (this.helpBookElement == null) this.helpBookButton.SetActive(false);
				}));
		}

		/// <summary>
		/// リサイクルメニューのヘルプボタンが押されたとき
		/// </summary>
		private void ClickHelpBookButton()
		{
			// 無ければ抜ける
			if (this.helpBookElement == null) return;

			// 自分を隠して
			this.gameObject.SetActive(false);
			// ヘルプ起動
			HelpContentExec.Create((bool res) =>
					{
						// ヘルプ終了時のコールバック
						// 自分を見られるように
						this.gameObject.SetActive(true);
					}, this.helpBookElement);
		}

		/// <summary>
		/// チェックボックスのチェック状況を送る
		/// </summary>
		private void SendCheckBoxInfo()
		{
			// The detail and upgrade flags are stored inverted, e.g. a checked detail box gives
			// checkDispDetail false and a checked upgrade box gives checkDispUpgradeItem false,
			// while the select-number flag is copied as is.
			RecyclePointManager manager = RecyclePointManager.instance;
			manager.checkDispDetail = !this.detailOpenCheckBox.isChecked;
			manager.checkSelectNum = this.selectNumCheckBox.isChecked;
            manager.checkDispUpgradeItem = !this.dispUpgradeCheckBox.isChecked;
		}
		#endregion

		#region　オプション

		/// <summary>
		/// チェックボックスのチェック状況を読み込む
		/// </summary>
		private void LoadCheckBoxOption()
		{
			// 以前の情報を読み込む
			// 詳細を表示
			this.detailOpenCheckBox.isChecked = PlayerPrefs.GetInt(RECYCLE_OP_ITEM_DETAIL, 1) == 1;  // 0がfalse １がtrue
			// 個数選択
			this.selectNumCheckBox.isChecked = PlayerPrefs.GetInt(RECYCLE_OP_EACH_SELECT) == 1;	 // 0がfalse １がtrue
			// 上位景品を表示
            this.dispUpgradeCheckBox.isChecked = PlayerPrefs.GetInt(RECYCLE_OP_NO_UPGRADE, 1) == 1;	// 0がfalse １がtrue

			// チェックボックスの押したら呼び出される関数を追加
			this.detailOpenCheckBox.functionName = "ClickDetailCheckBox";	// 詳細表示チェック時
			// The checkbox calls the method named in functionName on eventReceiver when toggled,
			// so this string must match ClickDetailCheckBox exactly or the select-number box is
			// never enabled or greyed.
			this.detailOpenCheckBox.eventReceiver = this.gameObject;
		}

		/// <summary>
		/// 詳細をひらくチェックボックスが押されたら選択数チェックボックスの
		/// 押せる・押せないを切り替える
		/// </summary>
		private void ClickDetailCheckBox()
		{
			// Takes the collider from the select-number checkbox's own GameObject; disabling it
			// stops that box from receiving clicks.
			Collider selectNumCollider = this.selectNumCheckBox.GetComponent<Collider>();

			// 詳細押して選択肢押せる
			if (this.detailOpenCheckBox.isChecked == true)
			{
				// With the detail box checked, the select-number option looks active and can be
				// clicked.
				this.selectNumTextLabel.color = Color.white;
				selectNumCollider.enabled = true;
				this.selectNumCheckBox.checkSprite.color = Color.red;
			}
			// 詳細押さない and 選択肢押せない
			else
			{
				// With the detail box unchecked, the option is greyed and unclickable, but its
				// checked state is kept, so re-checking detail restores it unchanged.
				this.selectNumTextLabel.color = Color.gray;
				selectNumCollider.enabled = false;
				this.selectNumCheckBox.checkSprite.color = Color.gray;
			}

			// 選択数のチェック表示
			this.selectNumCheckBox.checkSprite.alpha = this.selectNumCheckBox.isChecked ? 1f : 0f;
		}

		/// <summary>
		/// 機能終了時に、オプション値を保存する
		/// </summary>
		private void OnDestroy()
		{
			// 今の情報を教える
			PlayerPrefs.SetInt(RECYCLE_OP_ITEM_DETAIL, this.detailOpenCheckBox.isChecked ? 1 : 0);		// 0がfalse １がtrue
			// Each box is saved as 1 or 0 under the same key LoadCheckBoxOption reads, so the next
			// panel opens with these states.
			PlayerPrefs.SetInt(RECYCLE_OP_EACH_SELECT, this.selectNumCheckBox.isChecked ? 1 : 0);		// 0がfalse １がtrue
			PlayerPrefs.SetInt(RECYCLE_OP_NO_UPGRADE, this.dispUpgradeCheckBox.isChecked ? 1 : 0);		// 0がfalse １がtrue
		}
		#endregion

		#endregion

		#region ヘルプブック

		/// <summary>
		/// ヘルプブックをセットする
		/// </summary>
		private void SetHelpBookElement()
		{
			// ヘルプコンテンツから対応するものを探す
			ContentInviteElement element = default(ContentInviteElement);
			// Looks up the help invitation entry for the RECYCLE_POINT window; the result is
			// nullable, and the help book is only looked up when an entry exists.
			var list = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.RECYCLE_POINT);
			// 設定がある場合は一致する
			if (list.HasValue)
			{
				// The button stays visible only if this lookup returns a help book and the
				// invitation entry is enabled; otherwise it is hidden just below.
				this.helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(list.Value.help_book_id);
				element = list.Value;
			}

			// 一致しない場合か
			if (!(this.helpBookElement != null && element.isEnable))
			{
				// ヘルプ表示不可
				this.helpBookButton.SetActive(false);
			}
		}

		#endregion

		#region フォーカス設定
		/// <summary>
		/// フォーカス処理の準備
		/// </summary>
		private void SetFocus()
		{
			// Focus cycles in Toggle mode over the objects from GetFocusObjList, with this panel
			// as the owner.
			this.focus = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Toggle, this.gameObject);
		}

		/// <summary>
		/// フォーカス対象リストを生成
		/// </summary>
		/// <returns>フォーカス対象</returns>
		private List<GameObject> GetFocusObjList()
		{
			List<GameObject> list = new List<GameObject>();

			// The help button is left out of this list, so focus covers only the three buttons and
			// three checkboxes.
			list.Add(this.convertButton);
			list.Add(this.tradeButton);
			list.Add(this.closeButton);
			list.Add(this.detailOpenCheckBox.gameObject);
			list.Add(this.selectNumCheckBox.gameObject);
			list.Add(this.dispUpgradeCheckBox.gameObject);

			return list;
		}
		#endregion
	}
}
