/*
 * Resumes two kinds of paid-shop purchase: a gacha spin paid with a time-limited resource, and a
 * gem-priced product bought in some quantity. Each coroutine sets isBusy while it runs. It shows a
 * confirmation built from string-table text and waits for the player's answer. It then calls the
 * server and reports the outcome in a dialog. Every wait on a dialog uses WaitWhile on the dialog
 * reference, which relies on Unity's object truth test turning false once the dialog is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Avabel;
using UGUI;
using UnityEngine;

namespace PaidShop
{
	public partial class PaidShopManager : MonoBehaviour
	{
		public IEnumerator OnResumeGachaDirection(GachaSpinData spinData)
		{
			this.isBusy = true;
			// The pack is matched through the gacha element's timeLimitResourceId, so its quantity
			// and name describe the resource this spin spends.
			TimeLimitResourcePack resourcePack = this.timeLimitResourceList.Find((TimeLimitResourcePack check) => check.element.id == spinData.info.inGameGachaElement.gachaElement.timeLimitResourceId);
			// For example, a quantity of 2 against a price of 5 ends here with a shortage dialog,
			// before any server call.
			if (resourcePack.packet.quantity < spinData.set.price)
			{
				OkDialog dialog = OkDialog.Create(null, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg3), string.Format(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg75), resourcePack.element.name, resourcePack.packet.quantity), DialogBase.BackgroundType.Black);
				yield return new WaitWhile(() => dialog);
				this.isBusy = false;
				yield break;
			}
			// The prize list is fetched again when it is absent or holds fewer entries than
			// gacha_prize_count. A null list from the server leaves the old data in place.
			if (spinData.info.gacha_prize == null || spinData.info.gacha_prize.Length < spinData.info.gacha_prize_count)
			{
				CommonUtilBase.CreateConnectDialog();
				yield return PaidShopUtil.GetGameGachaPrizeList(delegate(List<GachaPrize> list)
				{
					if (list != null)
					{
						spinData.info.gacha_prize = list.ToArray();
						spinData.info.gacha_prize_count = list.Count;
					}
				}, spinData.info.gacha_id);
				CommonUtilBase.DeleteConnectDialog();
			}
			// The result stays false unless the dialog callback sets it, so any answer other than
			// yes ends the coroutine.
			bool result = false;
			StringBuilder sb = new StringBuilder();
			sb.AppendLineFormat(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg14), new object[]
			{
				resourcePack.element.name,
				spinData.set.price.ToString(),
				spinData.set.stack.ToString()
			});
			sb.AppendFormat(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg9), resourcePack.element.name, resourcePack.packet.quantity);
			YesNoDialog yesNodialog = YesNoDialog.Create(delegate(bool res)
			{
				result = res;
			}, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsgTitle), sb.ToString(), DialogBase.BackgroundType.Black);
			yield return new WaitWhile(() => yesNodialog);
			if (!result)
			{
				this.isBusy = false;
				yield break;
			}
			CommonUtilBase.CreateConnectDialog();
			GameGachaDoResponse spinResult = null;
			yield return CommonApi.GameGachaDoStart(delegate(GameGachaDoResponse res)
			{
				spinResult = res;
			}, spinData.info.gacha_id, spinData.set.stack > 1);
			// The resource balance is refreshed whether or not the spin succeeded, while the
			// connect dialog is still shown.
			yield return this.UpdateTimeLimitResource(null);
			CommonUtilBase.DeleteConnectDialog();
			if (spinResult.result == ServerApiResult.SUCCESS)
			{
				this.lastSpinGacha = spinData;
				GachaPurchaseInfo purchaseInfo = new GachaPurchaseInfo();
				purchaseInfo.SetData(spinResult);
				this.detailWindow.UpdateTag();
				GachaDirection.GachaDirection.DispData dispData = default(GachaDirection.GachaDirection.DispData);
				dispData.gemOk = true;
				dispData.ticketOk = false;
				// The movie is skipped when there is at most one prize or no rare prize exists.
				// For example, a gacha_prize_count of 1 skips it even if a rare prize exists.
				dispData.skipMovie = (spinData.info.gacha_prize_count <= 1 || !spinData.info.isRareExist);
				dispData.continueOk = false;
				this.direction.StartDirection(purchaseInfo, dispData);
				// The direction is started but not awaited, so the manager stops being busy while
				// it plays.
				this.isBusy = false;
				yield break;
			}
			string massage = null;
			// When the server reports overflowing items, their names go into the failure message;
			// otherwise a generic failure text is used.
			if (spinResult.overflowItemNoS.Length > 0)
			{
				massage = string.Format(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg17), DataUtil.ItemElementToNameString(spinResult.overflowItemNoS));
			}
			else
			{
				massage = StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg5);
			}
			OkDialog resultdialog = OkDialog.Create(null, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg3), massage, DialogBase.BackgroundType.Black);
			yield return new WaitWhile(() => resultdialog);
			this.isBusy = false;
			yield break;
		}

		public IEnumerator OnResumeGamePiece(ProductData data, int num)
		{
			// The total cost is price times num. For example, a price of 100 and num of 3 need 300
			// gems, so a balance of 250 starts the add-gem prompt and returns without ever setting
			// isBusy.
			if (this.gemData.gem < data.price * num)
			{
				this.StartCoroutine(this.ConfirmAddGemTask());
				yield break;
			}
			this.isBusy = true;
			ItemElement itemElement = Array.Find<ItemElement>(GlobalResources.GLOBAL_RESOURCES.itemData.Elements, (ItemElement itm) => itm.id == data.game_id);
			string name = null;
			// The product's own name is used when no item matches game_id, or when the
			// product_type is "monthly_recurly".
			if (itemElement == null || data.product_type == "monthly_recurly")
			{
				name = data.name;
			}
			else
			{
				name = ((ItemElementBase)itemElement).jpName;
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(name);
			sb.AppendLineFormat(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg1), new object[]
			{
				StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg41),
				data.price * num,
				StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg6),
				num,
				StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg13)
			});
			sb.AppendLine();
			sb.AppendLineFormat(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg12), new object[]
			{
				this.gemData.gem,
				this.gemData.paidGem,
				this.gemData.freeGem
			});
			// Types 1 and unknown values share one notice, while types 2 and 3 each get their own
			// text.
			switch (data.coin_expense_type_id)
			{
			case 1:
				sb.Append(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg15));
				break;
			case 2:
				sb.Append(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg16));
				break;
			case 3:
				sb.Append(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg18));
				break;
			default:
				sb.Append(StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg15));
				break;
			}
			bool result = false;
			YesNoDialog yesNodialog = YesNoDialog.Create(delegate(bool res)
			{
				result = res;
			}, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsgTitle), sb.ToString(), DialogBase.BackgroundType.Black);
			yield return new WaitWhile(() => yesNodialog);
			if (!result)
			{
				this.isBusy = false;
				yield break;
			}
			ProductPurchaseInfo code = null;
			yield return PaidShopUtil.PurchaseExec(delegate(ProductPurchaseInfo res)
			{
				code = res;
			}, data, num, this);
			string massage = string.Empty;
			bool addGemTask = false;
			// Only PurchaseOk shows the item dialog. Every other result fills the message, and
			// PointShortage also queues the add-gem prompt for later.
			ProductPurchaseInfo.PurchaseResult purchaseResult = code.GetPurchaseResult();
			OkDialogWithItem okDialog = null;
			switch (purchaseResult)
			{
			case ProductPurchaseInfo.PurchaseResult.PurchaseOk:
				okDialog = OkDialogWithItem.Create(null, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg2), StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg8), DialogBase.BackgroundType.Black);
				// The icon path stays null when no item matched and the product_type is not the
				// test monthly type.
				string iconPath = null;
				if (data.product_type == "monthly_recurly_test")
				{
					iconPath = Module.gwm<string>(127694885u);
				}
				else if (itemElement != null)
				{
					iconPath = ((ItemElementBase)itemElement).iconPath;
				}
				okDialog.SetItem(iconPath, name, num);
				yield return new WaitWhile(() => okDialog);
				break;
			case ProductPurchaseInfo.PurchaseResult.PointShortage:
				massage = StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg4);
				addGemTask = true;
				break;
			case ProductPurchaseInfo.PurchaseResult.SaleNot:
				massage = StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg10);
				break;
			case ProductPurchaseInfo.PurchaseResult.PurchaseLimitOver:
				massage = StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg7);
				break;
			default:
				massage = StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg11);
				break;
			}
			if (!string.IsNullOrEmpty(massage))
			{
				OkDialog failDialog = OkDialog.Create(null, StringTable.GetStringTable(StringTable.TableData.AvabelGemPurchaseMsg2), massage, DialogBase.BackgroundType.Black);
				yield return new WaitWhile(() => failDialog);
			}
			// Coin info is reloaded after every confirmed purchase attempt, whatever its result.
			bool getCoinOk = false;
			CommonUtilBase.CreateConnectDialog();
			yield return this.UpdateCoinInfo(delegate(int freeCoin, int paidCoin, bool isFail)
			{
				getCoinOk = !isFail;
			});
			CommonUtilBase.DeleteConnectDialog();
			// If the reload fails, the failure-close task takes over and isBusy is left set.
			if (!getCoinOk)
			{
				this.StartCoroutine(this.InitFailCloseTask(PaidShopManager.InitResult.Fail_GetGem));
				yield break;
			}
			this.isBusy = false;
			// The add-gem prompt starts only after isBusy is cleared, as a separate coroutine.
			if (addGemTask)
			{
				this.StartCoroutine(this.ConfirmAddGemTask());
			}
			yield break;
		}
	}
}
