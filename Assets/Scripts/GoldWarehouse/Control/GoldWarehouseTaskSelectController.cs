/*
 * Runs the gold warehouse entry menu: a select window offering deposit, withdrawal, close and,
 * when configured, help. Create puts the controller on its own new GameObject, and Start builds
 * and wires the window after the caller has had a chance to subscribe to OnClose. Choosing deposit
 * or withdrawal hides the window and starts a child controller. A cancelled child brings the
 * window back, and any other close ends the whole task. CloseTask raises OnClose, then destroys
 * the window and this controller's object.
 */
using System;
using UnityEngine;
using Warehouse.UI;

namespace GoldWarehouse.Control
{
	/// <summary>
	/// ゴールド工房商品選択画面用オペレーションクラス.
	/// </summary>
	public class GoldWarehouseTaskSelectController : MonoBehaviour
	{
		/// <summary>
		/// ウィンドウが閉じられたときに呼ばれるデリゲート.
		/// </summary>
		public event Action OnClose = () =>
			{
			};

		/// <summary>
		/// 選択ウィンドウ.
		/// </summary>
		private WarehouseSelectWindow selectWindow = null;

		/// <summary>
		/// Stays null unless an enabled invite entry for the gold warehouse resolves to a help
		/// book; while null, the help button is neither shown nor wired.
		/// </summary>
		private HelpBookElement helpBookElement = null;

		/// <summary>
		/// ゴールド工房商品選択画面用オペレーションクラスを生成する.
		/// </summary>
		/// <returns>ゴールド工房商品選択画面用オペレーションクラス.</returns>
		public static GoldWarehouseTaskSelectController Create()
		{
			// The new object holds only this controller, so the Destroy in CloseTask removes
			// nothing else.
			GameObject controllerObject = new GameObject( "WarehouseTaskSelectController" );
			var controller = controllerObject.AddComponent<GoldWarehouseTaskSelectController>();
			return controller;
		}

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Start()
		{
			// 生成するウィンドウをセットアップ.
			this.SetupGoldWarehouseProcessSelectWindow();
		}

		/// <summary>
		/// ゴールド工房選択ウィンドウのセットアップ.
		/// </summary>
		private void SetupGoldWarehouseProcessSelectWindow()
		{
			// ウィンドウ生成.
			this.selectWindow = WarehouseSelectWindow.Create();
			// Title and the two action labels come from the string table; the first button is
			// deposit and the second is withdrawal, matching the handlers attached below.
			this.selectWindow.TitleLabel = StringTable.GetStringTable( StringTable.TableData.SYSTEMUI_1940 );
			this.selectWindow.OneButtonLabel = StringTable.GetStringTable( StringTable.TableData.SYSTEMUI_1941 );
			this.selectWindow.TwoButtonLabel = StringTable.GetStringTable( StringTable.TableData.SYSTEMUI_1942 );
			// とじる
			this.selectWindow.CloseButtonLabel = StringTable.GetStringTable( StringTable.TableData.SYSTEMUI_DEFAULT_BUTTON_0 );
			// ヘルプ画面生成
			SetHelpBookElement();

			// 入庫ボタン押下時のイベントをセット.
			this.selectWindow.OnOneButtonClick += this.StartDepositProcess;
			// 払出ボタン押下時のイベントをセット.
			this.selectWindow.OnTwoButtonClick += this.StartDrawerProcess;
			// 閉じるボタン押下時のイベントをセット.
			this.selectWindow.OnCloseButtonClick += this.CloseTask;
			// ヘルプボタン押下時のイベントをセット.
			if ( this.helpBookElement != null )
			{
				// Attached under the same condition that makes the help button visible, so a
				// hidden button never has a handler.
				this.selectWindow.OnHelpBookButtonClick += this.OnClickHelpBook;
			}
		}

		/// <summary>
		/// ヘルプ情報のセットアップ.
		/// </summary>
		private void SetHelpBookElement()
		{
			var inviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find( UiWindowNameEnum.GOLD_WAREHOUSE );
			// Find returns a nullable value, and an entry that exists but is disabled also leaves
			// help off.
			if ( inviteElement.HasValue && inviteElement.Value.isEnable )
			{
				this.helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find( inviteElement.Value.help_book_id );
				if ( this.helpBookElement != null )
				{
					// ヘルプボタンを表示.
					this.selectWindow.HelpBookButton_Active = true;
				}
			}
		}

		/// <summary>
		/// 入庫処理を開始する.
		/// </summary>
		private void StartDepositProcess()
		{
			var ctrl = GoldWarehouseDepositController.Create();
			// isCancel true means the user backed out, so the menu reappears; false means the
			// operation finished and the menu closes too.
			ctrl.OnClose += ( bool isCancel ) =>
			{
				if ( isCancel )
				{
					// 選択ウィンドウに戻る.
					this.selectWindow.gameObject.SetActive( true );
				}
				else
				{
					this.CloseTask();
				}
				// The child's object is destroyed on both paths, after CloseTask has already
				// raised OnClose.
				Destroy( ctrl.gameObject );
			};
			// The window is only hidden, not destroyed, so a cancel can reuse it.
			this.selectWindow.gameObject.SetActive( false );
		}

		/// <summary>
		/// 払出処理を開始する.
		/// </summary>
		private void StartDrawerProcess()
		{
			var ctrl = GoldWarehouseDrawerController.Create();
			ctrl.OnClose += ( bool isCancel ) =>
			{
				if ( isCancel )
				{
					// 選択ウィンドウに戻る.
					this.selectWindow.gameObject.SetActive( true );
				}
				else
				{
					this.CloseTask();
				}
				Destroy( ctrl.gameObject );
			};
			this.selectWindow.gameObject.SetActive( false );
		}

		/// <summary>
		/// 選択画面を閉じる.
		/// </summary>
		private void CloseTask()
		{
			// Raised first, while the window still exists.
			this.OnClose();
			if ( this.selectWindow != null )
			{
				Destroy( this.selectWindow.gameObject );
				// Destroy takes effect later, so clearing the field keeps a second CloseTask call
				// from destroying the window again.
				this.selectWindow = null;
			}
			Destroy( this.gameObject );
		}

		/// <summary>
		/// ヘルプボタン押下時の処理.
		/// </summary>
		private void OnClickHelpBook()
		{
			if ( this.helpBookElement == null )
			{
				return;
			}
			// Hidden while the help content runs and shown again in its callback, whatever result
			// the callback receives.
			this.selectWindow.gameObject.SetActive( false );
			HelpContentExec.Create( ( bool res ) =>
			{
				this.selectWindow.gameObject.SetActive( true );
			}, this.helpBookElement );
		}
	}
}
