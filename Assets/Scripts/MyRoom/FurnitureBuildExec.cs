/*
 * Runs one session of a menu that spends "shortening" items on a selected furniture build slot.
 * CreateExecObj puts this component on a new GameObject with a fresh FurnitureBuildManager. The
 * manager is the shared state: item info, bag and warehouse lists, selected slot and counts.
 * StartExec loads the item id from the constant data and fetches bag and warehouse contents, then
 * opens the menu. From the menu, Use either sends the request at once, or first buys the
 * shortfall, claims it from furniture mail and then sends. The completion callback given to
 * CreateExecObj is called when the flow ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MyRoom
{
	public class FurnitureBuildExec : MonoBehaviour
	{
		// ーー ctort
		
		public FurnitureBuildExec()
		{
		}
		
		// ーー created objext
		
		private System.Action dst;
		/// <summary>
		/// Created in CreateExecObj and filled by InitManager, UpdateInventryInfo,
		/// SetSelectFurnitureBuildInfo and the menu's count handler; it is read by the request
		/// packet.
		/// </summary>
		private FurnitureBuildManager manager;
		private FurnitureBuildShorteningMenu shorteningMenu;
		private const string ShorteningMenuPrefasPath = "ui/MyRoom/FurnitureBuild/FurnitureBuildShorteningMenu";
		/// <summary>
		/// Kept after a purchase so ACShopShorteningExec can read the product name, stack and
		/// amount, and so OnDestroy can remove the window.
		/// </summary>
		private GuildRoomField.ACShopDirectPurchaseWindow shorteningItemBuyMenu;

		/// <summary>
		/// The returned component sits on a new unnamed GameObject, which the back and use paths
		/// later destroy; res is stored as the completion callback.
		/// </summary>
		public static FurnitureBuildExec CreateExecObj(System.Action res)
		{
			FurnitureBuildExec cls = null;
			
			GameObject clsObj = new GameObject ();
			{
				cls = clsObj.AddComponent<FurnitureBuildExec> ();
				
				// ーー object instance
				cls.dst = res;
				
				cls.manager = new FurnitureBuildManager();
			}
			
			return cls;
		}
		
		// ーー extention interface
		
		public Coroutine StartExec()
		{
			return this.StartCoroutine(Exec());
		}
		
		private IEnumerator Exec()
		{
			bool initResult = false;
			// Coroutines cannot return values, so InitManager reports through this callback;
			// initResult stays false unless it reports true.
			yield return InitManager((complete) => { initResult = complete; });
			// On failure the caller is notified and the manager dropped, but the GameObject is not
			// destroyed here.
			if( !initResult ) {
				dst();
				manager = null;
				yield break;
			}
			
			// ――― ショートカット購入メニュー
			CreateShorteningExec();
			
			// ーー end.
			yield break;
		}
		
		// ーー Manager初期化
		private IEnumerator InitManager(System.Action<bool> result)
		{
			// ーー 短縮アイテムの情報を取得
			System.Nullable<int> itemNo = GlobalResources.GLOBAL_RESOURCES.constData.GetIntValueTry(GameConstants.MY_ROOM_SHORTENING_ITEM);
			// Failing here returns before the connect dialog is created, so there is nothing to
			// close.
			if (itemNo == null) {
				result(false);
				yield break;
			}
			
			ItemElement itemInfo = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo.Value);
			manager.shorteningItemInfo = itemInfo;
			
			// ーー 所持情報、倉庫情報を取得
			CommonUtilBase.CreateConnectDialog();
			
			yield return UpdateInventryInfo();
			
			CommonUtilBase.DeleteConnectDialog();
			
			result(true);
		}
		
		// ーー 参道内・倉庫情報の更新
		private IEnumerator UpdateInventryInfo()
		{
			bool isUpdateBagEnd = false;
			bool isUpdateWarehouseEnd = false;
			
			// 持ち物 バッグ一覧取得
			CommonApi.ListupBagStart((bagInfo,cap) => { manager.bagList.AddRange(bagInfo); isUpdateBagEnd = true; });
		
			// 持ち物 倉庫一覧取得
			CommonApi.ListupGarageStart((warehouseInfo,cap) => { manager.warehouseList.AddRange(warehouseInfo); isUpdateWarehouseEnd = true; } );
			
			// Polls once per frame until both callbacks have run.
			while( !isUpdateBagEnd || !isUpdateWarehouseEnd )
			{
				yield return null;
			}
			
			// ーー end.
			yield break;
		}
		
		// ーー ショートカット購入メニューを開く
		private void CreateShorteningExec()
		{
			int availableShorteningNum = manager.GetAvailableShorteningItemNum();
			
			this.shorteningMenu = this.CreateShorteningMenu();
			this.SetShorteningMenuText(this.shorteningMenu);
			// The available count is both the counter's maximum and its starting value; e.g. 3
			// available gives a counter at 3 of 3, labelled "3".
			this.shorteningMenu.countMaxValue = availableShorteningNum;
			this.shorteningMenu.countNowValue = availableShorteningNum;
			this.shorteningMenu.useNumLabelText = availableShorteningNum.ToString();
			
			// ーー パワーハンドラーの設定
			this.SetShorteningMenuExec(this.shorteningMenu);
		}
		
		private FurnitureBuildShorteningMenu CreateShorteningMenu()
		{
			GameObject uiObj = CommonApiBase.CreateUi (GameConstants.UI_ROOT_PATH, ShorteningMenuPrefasPath);
			FurnitureBuildShorteningMenu ui = uiObj.GetComponent<FurnitureBuildShorteningMenu>();
			
			return ui;
		}
		
		// ーー Select解体対象バーニャ情報設定
		public void SetSelectFurnitureBuildInfo(ref int slotIdx, ref System.DateTime finishTime)
		{
			// The ref parameters are only read; their values are copied into the manager, and
			// selectSlotIdx is the slot later sent to the server.
			manager.selectSlotIdx = slotIdx;
			manager.selectFinishTime = finishTime;
		}
		
		private void SetShorteningMenuText(FurnitureBuildShorteningMenu menu)
		{
			menu.titleLabelText = StringTable.GetStringTable(StringTable.TableData.cm_ui_furniture_rebuild);
			string batheName = manager.shorteningItemInfo.jpName;
			menu.msgLabelText = string.Format(StringTable.GetStringTable(StringTable.TableData.cm_ui_furniture_rebuild_menu_shortening_msg), batheName);
			menu.beforNameLabelText = batheName;
			menu.afterNameLabelText = batheName;

			// Left empty here; ShorteningMenuUpdateDispTime fills both through updateExec.
			menu.beforTimeLabelText = string.Empty;
			menu.afterTimeLabelText = string.Empty;

			menu.possessionTextLabelText = StringTable.GetStringTable(StringTable.TableData.cm_ui_furniture_rebuild_menu_shortening_possession);
			menu.possessionNumLabelText = manager.GetPossessionShorteningItemNum().ToString();
			menu.useTextLabelText = StringTable.GetStringTable(StringTable.TableData.cm_ui_furniture_rebuild_menu_shortening_use);
			// Overwritten right after this method returns, by CreateShorteningExec.
			menu.useNumLabelText = string.Empty;
			menu.useButtonLabelText = StringTable.GetStringTable(StringTable.TableData.cm_ui_shortening_menu_use);
			menu.cancelButtonLabelText = StringTable.GetStringTable(StringTable.TableData.cm_ui_decision_button_cancel);
		}
		
		private void SetShorteningMenuExec(FurnitureBuildShorteningMenu menu)
		{
			menu.ClickBackExec = this.ShorteningMenuClickBack;
			menu.ClickBackKey = this.ShorteningMenuClickBackKey;
			menu.ClickUseExec = this.ShorteningMenuClickUse;
			menu.CountUpdateExec = this.ShorteningMenuUpdateCountNum;
			menu.updateExec = this.ShorteningMenuUpdateDispTime;
		}
		
		private void ResetShorteningMenuExec(FurnitureBuildShorteningMenu menu)
		{
			// Clearing every handler stops further input while a request or purchase is running;
			// ACShopShorteningExec re-wires them on cancel.
			menu.ClickBackExec = null;
			menu.ClickBackKey = null;
			menu.ClickUseExec = null;
			menu.CountUpdateExec = null;
			menu.updateExec = null;
		}
		
		// ーー 戻る
		private void ShorteningMenuClickBack()
		{
			this.ResetShorteningMenuExec(this.shorteningMenu);

			this.dst();
			Destroy (this.gameObject);
		}
		private void ShorteningMenuClickBackKey()
		{
			ShorteningMenuClickBack();
		}
		
		
		private void ShorteningMenuClickUse()
		{
			// ーー 入力ブロックブロック
			{
				// Done first so a second click cannot start another request or purchase.
				this.ResetShorteningMenuExec(this.shorteningMenu);
			}
			
			// ーー 解体時間の短縮に使用するアイテムの所持数
			int possessionShorteningNum = manager.GetPossessionShorteningItemNum();

			// ーー 短縮商品の所持数 < 短縮所要アイテム数
			if( this.shorteningMenu.countNowValue > possessionShorteningNum ) {
				// Hidden, not destroyed, so a cancelled purchase can show it again. Example: using
				// 5 while owning 2 buys 3, stored in buyUseShorteningAmount and passed to the
				// window.
				this.shorteningMenu.gameObject.SetActive(false);
				
				// ーー 不足分を買う処理
				manager.buyUseShorteningAmount = this.shorteningMenu.countNowValue - possessionShorteningNum;
				
				this.shorteningItemBuyMenu = GuildRoomField.ACShopDirectPurchaseWindow.Create((res) => { this.ACShopShorteningExec(res==GameConstants.WindowResult.YES); }, IndividualWebItemBuyDialog.ProductSituationCodeType.furniture_create, manager.shorteningItemInfo.itemNo, this.shorteningMenu.countNowValue - possessionShorteningNum );

				return;
			}
			
			// ーー 解体時間の短縮を行う
			this.StartCoroutine(this.useShorteningItem());
		}
		
		private void ShorteningMenuUpdateCountNum(int count)
		{
			this.shorteningMenu.useNumLabelText = count.ToString();
			manager.SetUseShorteningNum(count);
		}

		private void ShorteningMenuUpdateDispTime()
		{
			// The "after" time is usedRemainingTime minus now, floored at zero; e.g.
			// usedRemainingTime 90 seconds ahead shows 1:30 remaining.
			TimeSpan current = manager.remainingTime;
			if( current.TotalSeconds > 0 ) {
				TimeSpan resultTime = manager.usedRemainingTime - DateTime.Now;
				if( resultTime.TotalSeconds <= 0 ) {
					resultTime = new TimeSpan(0);
				}

				this.shorteningMenu.beforTimeLabelText = CommonApi.GetRestTimeText(current, false);
				this.shorteningMenu.afterTimeLabelText = CommonApi.GetRestTimeText(resultTime, false);
			} else {
				// With nothing left to shorten, both labels show zero, Use is disabled and
				// updateExec is cleared, so the refresh stops.
				TimeSpan current2Time = new TimeSpan(0);

				this.shorteningMenu.beforTimeLabelText = this.shorteningMenu.afterTimeLabelText = CommonApi.GetRestTimeText( current2Time, false);

				// ーー 解体解除ボタンをおせなくする。
				this.shorteningMenu.useButtonColliderEnable = false;
				this.shorteningMenu.useButtonTextColor = Color.gray;
				this.shorteningMenu.useButtonColor = Color.gray;
				this.shorteningMenu.updateExec = null;
			}
		}
		
		// ーー ショートカット適応
		private IEnumerator TransferShorteningExec(System.Action<ServerApiResult> dst)
		{
			// Stays Communication, and so counts as an error, unless the response callback sets
			// it.
			ServerApiResult result = ServerApiResult.Communication;
			
			// The count sent is the menu's countNowValue, which after a purchase covers both owned
			// and bought items.
			yield return NetManager.inst.ExchangePacket<MyRoomFurnitureBuildShorteningResponsePacket> ( (res) => {result = res.Result;}, new MyRoomFurnitureBuildShorteningRequestPacket(manager.selectSlotIdx, manager.shorteningItemInfo.itemNo, shorteningMenu.countNowValue));
			
			dst(result);
			yield break;
		}
		
		// ーー 購入したショートカットアイテムをメールから受け取る
		private IEnumerator DrawerShorteningItemShopBox(System.Action<bool> dst)
		{
			System.Nullable<MailInfo> targetMail = null;
			List<MailInfo> mailList = new List<MailInfo>();
			
			yield return CommonApi.MailLoadListStart((res) => { mailList.AddRange(res); }, MailGroup.FURNITURE);
			
			// Each matching mail overwrites targetMail, so the last match in the list is used.
			for (int i = 0; i < mailList.Count; ++i) {
				if( mailList[i].appended_item_count > 0 ) {
					if( mailList[i].appended_item_no == manager.shorteningItemInfo.itemNo ) {
						targetMail = mailList[i];
					}
				}
			}
			
			if( !targetMail.HasValue ) {
				dst(false);
				yield break;
			}
			
			// Claims buyUseShorteningAmount items from that mail; the claim's result is ignored
			// and success is reported regardless.
			yield return CommonApi.MailGainItemStart((res) => { }, MailGroup.FURNITURE, targetMail.Value.mail_no, manager.buyUseShorteningAmount);
			
			dst(true);
		}
		
		private void ACShopShorteningExec(bool isBuy)
		{
			// A cancelled purchase brings back the hidden menu with its handlers, so the user can
			// choose again.
			if (!isBuy) {
				// ーー ショートカット入力メニューを開く
				this.shorteningMenu.gameObject.SetActive(true);
			
				// ーー パワーハンドラーの設定
				this.SetShorteningMenuExec(this.shorteningMenu);
				
				return;
			}
		
			GuildRoomField.ShorteningItemBuyResultWindow buyResultUi = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, GuildRoomField.ShorteningItemBuyResultWindow.kResourcePath, false).GetComponent<GuildRoomField.ShorteningItemBuyResultWindow>();
			{
				buyResultUi.SetCommodity(shorteningItemBuyMenu.product_name, shorteningItemBuyMenu.product_stack, shorteningItemBuyMenu.product_buy_amount, manager.shorteningItemInfo.itemNo);
				
				// ーー 総員数をセットしなおす
				buyResultUi.SetAmount( shorteningItemBuyMenu.product_stack * shorteningItemBuyMenu.product_buy_amount, manager.buyUseShorteningAmount );
				// The flow continues only once the result window calls back.
				buyResultUi.callback = () => { this.StartCoroutine(this.buyShorteningItemExec()); };
			}
			return;
		}

		// ーー 短縮アイテム使用
		private IEnumerator useShorteningItem()
		{
			CommonUtilBase.CreateConnectDialog ();

			ServerApiResult result = ServerApiResult.OK;
			{
				yield return this.TransferShorteningExec( (res) => {
					result= res;
				});
			}

			CommonUtilBase.DeleteConnectDialog ();

			// ーー ダイアログ表示
			if (result != ServerApiResult.OK) {
				yield return this.ErrorDialogDisp (result);
			}

			this.dst ();
			Destroy( this.gameObject );
		}

		// ーー 短縮アイテムショップ購入後の使用
		private IEnumerator buyShorteningItemExec()
		{
			bool isOK = false;
			ServerApiResult result = ServerApiResult.OK;

			CommonUtilBase.CreateConnectDialog ();

			// ーー 購入したアイテムを受け取る
			yield return this.DrawerShorteningItemShopBox( (res) => { isOK = res; } );

			// If no matching mail is found, nothing is used: the connect dialog is removed and the
			// flow ends below, with no error dialog.
			if (isOK) {
				// ーー 購入数で終了する。
				this.manager.buyUseShorteningAmount = 0;
					
				result = ServerApiResult.OK;
				yield return this.TransferShorteningExec( (res) => {result=res; } );
			}

			CommonUtilBase.DeleteConnectDialog ();

			// ーー ダイアログ表示
			if (result != ServerApiResult.OK) {
				yield return this.ErrorDialogDisp (result);
			}

			this.dst ();
			Destroy( this.gameObject );
		}

		// ーー エラーダイアログ表示
		private IEnumerator ErrorDialogDisp(ServerApiResult result)
		{
			// The dialog is created but not awaited; its close callback does nothing.
			string message = string.Empty;

			message = StringTable.GetStringTable (StringTable.TableData.cm_ui_restart_message);

			OkWindowExec.Create ((isOk) => { }, StringTable.GetStringTable(StringTable.TableData.cm_ui_dialog_ok), message);

			yield break;
		}

		private void OnDestroy()
		{
			// Runs after the Destroy calls in the back and use paths, and removes the menu and
			// purchase window objects along with this one.
			this.manager = null;
			
			if( this.shorteningMenu != null ) {
				Destroy (this.shorteningMenu.gameObject);
			}
			
			if( this.shorteningItemBuyMenu != null ) {
				Destroy (this.shorteningItemBuyMenu.gameObject);
			}
		}
	}
}
