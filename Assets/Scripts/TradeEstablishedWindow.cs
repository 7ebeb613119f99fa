/*
 * Shows the player's side of a matched trade (offered items and money after commission) beside a
 * partner window for the requested side, and lets the player confirm, interrupt or close it.
 * Create instantiates the prefab and Init fills the labels, spawns the partner window, starts
 * InfoUpdate and builds focus. Clicks go through OnChildClick into the OnClickTask coroutine.
 * Confirming calls TradeExchangeStart and then CompleteExec; interrupting runs
 * InterruptionCoroutine and then InterruptionExec. In both, every server outcome ends, once the
 * user closes the shown dialog, by passing YES to the stored callback and destroying this window
 * and the partner window together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 取引待機ウィンドウ制御.
/// </summary>
public class TradeEstablishedWindow : UiPanelControl {

	/// <summary>タイトルラベル.</summary>
	[SerializeField]
	private UILabel TitleLabel;
	/// <summary>決定ボタンラベル.</summary>
	[SerializeField]
	private UILabel EnterButtonLabel;
	/// <summary>中断ボタンラベル.</summary>
	[SerializeField]
	private UILabel InterruptionButtonLabel;
	/// <summary>戻るボタンラベル.</summary>
	[SerializeField]
	private UILabel BackButtonLabel;
	/// <summary>アイテム表示ラベル.</summary>
	[SerializeField]
	private UILabel ItemTextLabel;
	/// <summary>金額表示ラベル.</summary>
	[SerializeField]
	private UILabel SumTextLabel;
	/// <summary>住所表示ラベル.</summary>
	[SerializeField]
	private UILabel AddressLabel;
	/// <summary>合計金額表示ラベル.</summary>
	[SerializeField]
	private UILabel SumLabel;
	/// <summary>選択バー配列.</summary>
	[SerializeField]
	private TradeItemBar[] selectItemBar;
	/// <summary>取引相手ウィンドウ.</summary>
	private TradePartnerContentWindow partnerContent;
	/// <summary>申請した時の情報.</summary>
	private TradeListResponse.TradeDisplayInfo applyingTradeInfo;
	/// <summary>依頼された時の情報.</summary>
	private TradeListResponse.TradeDisplayInfo requestTradeInfo;
	/// <summary>メソッド選択比.</summary>
	private readonly string SELECT_METHOD_NAME = "SelectExec";
	/// <summary>受付ボタン文字色.</summary>
	private readonly Color32 OFF_BUTTON_COLOR = new Color32( 121, 121, 121, 255 );
	/// <summary>フォーカスコンポーネント.</summary>
	private UIFocusableComponent m_FocusCom;
	/// <summary>結果用コールバック.</summary>
	private System.Action<GameConstants.WindowResult> result;

	/// <summary>
	/// 生成呼出し.
	/// </summary>
	/// @param res			コールバック
	/// @param info			送信している情報
	/// @param req_info		受信している情報
	/// @param partnerName	取引相手の名前
	/// @return 生成したオブジェクト
	public static TradeEstablishedWindow Create( 
		System.Action<GameConstants.WindowResult> res,
		TradeListResponse.TradeDisplayInfo info,
		TradeListResponse.TradeDisplayInfo req_info,
		string partnerName,
		int partnerPlayerNo
	) {
		// The prefab is loaded by name under the UI root, and the component is taken from the new
		// object; Init must follow immediately because every other member relies on the fields it
		// sets.
		TradeEstablishedWindow panel = CommonApiBase.CreateUi( 
			GameConstants.UI_ROOT_PATH,
			"TradeEstablishedWindow"
		).GetComponent<TradeEstablishedWindow>();
		
		panel.Init( res, info, req_info, partnerName, partnerPlayerNo );
		
		return panel;
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	private void Init(
		System.Action<GameConstants.WindowResult> res,
		TradeListResponse.TradeDisplayInfo sent_info,
		TradeListResponse.TradeDisplayInfo req_info,
		string partnerName,
		int partnerPlayerNo
	) {
		// Every closing path invokes this callback, YES after a server round trip and CANCEL for
		// back and close, before destroying both windows.
		result = res;
		TitleLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_EST_MESS_TITLE_LABEL );
		EnterButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.WINDOW_BUTTON_OK );
		InterruptionButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_EST_MESS_INTERRUPTION );
		BackButtonLabel.text = StringTable.GetStringTable( StringTable.TableData.WINDOW_BUTTON_CLOSE );
		ItemTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_EST_MESS_ITEM );
		SumTextLabel.text = StringTable.GetStringTable( StringTable.TableData.TRADE_EST_MESS_SUM );
		// The sent info drives this window's own display, the interruption text and the display
		// numbers passed to the completion request.
		applyingTradeInfo = sent_info;

		// The requested info is shown in the partner window and later supplies the second display
		// number for TradeExchangeStart.
		requestTradeInfo = req_info;
		// partnerContent is hidden, shown and destroyed in lockstep with this window everywhere
		// below; it must exist before SetFocus because GetFocusObjList reads its focus list.
		partnerContent = TradePartnerContentWindow.Create(
			requestTradeInfo,
			StringTable.GetStringTable( StringTable.TableData.TRADE_CONFIRM_TITLE ),
			partnerName,
			partnerPlayerNo,
			this.gameObject
		);

		// Filling the bars is a coroutine because weapon details are fetched per item and awaited
		// in order.
		StartCoroutine( InfoUpdate() );

		// The focus list only needs the bar GameObjects, not their contents, so it can be built
		// while InfoUpdate is still waiting on the server.
		SetFocus();
	}

	/// <summary>
	/// 表示情報の更新.
	/// </summary>
	private IEnumerator InfoUpdate (){
		// The shown amount is net of commission, e.g. money 1000 and commission_amount 50 display
		// 950 followed by the money unit text.
		var money_text = CommonUtil.GetTextOfMoneyAmount( applyingTradeInfo.money - applyingTradeInfo.commission_amount, true ) + StringTable.GetStringTable( StringTable.TableData.MONEY_UNIT );
		this.SumLabel.text = money_text; 

		// The address label shows the local player's own name, not the partner's.
		AddressLabel.text = PlayerController.inst.fieldPlayer.playerName;

		MinimumItemInfo[] itemS = this.applyingTradeInfo.itemS;
		// If there are more items than bars, the extras are dropped by the break below; if there
		// are fewer, the remaining bars are left untouched.
		for (int i = 0; i < itemS.Length; i++) {
			if(i >= this.selectItemBar.Length) {
				break;
			}

			// An item_no of zero or less marks an empty slot, so the bar is cleared and gets no
			// click receiver.
			if(itemS[ i ].item_no <= 0) {
				this.selectItemBar[i].SetBag(null, 0);
				continue;
			}

			ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( itemS[ i ].item_no );

			// When the item number is not in the item data, the bar is blanked and greyed, and it
			// gets no click receiver, so SelectExec never fires for it.
			if (item == null) {
				this.selectItemBar[i].SetBag(null, 0);
				this.selectItemBar[i].SetLabel(string.Empty, string.Empty);
				this.selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
				continue;
			}

			// The bag is rebuilt from the trade's item info so the bar can display it as an
			// inventory entry, with locked forced to false.
			InventoryListResponsePacket.Bag bag = default(InventoryListResponsePacket.Bag);
			bag.itemUniqueNo = itemS[ i ].item_uid;
			bag.itemNo = itemS[ i ].item_no;
			bag.itemCount = itemS[ i ].item_amount;
			bag.locked = false;

			if (item.isWeapon) {
				// For weapons the loop waits for the weapon info request, and its callback writes
				// weapon_type into the captured bag that SetBag reads next.
				yield return CommonUtil.GetWeaponUniqueInfoInAuction(itemS[ i ].item_uid, 0L, delegate (long uid, ItemInfoWeaponResponsePacket res)
				{
					bag.uneven_reduce = res.weapon_type;
				});
			}

			this.selectItemBar[i].SetBag( bag, bag.itemCount );

			// Only slots with a positive amount become clickable, sending SELECT_METHOD_NAME to
			// this object with the bar's index; zero-amount slots are greyed.
			if (itemS[ i ].item_amount > 0) {
				this.selectItemBar[i].SetEventReceiver( this.gameObject, SELECT_METHOD_NAME );
				this.selectItemBar[i].Index = i;
			} else {
				this.selectItemBar[i].ButtonOffMode(OFF_BUTTON_COLOR);
			}
		}
	}

	/// <summary>
	/// 選択演出
	/// </summary>
	/// <param name="index">Index.</param>
	private void SelectExec(int index) {
		// A bar with no bag yields no value, so clicking it does nothing.
		System.Nullable<InventoryListResponsePacket.Bag> select = this.selectItemBar[ index ].Bag;

		if ( !select.HasValue ) {
			return;
		}

		// Both windows are hidden while the detail window is open, and they reappear in its
		// callback whatever result it returns.
		this.partnerContent.gameObject.SetActive( false );
		this.gameObject.SetActive( false );

		TradeItemDetailWindow.Create( delegate (GameConstants.WindowResult res) {
				this.gameObject.SetActive( true );

				this.partnerContent.gameObject.SetActive( true );
			},
			select.Value
		);

	}

	/// <summary>
	/// 取引完了の通信と結果表示
	/// </summary>
	/// <returns>The exec.</returns>
	private IEnumerator CompleteExec ( bool to_garage, string mess_text, string item_text ) {
		// Each branch below removes this connect dialog, except the retry branch, which hands off
		// to the nested CompleteExec call.
		CommonUtilBase.CreateConnectDialog();

		// On ITEM_FULL, HAVE_MAX or STACK_OVER during the first attempt, the request is repeated
		// once with to_garage true and the garage message. A second failure cannot retry again
		// because that branch requires to_garage to be false.
		yield return CommonApi.TradeDownloaddStart( delegate ( ServerApiResult s_res ) {
			if (s_res == ServerApiResult.OK) {
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				TradeResultWindow.Create( 
					delegate (GameConstants.WindowResult res2) {
						// Only when items went into the inventory rather than the garage are the
						// shortcuts and quest target info refreshed.
						if (!to_garage) {
							CommonUtilBase.StartCoroutine( ShortCutManager.m_inst.AllItemShortCutUpdate() );
							CommonUtilBase.StartCoroutine( QuestInfoPanelManager.Instance.UpdateTargetInfo( null, false ) );
						}

						this.result( GameConstants.WindowResult.YES );
						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_COMPLETE_TITLE),
					StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_COMPLETE),
					mess_text,
					item_text
				);
			} else if (!to_garage
				&& (s_res == ServerApiResult.ITEM_FULL || s_res == ServerApiResult.HAVE_MAX || s_res == ServerApiResult.STACK_OVER)) {
				//倉庫へ送る形で再実行
				StartCoroutine( this.CompleteExec( true, StringTable.GetStringTable( StringTable.TableData.TRADE_RESULT_COMPLETE_GARAGE ), item_text ) );
			} else if (to_garage && s_res == ServerApiResult.ITEM_FULL) {
				// This branch means the garage is also full; the item-full error is shown and the
				// window closes with YES.
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create( delegate (bool res2) {
						this.result( GameConstants.WindowResult.YES );

						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable( StringTable.TableData.MESSAGE_WINDOW_TITLE_MESSAGE ),
					StringTable.GetStringTable( StringTable.TableData.ERROR_ITEM_FULL )
				);
			} else if (s_res == ServerApiResult.NG) {
				// An NG result shows the same message that the generic branch uses for results
				// other than NO_MONEY.
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create(delegate (bool res2) {
					this.result( GameConstants.WindowResult.YES );

					Destroy( this.partnerContent.gameObject );
					Destroy( this.gameObject );
				},
				StringTable.GetStringTable( StringTable.TableData.MESSAGE_WINDOW_TITLE_MESSAGE ),
				StringTable.GetStringTable( StringTable.TableData.COMPLETE_PURCHASER_FLAG ));
			} else {
				// Any other result lands here, including HAVE_MAX or STACK_OVER on the garage
				// attempt, since that retry branch needs to_garage false; NO_MONEY selects a
				// different message.
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create( delegate (bool res2) {
						this.result( GameConstants.WindowResult.YES );

						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable( StringTable.TableData.MESSAGE_WINDOW_TITLE_MESSAGE ),
					s_res == ServerApiResult.NO_MONEY
						? StringTable.GetStringTable( StringTable.TableData.NO_PURCHASER_FLAG )
						: StringTable.GetStringTable( StringTable.TableData.COMPLETE_PURCHASER_FLAG )
				);
			}
		}, this.applyingTradeInfo.display_no, this.applyingTradeInfo.exchange_display_no, to_garage );
	}

	/// <summary>
	/// 依頼の受付を中断する際の演出
	/// </summary>
	/// <returns>The exec.</returns>
	/// @param info		交換情報		
	private IEnumerator InterruptionExec( TradeListResponse.TradeDisplayInfo info, bool to_garage, string mess_text, string item_text ) {
		//中断
		CommonUtilBase.CreateConnectDialog();

		// The request follows CompleteExec's pattern, with the same one-time garage retry, but
		// uses the passed info's display numbers and the interruption messages.
		yield return CommonApi.TradeDownloaddStart( delegate ( ServerApiResult s_res ) {
			if (s_res == ServerApiResult.OK) {
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				TradeResultWindow.Create( 
					delegate (GameConstants.WindowResult res2) {
						// After items return to the inventory, each non-empty returned item's
						// quest target count is updated and the quest label is refreshed per item.
						if (!to_garage) {
							CommonUtilBase.StartCoroutine( ShortCutManager.m_inst.AllItemShortCutUpdate() );
							for (int i = 0; i < info.itemS.Length; i++) {
								if (info.itemS[ i ].item_no <= 0) {
									continue;
								}
								QuestInfoPanelManager.Instance.SetTargetItemInfo( info.itemS[ i ].item_no, info.itemS[ i ].item_amount );
								QuestInfoPanelManager.Instance.UpdateLabelText();
							}
						}

						this.result( GameConstants.WindowResult.YES );
						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_INTERRUPTION_TITLE),
					StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_INTERRUPTION_LANG),
					mess_text,
					item_text
				);
			} else if (!to_garage
				&& (s_res == ServerApiResult.ITEM_FULL || s_res == ServerApiResult.HAVE_MAX || s_res == ServerApiResult.STACK_OVER)) {
				//倉庫へ送る形で再実行
				StartCoroutine( this.InterruptionExec( info, true, StringTable.GetStringTable( StringTable.TableData.TRADE_RESULT_INTERRUPTION_GARAGE ), item_text ) );
			} else if (to_garage && s_res == ServerApiResult.ITEM_FULL) {
				// The garage retry also came back full, so the item-full error is shown under the
				// interruption title.
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create(
					delegate (bool res2) {
						result( GameConstants.WindowResult.YES );
						Destroy( partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_INTERRUPTION),
					StringTable.GetStringTable(StringTable.TableData.ERROR_ITEM_FULL)
				);
			} else {
				// There is no separate NG branch here: NG, and HAVE_MAX or STACK_OVER on the
				// garage attempt, get the RE_INTERRUPTION_STUCK_OVER text unless the result is
				// NO_MONEY.
				CommonUtilBase.DeleteConnectDialog();
				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create( delegate (bool res2) {
						this.result( GameConstants.WindowResult.YES );
						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable( StringTable.TableData.TRADE_RESULT_INTERRUPTION ),
					s_res == ServerApiResult.NO_MONEY
						? StringTable.GetStringTable( StringTable.TableData.NO_PURCHASER_FLAG )
						: StringTable.GetStringTable( StringTable.TableData.RE_INTERRUPTION_STUCK_OVER )
				);
			}
		}, info.display_no, info.exchange_display_no, to_garage );
	}

	/// <summary>
	/// クリック処理.
	/// </summary>
	/// @param component	クリックされたボタンのオブジェクト
	public override void OnChildClick( GameObject component ) {
		// Every click runs as a coroutine so that confirmation dialogs and server requests can be
		// awaited inside OnClickTask.
		this.StartCoroutine( this.OnClickTask( component ) );
	}

	/// <summary>
	/// クリック時の処理
	/// </summary>
	/// <returns>The click task.</returns>
	/// @param component	クリックされたボタンのオブジェクト
	protected virtual IEnumerator OnClickTask( GameObject component ) {
		// Buttons are matched by the name of each label's parent, so the three button objects need
		// distinct names.
		string name = component.name;

		// 取引を確定
		if(name == this.EnterButtonLabel.transform.parent.name) {
			// For blocked languages a caution is shown and the window comes back afterward, with
			// no server call made.
			if (GameConstants.CheckAccountTradeBlockLang( StringTable.languageType )) {
				this.gameObject.SetActive( false );

				OkWindowExec.Create( delegate (bool res) {
						this.gameObject.SetActive( true );
					},
					StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_CAUTION),
					StringTable.GetStringTable(StringTable.TableData.ACCOUNT_TRADE_BLOCK)
				);
				yield break;
			}

			bool yes_no = false;
			// The answer is stored through the closure, and the loop below waits each frame until
			// the dialog object is destroyed, relying on Unity's object-to-bool check.
			YesNoExec yesNoExec = YesNoExec.Create( delegate (bool res) {
					yes_no = res;
				},
				StringTable.GetStringTable(StringTable.TableData.TRADE_CONFIRM_TITLE),
				StringTable.GetStringTable(StringTable.TableData.TRADE_CONFIRM_ASK)
			);

			while (yesNoExec) {
				yield return null;
			}

			if (!yes_no) {
				yield break;
			}

			CommonUtilBase.CreateConnectDialog();

			// If the callback never runs, res_type stays NONE and is treated as a failure by the
			// check below.
			ServerApiResult res_type = ServerApiResult.NONE;
			yield return CommonApi.TradeExchangeStart( delegate ( ServerApiResult res ) {
					res_type = res;
				},
				this.applyingTradeInfo.display_no,
				this.requestTradeInfo.display_no
			);

			// Any non-OK exchange result shows a message and then closes the window with YES
			// without calling CompleteExec.
			if (res_type != ServerApiResult.OK) {
				CommonUtilBase.DeleteConnectDialog();

				this.partnerContent.gameObject.SetActive( false );
				this.gameObject.SetActive( false );

				OkWindowExec.Create( delegate (bool res) {
						this.result( GameConstants.WindowResult.YES );
						Destroy( this.partnerContent.gameObject );
						Destroy( this.gameObject );
					},
					StringTable.GetStringTable( StringTable.TableData.MESSAGE_WINDOW_TITLE_MESSAGE ),
					StringTable.GetStringTable( StringTable.TableData.COMPLETE_PURCHASER_FLAG )
				);
				yield break;
			}

			// 最新の申請情報を取得
			yield return TradeMenuWindow.GetApplyingTradeInfo( delegate ( System.Nullable<TradeListResponse.TradeDisplayInfo> info ) {
				// The refreshed applying info replaces the stored copy only when one is returned;
				// otherwise the old display numbers are used by CompleteExec.
				if (info.HasValue) {
					this.applyingTradeInfo = info.Value;
				}
			});

			// The result text lists the partner's items, one line each as name, weapon type and
			// "×" amount, e.g. an item with amount 3 gives "name×3\n".
			string item_text = string.Empty;
			MinimumItemInfo[] itemArrayS = this.requestTradeInfo.itemS;

			for (int i = 0; i < itemArrayS.Length; i++)  {
				MinimumItemInfo item = itemArrayS[i];

				ItemElement select_item = GlobalResources.GLOBAL_RESOURCES.itemData.find( item.item_no );

				// Items missing from the item data are left out of the text rather than failing.
				if( select_item == null ) {
					continue;
				}

				var type = string.Empty;
				yield return CommonUtil.GetWeaponType( delegate( string weaponType ) { type = weaponType; }, item.item_uid, select_item.isWeapon );

				item_text = item_text + select_item.jpName + type + "×" + item.item_amount + "\n";
			}

			//相手の持ち金
			if( this.requestTradeInfo.money > 0 ) {
				// The partner's money is appended net of commission without a trailing newline,
				// e.g. 500 with a commission of 25 adds 475 and the unit text.
				item_text += CommonUtil.GetTextOfMoneyAmount( this.requestTradeInfo.money - this.requestTradeInfo.commission_amount, false ) + StringTable.GetStringTable( StringTable.TableData.MONEY_UNIT );
			}

			// The first attempt always targets the inventory; CompleteExec itself falls back to
			// the garage.
			yield return this.CompleteExec( false, string.Empty, item_text );
		}
		// 取引を中断
		else if(name == this.InterruptionButtonLabel.transform.parent.name) {
			// The confirmation is not awaited here: declining does nothing, and accepting starts
			// InterruptionCoroutine from the callback.
			YesNoExec.Create( delegate (bool res) {
					if( res ) {
						StartCoroutine( this.InterruptionCoroutine() );
					}
				},
				StringTable.GetStringTable(StringTable.TableData.TRADE_RESULT_INTERRUPTION_TITLE),
				StringTable.GetStringTable(StringTable.TableData.TRADE_RETENTION_ASK)
			);
		}
		// 戻る
		else if(name == this.BackButtonLabel.transform.parent.name) {
			// Back makes no server call; it reports CANCEL and destroys both windows.
			this.result( GameConstants.WindowResult.CANCEL );
			Destroy( this.partnerContent.gameObject );
			Destroy( this.gameObject );
		}
	}

	/// <summary>
	/// 取引中止への推移
	/// </summary>
	/// <returns>The coroutine.</returns>
	private IEnumerator InterruptionCoroutine() {
		string item_text = string.Empty;
		int premium_count = 0;

		// Item lines use each bar's SelectItemCount, not the original item_amount, and skip bars
		// with no bag, an unknown item, or a count of zero.
		for( int i = 0; i < this.selectItemBar.Length; i++ ) {
			System.Nullable<InventoryListResponsePacket.Bag> bag = this.selectItemBar[ i ].Bag;

			if( bag.HasValue ) {
				ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find( bag.Value.itemNo );

				if( item != null && this.selectItemBar[ i ].SelectItemCount > 0 ) {
					var type = string.Empty;
					yield return CommonUtil.GetWeaponType( delegate( string weaponType ) { type = weaponType; }, bag.Value.itemUniqueNo, item.isWeapon );

					item_text = item_text + item.jpName + type + "×" + this.selectItemBar[ i ].SelectItemCount + "\n";
				}
			}

			// Premium flags are counted by bar index, including empty bars, with a length check on
			// the flag array, e.g. flags true, false, true over three bars count 2.
			if( i < this.applyingTradeInfo.used_premium_flgS.Length && this.applyingTradeInfo.used_premium_flgS[ i ] ) {
				premium_count++;
			}
		}

		//プレミアムチケット
		if( premium_count > 0 ) {
			// One line is added for all premium tickets together, but only if the ticket item
			// number is known and found in the item data.
			System.Nullable<int> ticketNo = StreetStallManager.inst.PremiumTicketItemNo;

			if( ticketNo.HasValue ) {
				ItemElement ticket = GlobalResources.GLOBAL_RESOURCES.itemData.find( ticketNo.Value );

				if( ticket != null ) {
					item_text = item_text + ticket.jpName + "×" + premium_count + "\n";
				}
			}
		}

		// Unlike the displayed sum, the money returned on interruption is listed without deducting
		// the commission.
		if( this.applyingTradeInfo.money > 0 ) {
			item_text += CommonUtil.GetTextOfMoneyAmount( this.applyingTradeInfo.money, false ) + StringTable.GetStringTable( StringTable.TableData.MONEY_UNIT );
		}

		// The first attempt targets the inventory, and InterruptionExec retries into the garage
		// when it has to.
		yield return this.InterruptionExec( this.applyingTradeInfo, false, string.Empty, item_text );
	}

	public override void OnBackKey() {
		// The back key is ignored while an overlay panel exists, so it cannot close this window
		// from under a dialog.
		if (OverlayUiPanelControl.isExist) {
			return;
		}

		this.result( GameConstants.WindowResult.CANCEL );
		Destroy( this.partnerContent.gameObject );
		Destroy( this.gameObject );
	}


	#region FocusAPI

	/// <summary>
	/// The focus component gets the full list in DISPLAY mode and is tied to this window's object.
	/// </summary>
	private void SetFocus() {
		this.m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			this.GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.DISPLAY,
			this.gameObject
		);
	}

	/// <summary>
	/// The order is all item bars, then confirm, interrupt and back buttons, then the partner
	/// window's focus objects, so partnerContent must already exist when this is called.
	/// </summary>
	public List<GameObject> GetFocusObjList() {
		List<GameObject> addFocusObj = new List<GameObject>();

		foreach(var bar in this.selectItemBar)
		{
			addFocusObj.Add(bar.gameObject);
		}

		addFocusObj.Add( EnterButtonLabel.transform.parent.gameObject );
		addFocusObj.Add( InterruptionButtonLabel.transform.parent.gameObject );
		addFocusObj.Add( BackButtonLabel.transform.parent.gameObject );

		addFocusObj.AddRange(this.partnerContent.GetFocusObjList());

		return addFocusObj;
	}

	#endregion
}
