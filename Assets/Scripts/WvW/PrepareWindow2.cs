/*
 * Runs the window that prepares a character copy for the siege battle as a chain of steps. Awake
 * and Start set up shared money and crystal managers, and Start picks the back-key behaviour. Each
 * time State changes, StateChangeInit restyles the labels and swaps in that step's click handler.
 * In the Prepare04 step a child crystal window edits the same crystal manager. The confirm step
 * runs JoinWvWServer, which calls the server APIs in a fixed order, stops at the first failure,
 * and on success connects to the siege server and closes the window.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace WvW
{
	/**
	 * 攻城戦用のキャラクターコピー準備画面用クラス
	 */
	public class PrepareWindow2 : WvWPrepareWindow
	{
		/// 「再度クリスタル追加」ラベル
		[SerializeField]
		private UILabel m_prepare04_label = null;

		/// クリスタル表示
		[SerializeField]
		private GameObject m_crystal_display = null;

		/// クリスタル名ラベル
		[SerializeField]
		private UILabel m_crystal_name_label = null;

		/// クリスタル数ラベル
		[SerializeField]
		private UILabel m_crystal_value_label = null;

		/// 所持金表示用 Manager
		private MoneyManager m_money_manager = null;

		/// クリスタル表示用 Manager
		private CrystalManager m_crystal_manager = null;

		/// 戻るキー押下時の処理
		private Action onBackKeyEvent = null;

		/**
		 * Window のインスタンス生成.
		 */
		public static new PrepareWindow2 Create()
		{
			// Passing null means no existing copy settings, so IsSettingChange stays false and the
			// window starts as a fresh setup.
			return Create(null);
		}

		/**
		 * Window のインスタンス生成.
		 * @param copy_chara_info チームNo、チーム変更回数
		 */
		public static new PrepareWindow2 Create(WvwSimpleCopyCharacterInfo? copy_chara_info)
		{
			/* Window 生成処理 */
			var windowObject =
				CommonApiBase.CreateUi(
					GameConstants.UI_ROOT_PATH,
					"Prefab/05_Wvw_Window/01_Prepare_Window/PrepareWindow2");
			// The prefab must carry a PrepareWindow2 component, because every later line uses this
			// reference.
			var window = windowObject.GetComponent<PrepareWindow2>();

			// A value here means the copy is being reconfigured, for example team_no 2 becomes
			// GroupKind (eGroupKind)2. Setting IsSettingChange makes JoinWvWServer ask for the
			// settings-change confirmation before any server call.
			if (copy_chara_info != null) {
				window.GroupKind = (eGroupKind)copy_chara_info.Value.team_no;
				window.GroupChangeableCount = copy_chara_info.Value.count_of_team_no_changeable;
				window.IsSettingChange = true;
			}

			return window;
		}

		/**
		 * 生成初期化.
		 */
		protected override void Awake()
		{
			/* 親クラスの Awake() 呼び出し */
			base.Awake();

			// A no-op placeholder, so a back key pressed before Start installs the real handler
			// does nothing instead of hitting a null delegate.
			onBackKeyEvent = () => {
			};

			// Both managers are created once here and handed by reference to CrystalChangeWindow,
			// so crystal changes made there are read back through m_crystal_manager afterwards.
			m_money_manager = new MoneyManager();
			m_crystal_manager = new CrystalManager();

			/* ラベルテキスト書き換え */
			m_prepare04_label.text = "[" + StringTable.GetStringTable(StringTable.TableData.WvwPrepareCopyCrystalText);
			// The crystal name is fixed text, so it is set once at creation rather than per state.
			m_crystal_name_label.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareCrystalName);
		}

		/**
		 * 表示初期化.
		 * @return IEnumerator
		 */
		protected override IEnumerator Start()
		{
			/* 親クラスの Start() 呼び出し */
			yield return base.Start();

			/* 所持金の更新 */
			yield return m_money_manager.UpdateStart(() => {
			});

			/* クリスタル数表示 */
			m_crystal_value_label.text = string.Format("{0}", m_crystal_manager.crystal);

			// ASF mode skips the numbered steps and opens straight on the confirm step, so the
			// back key can only close the window. Otherwise the back key walks back through the
			// steps.
			if (PlannerSetting.instance.isWvWASFMode) {
				/* 確認ステートから開始 */
				State = eState.PrepareConfirm;

				/* 戻るキー：ウィンドウを閉じる */
				onBackKeyEvent = () => {
					// The back key is ignored while IsClickDisable is set, which keeps it from
					// interrupting a click already being handled.
					if (!IsClickDisable) {
						Delete();
					}
				};
			} else {
				/* 戻るキー：前のステートへ、最初のステートならウィンドウを閉じる */
				onBackKeyEvent = () => {
					if (!IsClickDisable) {
						if (State != eState.Prepare01) {
							// Steps back to the previous eState value. The StateChangeInit run
							// after the State change then rebuilds that step's UI.
							State -= 1;
						} else {
							Delete();
						}
					}
				};
			}
		}

		/**
		 * Stateによる見た目の差分を初期化.
		 */
		protected override void StateChangeInit()
		{
			// Shared by every case below. Each case rebuilds the list so that only its own buttons
			// take part in focus movement.
			List<GameObject> obj_list;

			// Every case uses the same colour scheme: green for the current step, white for
			// finished steps and gray for later ones. Any State without a case leaves the UI as it
			// was.
			switch (State) {
			case eState.Prepare01: {
					/* 対象：左ラベル(選択) */
					Prepare01Label.color = Color.green;
					Prepare02Label.color = Color.gray;
					Prepare03Label.color = Color.gray;
					m_prepare04_label.color = Color.gray;
					PrepareConfirmLabel.color = Color.gray;
					PrepareConfirmLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmLabel);

					/* 右タイトル */
					RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepare01Title);

					/* 確認ボタン、メッセージラベルの有効、無効 */
					ConfirmButtonLabel.transform.parent.gameObject.SetActive(true);
					// The confirm button here opens the Prepare01 action. Its caption comes from
					// the Prepare01 button text.
					ConfirmButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepare01Button);
					MsgLabel.gameObject.SetActive(false);

					/* 対象：NextButton 連打防止 */
					PullDownListButtonActive = false;

					OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OkButtonLabel);

					/* 説明テキスト差し替え */
					DescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.WvwPrepare01Desc);

					/* Click時の処理を変更 */
					StateClickFunc = StateClick_Prepare01;

					/* クリスタル表示を非表示にする */
					m_crystal_display.SetActive(false);

					/* フォーカス移動許可設定 */
					obj_list = new List<GameObject>();
					obj_list.AddRange(DescPanel.GetFocusObjList());
					obj_list.Add(ConfirmButtonLabel.transform.parent.gameObject);
					obj_list.Add(OKButtonLabel.transform.parent.gameObject);
					obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

					// Only the description panel parts and the Confirm, OK and Close buttons can
					// receive focus in this step.
					FocusCom.SetParts(obj_list, true);
				}
				break;

			case eState.Prepare02: {
					/* 対象：左ラベル(灰色) */
					Prepare01Label.color = Color.white;

					/* 対象：上ラベル(選択) */
					Prepare02Label.color = Color.green;

					/* 対象：右ラベル(灰色) */
					Prepare03Label.color = Color.gray;

					/* 対象：右ラベル(灰色) */
					m_prepare04_label.color = Color.gray;

					PrepareConfirmLabel.color = Color.gray;
					PrepareConfirmLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmLabel);

					/* 右タイトル */
					RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepare02Title);

					/* 確認ボタン、メッセージラベルの有効、無効 */
					ConfirmButtonLabel.transform.parent.gameObject.SetActive(true);
					// In this step the confirm button caption reuses the Prepare02 title text.
					ConfirmButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepare02Title);
					MsgLabel.gameObject.SetActive(false);

					/* 対象：NextButton 連打防止 */
					PullDownListButtonActive = false;

					OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OkButtonLabel);

					/* 説明テキスト差し替え */
					DescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.WvwPrepare02Desc);

					/* Click時の処理を変更 */
					StateClickFunc = StateClick_Prepare02;

					/* クリスタル表示を非表示にする */
					m_crystal_display.SetActive(false);

					/* フォーカス移動許可設定 */
					obj_list = new List<GameObject>();
					obj_list.AddRange(DescPanel.GetFocusObjList());
					obj_list.Add(ConfirmButtonLabel.transform.parent.gameObject);
					obj_list.Add(OKButtonLabel.transform.parent.gameObject);
					obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

					FocusCom.SetParts(obj_list, true);
				}
				break;

			case eState.Prepare03: {
					/* 対象：左ラベル(灰色) */
					Prepare01Label.color = Color.white;

					/* 対象：上ラベル(灰色) */
					Prepare02Label.color = Color.white;

					/* 対象：右ラベル(選択) */
					Prepare03Label.color = Color.green;

					/* 対象：右ラベル(灰色) */
					m_prepare04_label.color = Color.gray;

					PrepareConfirmLabel.color = Color.gray;
					PrepareConfirmLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmLabel);

					/* 右タイトル */
					RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepare03Title);

					/* 確認ボタン、メッセージラベルの有効、無効 */
					ConfirmButtonLabel.transform.parent.gameObject.SetActive(false);
					// This step has no confirm button, so the message label takes its place. It is
					// also left out of the focus list below.
					MsgLabel.gameObject.SetActive(true);

					/* 対象：NextButton 連打防止 */
					PullDownListButtonActive = false;

					OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OkButtonLabel);

					/* 説明テキスト差し替え */
					DescPanel.DescText =
						StringTable.GetStringTable(StringTable.TableData.WvwPrepareCrystalTextDesc01)
						+ "\n" + StringTable.GetStringTable(StringTable.TableData.WvwPrepareCrystalTextDesc02);

					/* Click時の処理を変更 */
					StateClickFunc = StateClick_Prepare03;

					/* クリスタル表示を非表示にする */
					m_crystal_display.SetActive(false);

					/* フォーカス移動許可設定 */
					obj_list = new List<GameObject>();
					// The Confirm button is hidden in this step, so only the description parts, OK
					// and Close are focusable.
					obj_list.AddRange(DescPanel.GetFocusObjList());
					obj_list.Add(OKButtonLabel.transform.parent.gameObject);
					obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

					FocusCom.SetParts(obj_list, true);
				}
				break;

			case eState.Prepare04: {
					/* 対象：左ラベル(灰色) */
					Prepare01Label.color = Color.white;

					/* 対象：上ラベル(灰色) */
					Prepare02Label.color = Color.white;

					/* 対象：右ラベル(灰色) */
					Prepare03Label.color = Color.white;

					/* 対象：右ラベル(選択) */
					m_prepare04_label.color = Color.green;

					/* 対象：下ラベル(灰色) */
					PrepareConfirmLabel.color = Color.gray;
					PrepareConfirmLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmLabel);

					/* 右タイトル */
					RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareCopyCrystalText);

					/* 確認ボタン、メッセージラベルの有効、無効 */
					ConfirmButtonLabel.transform.parent.gameObject.SetActive(true);
					// The confirm button in this step opens the crystal window handled in
					// StateClick_Prepare04.
					ConfirmButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareCopyCrystalText);
					MsgLabel.gameObject.SetActive(false);

					/* 対象：NextButton 連打防止 */
					PullDownListButtonActive = false;

					OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.OkButtonLabel);

					/* 説明テキスト差し替え */
					DescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.WvwPrepareDetailButtonDesc);

					/* Click時の処理を変更 */
					StateClickFunc = StateClick_Prepare04;

					/* フォーカス移動許可設定 */
					obj_list = new List<GameObject>();
					obj_list.AddRange(DescPanel.GetFocusObjList());
					obj_list.Add(ConfirmButtonLabel.transform.parent.gameObject);
					obj_list.Add(OKButtonLabel.transform.parent.gameObject);
					obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

					FocusCom.SetParts(obj_list, true);

					/* クリスタル表示を表示にする */
					m_crystal_display.SetActive(true);
				}
				// This is the only state that shows the crystal display. Every other case hides
				// it.
				break;

			case eState.PrepareConfirm: {
					/* 左タイトルのリセット */
					Prepare01Label.color = Color.white;
					Prepare02Label.color = Color.white;
					Prepare03Label.color = Color.white;

					/* 右タイトルのリセット */
					m_prepare04_label.color = Color.white;

					/* 対象：下ラベル(選択) */
					PrepareConfirmLabel.color = Color.green;
					// On the confirm step the bottom label and the right title both show the
					// confirm title. The OK button is relabelled as the action that starts the
					// copy.
					PrepareConfirmLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmTitle);

					/* 右タイトル */
					RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmTitle);

					/* 確認ボタン、メッセージラベルの有効、無効 */
					ConfirmButtonLabel.transform.parent.gameObject.SetActive(false);
					MsgLabel.gameObject.SetActive(true);
					MsgLabel.text =
						""
						+ StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmMsg01)
						+ "\n"
						+ StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmMsg02);

					/* 対象：NextButton 連打防止 */
					PullDownListButtonActive = false;

					OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmOk);

					/* 説明テキスト差し替え */
					DescPanel.DescText = StringTable.GetStringTable(StringTable.TableData.WvwPrepareConfirmDesc);

					/* Click時の処理を変更 */
					StateClickFunc = StateClick_PrepareConfirm;

					/* クリスタル表示を非表示にする */
					m_crystal_display.SetActive(false);

					/* フォーカス移動許可設定 */
					obj_list = new List<GameObject>();
					obj_list.AddRange(DescPanel.GetFocusObjList());
					obj_list.Add(OKButtonLabel.transform.parent.gameObject);
					obj_list.Add(CloseButtonLabel.transform.parent.gameObject);

					FocusCom.SetParts(obj_list, true);
				}
				break;
			}
		}

		/**
		 * Prepare04 Click時の処理.
		 * @param component 位置決定UI
		 * @return IEnumerator
		 */
		private IEnumerator StateClick_Prepare04(GameObject component)
		{
			// The clicked object is told apart by its GameObject name, so the prefab's buttons
			// must be named exactly "OKButton" and "ConfirmButton".
			string button_name = component.name;

			if (button_name != null) {
				if (button_name == "OKButton") {
					/* 次のステートへ */
					State += 1;
				} else if (button_name == "ConfirmButton") {
					/* Copy CrystalAdd Window を開く */
					var window = CrystalChangeWindow.Create();

					// The child window gets the same manager instances, so spending or adding
					// crystals there changes the values this window later sends to the server.
					window.SetMoney(m_money_manager);
					window.SetCrystalManager(m_crystal_manager);

					/* BackButtonのコールバックを変更 */
					window.SetBackButtonCommand(() => {
						// The child's back button re-shows this window. It refreshes the crystal
						// count from the shared manager, because the child may have changed it,
						// and then destroys the child window.
						gameObject.SetActive(true);

						m_crystal_value_label.text = string.Format("{0}", m_crystal_manager.crystal);

						if (window != null) {
							UnityEngine.Object.Destroy(window.gameObject);
						}
					});

					// This window is hidden rather than destroyed while the crystal window is
					// open, so its state and the current step survive.
					gameObject.SetActive(false);

					// The back-key handlers check this flag, so clearing it lets them act again
					// once the window is shown again.
					IsClickDisable = false;
				}
			}
			yield break;
		}

		/**
		 * PrepareConfirm Click時の処理.
		 * @param component 位置決定UI
		 * @return IEnumerator
		 */
		protected override IEnumerator StateClick_PrepareConfirm(GameObject component)
		{
			string button_name = component.name;

			if (button_name != null) {
				// Only OK does something on the confirm step. Close and the other parts fall
				// through without effect.
				if (button_name == "OKButton") {
					/* キャラクターコピーを行い、攻城戦サーバーへ */
					yield return JoinWvWServer();
				}
			}
		}

		/**
		 * キャラクターコピー・クリスタル登録・攻城戦サーバーへのログイン
		 * @return IEnumerator
		 */
		private IEnumerator JoinWvWServer()
		{
			// Starts as true, so when neither the settings-change case nor ASF mode applies, no
			// dialog is shown and the copy goes ahead directly.
			bool is_yes = true;
			ServerApiResult result = ServerApiResult.OK;

			/* 確認ダイアログ */
			if (IsSettingChange) {
				yield return CommonApiBase.YesNoDialogTask(
					(res) => {
						is_yes = res;
					}
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareSettingChangeTitle)
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareSettingChangeMessage)
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareSettingChangeOk)
					, StringTable.GetStringTable(StringTable.TableData.CancelButtonLabel)
					, true
					, null
				);
			} else if (PlannerSetting.instance.isWvWASFMode) {
				yield return CommonApiBase.YesNoDialogTask(
					(res) => {
						is_yes = res;
					}
					, StringTable.GetStringTable(StringTable.TableData.NoticeDialoguTitle)
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareAsfConfirmMessage01)
					, StringTable.GetStringTable(StringTable.TableData.OkButtonLabel)
					, StringTable.GetStringTable(StringTable.TableData.CancelButtonLabel)
					, true
					, null
				);

				// The ASF flow asks twice, and the second question is shown only if the first was
				// accepted. Declining either one ends the flow.
				if (is_yes) {
					yield return CommonApiBase.YesNoDialogTask(
						(res) => {
							is_yes = res;
						}
						, StringTable.GetStringTable(StringTable.TableData.NoticeDialoguTitle)
						, StringTable.GetStringTable(StringTable.TableData.WvwPrepareAsfConfirmMessage02)
						, StringTable.GetStringTable(StringTable.TableData.OkButtonLabel)
						, StringTable.GetStringTable(StringTable.TableData.CancelButtonLabel)
						, true
						, null
					);
				}
			}

			// Declining any confirmation closes the whole window instead of returning to an
			// earlier step.
			if (!is_yes) {
				Delete();
				yield break;
			}

			/* ダイアログ表示 */
			CommonUtilBase.CreateConnectDialog();

			/* 選択したクリスタル情報を作成 */
			var item_num = CarryItemList.Count;
			// Converts each carried item into its unique number, item number and amount, keeping
			// the list order. An empty CarryItemList gives an empty array, for example 3 carried
			// items give 3 entries.
			var carry_items = new MinimumItemInfo[item_num];
			for (var i = 0; i < item_num; i++) {
				carry_items[i].item_uid = CarryItemList[i].itemUniqueNo;
				carry_items[i].item_no = CarryItemList[i].itemNo;
				carry_items[i].item_amount = CarryItemList[i].itemCount;
			}

			/* キャラクターコピー */
			result = ServerApiResult.OK;
			// The server steps run in order: copy the character, register the carried items and
			// crystal count, set the character info, then fetch it. Each step starts only after
			// the one before returned OK.
			yield return CommonApi.WorldOverCharacterCopy2Start(
				(res) => {
					result = res;
				}
			);

			if (result != ServerApiResult.OK) {
				// On failure this coroutine stops and the window stays open. The connect dialog is
				// removed only when the player closes the error window.
				OkWindowExec.Create(
					(res) => {
						CommonUtilBase.DeleteConnectDialog();
					}
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareErrorTitle)
					, StringTable.GetStringTable(StringTable.TableData.ServerConnectErrorMessage)
				);
				yield break;
			}

			/* 攻城戦で使用するクリスタルの情報を設定する */
			yield return CommonApi.WorldOverCharacterCopyStart(
				(res) => {
					// Sends the item array and the crystal count as it stands after any edits made
					// in the crystal window.
					result = res;
				}
				, carry_items
				, m_crystal_manager.crystal
			);

			if (result != ServerApiResult.OK) {
				OkWindowExec.Create(
					(res) => {
						CommonUtilBase.DeleteConnectDialog();
					}
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareErrorTitle)
					, StringTable.GetStringTable(StringTable.TableData.ServerConnectErrorMessage)
				);
				yield break;
			}

			/* キャラクター情報設定 */
			yield return CommonApi.WorldOverCharacterInfoSetStart(
				(res) => {
					result = res;
				}
				, null
				, null
			);

			if (result != ServerApiResult.OK) {
				OkWindowExec.Create(
					(res) => {
						CommonUtilBase.DeleteConnectDialog();
					}
					, StringTable.GetStringTable(StringTable.TableData.WvwPrepareErrorTitle)
					, StringTable.GetStringTable(StringTable.TableData.ServerConnectErrorMessage)
				);
				yield break;
			}

			/* キャラクター情報取得 */
			yield return CommonApi.WorldOverCharacterInfoGetStart(
				(res, info) => {
					// This result is not checked for failure. ShortCutCopy runs only when the call
					// succeeded and returned info, and the flow goes on either way.
					if (res == ServerApiResult.OK) {
						if (info.HasValue) {
							ShortCutCopy(info.Value.player_no);
						}
					}
				}
			);

			/* ダイアログ削除 */
			CommonUtilBase.DeleteConnectDialog();

			/* 攻城戦サーバーへ接続 */
			NetManager.inst.EndAuth();
			// EndAuth is called before the siege login starts, and the window is deleted only
			// after that login has been started.
			NetManager.inst.LoginWvsWStart(0);

			Delete();
		}

		/**
		 * 戻るキー押下時の処理.
		 */
		public override void OnBackKey()
		{
			// Runs whichever handler was installed last: the no-op from Awake until Start
			// finishes, then the ASF or step-back version.
			onBackKeyEvent.Invoke();
		}
	}
}
