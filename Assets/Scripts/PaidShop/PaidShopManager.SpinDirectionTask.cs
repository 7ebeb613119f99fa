/*
 * Runs one gacha spin as a coroutine. It makes sure the prize list is loaded, checks the balance
 * for the spin type and asks paid spins for confirmation. It then runs the purchase behind the
 * connect dialog, refreshes coin, box and free-spin state, and starts the direction or shows a
 * result message. isBusy is raised on entry and lowered on the cancel, shortage and finished
 * paths, but not when a failed coin refresh hands off to InitFailCloseTask.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

namespace PaidShop
{
    public partial class PaidShopManager : MonoBehaviour
    {
        IEnumerator SpinDirectionTask( GachaSpinData spinData, bool isContinue )
        {
            // Raised before the first yield, so the flag is already set while the prize list is
            // being fetched.
            isBusy = true;

            // The prize list is refetched when it is missing or shorter than gacha_prize_count,
            // e.g. 8 loaded entries with a count of 10; the callback replaces the whole array and
            // ignores the bool result.
            if ( spinData.info.gacha_prize == null || spinData.info.gacha_prize.Length < spinData.info.gacha_prize_count )
            {
                CommonUtilBase.CreateConnectDialog();
                yield return PaidShopUtil.GetGachaPrizeList( ( GachaPrize[] list, bool res ) => { spinData.info.gacha_prize = list; }, spinData.info.gacha_id, 0, true, this );
                CommonUtilBase.DeleteConnectDialog();
            }

            string payment = "";
            string unitString = "";

            // Free spins skip both the balance check and the confirmation dialog.
            if ( spinData.type == SpinType.Free )
            {
                payment = "";
            }
            else if ( spinData.type == SpinType.Ticket )
            {
                // With 2 tickets against a price of 5, the shortage dialog is shown and the spin
                // ends without any purchase.
                if ( gemData.ticket < spinData.@set.price )
                {
                    UGUI.OkDialog shortageDialog = UGUI.OkDialog.Create
                    (
                        null,
                        StringTable.GetStringTable( StringTable.TableData.S2587 ),
                        StringTable.GetStringTable( StringTable.TableData.S2603 ),
                        UGUI.DialogBase.BackgroundType.black
                    );

                    // WaitWhile tests the dialog through Unity's object bool conversion, which
                    // turns false once the dialog is destroyed.
                    yield return new WaitWhile( () => shortageDialog );

                    isBusy = false;
                    yield break;
                }

                payment = "";
                unitString = StringTable.GetStringTable( StringTable.TableData.S2612 );
            }
            else
            {
                if ( gemData.gem < spinData.@set.price )
                {
                    // The flag is lowered before ConfirmAddGemTask starts, so that task begins
                    // with the shop not busy.
                    isBusy = false;
                    StartCoroutine( ConfirmAddGemTask() );
                    yield break;
                }

                payment = "";
                unitString = StringTable.GetStringTable( StringTable.TableData.S2623 );
            }

            if ( spinData.type != SpinType.Free )
            {
                // The confirmation text lists the gacha name, the formatted price line, a blank
                // line and the gem balances (total, paid, free).
                StringBuilder sb = new StringBuilder();
                sb.AppendLine( spinData.info.name );
                sb.AppendLineFormat( StringTable.GetStringTable( StringTable.TableData.S2611 ), StringTable.GetStringTable( StringTable.TableData.S2576 ), spinData.@set.price, unitString, spinData.@set.stack, StringTable.GetStringTable( StringTable.TableData.S4876 ) );
                sb.AppendLine();
                sb.AppendLineFormat( StringTable.GetStringTable( StringTable.TableData.S2615 ), gemData.gem, gemData.paidGem, gemData.freeGem );

                // The highest coin_expense_type_id across every set of the gacha is used, not just
                // the chosen set; sets with 1 and 3 give case 3, and 0 or any other value adds no
                // line.
                int coinExpenseType = 0;
                foreach ( GachaSet gachaSet in spinData.info.gacha_set )
                {
                    coinExpenseType = Math.Max( coinExpenseType, gachaSet.coin_expense_type_id );
                }

                switch ( coinExpenseType )
                {
                    case 1:
                    sb.AppendLine( StringTable.GetStringTable( StringTable.TableData.S2616 ) );
                    break;
                    case 2:
                    sb.AppendLine( StringTable.GetStringTable( StringTable.TableData.S2618 ) );
                    break;
                    case 3:
                    sb.AppendLine( StringTable.GetStringTable( StringTable.TableData.S2617 ) );
                    break;
                }

                // Stays false unless the callback reports yes, so a dialog closed without a
                // callback counts as a cancel.
                bool result = false;

                UGUI.YesNoDialog yesNoDialog = UGUI.YesNoDialog.Create
                (
                    ( bool res ) =>
                    {
                        result = res;
                    },
                    StringTable.GetStringTable( StringTable.TableData.S2581 ),
                    sb.ToString(),
                    UGUI.DialogBase.BackgroundType.black
                );

                yield return new WaitWhile( () => yesNoDialog );

                if ( result == false )
                {
                    isBusy = false;
                    yield break;
                }
            }

            // The connect dialog stays up through the purchase and all post-processing. It is
            // removed after the result switch, or just before the coin-refresh failure hand-off.
            CommonUtilBase.CreateConnectDialog();

            GachaPurchaseInfo resultInfo = null;

            // PurchaseExec hands back its result only through the callback, which fills resultInfo
            // before GetPurchaseResult is read.
            yield return PaidShopUtil.PurchaseExec
            (
                ( GachaPurchaseInfo res ) =>
                {
                    resultInfo = res;
                }
                , spinData.info.gacha_id
                , spinData.@set
                , payment
                , this
            );

            // Price-switching gachas refresh their sets and both windows' prices whatever the
            // purchase result was.
            if ( spinData.info.switch_prices )
            {
                yield return GachaSetUpdate( null, spinData.info );
                window.UpdatePrice();
                detailWindow.UpdatePrice();
            }

            string okString = "";

            GachaPurchaseInfo.PurchaseResult purchaseResult = resultInfo.GetPurchaseResult();

            // Starting ConfirmAddGemTask is put off until the message is closed and isBusy is
            // lowered.
            bool isPointShortage = false;

            switch ( purchaseResult )
            {
                case GachaPurchaseInfo.PurchaseResult.PurchaseOk:
                bool getCoinOk = false;

                // Only the okay flag of the coin refresh is used here; the gem and ticket values
                // are dropped.
                yield return UpdateCoinInfo
                        (
                            ( ( int gem, int ticket, bool okay ) =>
                            {
                                getCoinOk = okay;
                            } )
                        );

                if ( getCoinOk == false )
                {
                    CommonUtilBase.DeleteConnectDialog();
                    StartCoroutine( InitFailCloseTask( InitResult.Fail_GetGem ) );
                    yield break;
                }

                bool continueOk = true;

                if ( spinData.info.box_flg )
                {
                    // For box gachas, continuing needs enough unclosed prizes for another stack:
                    // 100 prizes with 95 closed leaves 5, which is below a stack of 10, so
                    // continueOk is false.
                    int closeCount = 0;
                    yield return BoxGachaInfoUpdate( ( int count ) => { closeCount = count; }, spinData.info );
                    continueOk = spinData.info.gacha_prize_count - closeCount >= spinData.@set.stack;
                }

                if ( spinData.type == SpinType.Free )
                {
                    // Free spins reload the sets to pick up free_remaining and never offer a
                    // continue; price-switching gachas also turn continue off.
                    yield return GachaSetUpdate( null, spinData.info );
                    freeGachaRemainData.remainCount = spinData.info.free_remaining;
                    continueOk = false;
                }
                else if ( spinData.info.switch_prices )
                {
                    continueOk = false;
                }

                // Kept as the last spin, together with the DispData built below for the direction.
                this.lastSpinGacha = spinData;

                detailWindow.UpdateTag();

                GachaDirection.GachaDirection.DispData dispData = new GachaDirection.GachaDirection.DispData();
                dispData.continueOk = continueOk;
                dispData.gemOk = true;
                // Tickets are offered only if the platform enables them and at least one set of
                // this gacha accepts tickets.
                dispData.ticketOk = AvabelSetting.Instance.GetDataOnPlatform().EnableGachaTicket && Array.Find( spinData.info.gacha_set, ( GachaSet set ) => set.is_ticket_available ) != null;
                // The movie is skipped for gachas with at most one prize or with no rare prize.
                dispData.skipMovie = spinData.info.gacha_prize_count <= 1 || spinData.info.isRareExist == false;

                if ( isContinue == false )
                {
                    // A first spin starts the direction directly; a continued spin first waits for
                    // SleepDirectionTask before the continue direction.
                    direction.StartDirection( resultInfo, dispData );
                }
                else
                {
                    // 続けてガチャ
                    yield return direction.SleepDirectionTask();
                    direction.StartContinueDirection( resultInfo, dispData );
                }
                break;
                // The other results only choose a message string; PointShortage sets the flag
                // instead and shows no message.
                case GachaPurchaseInfo.PurchaseResult.SaleNot:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
                case GachaPurchaseInfo.PurchaseResult.PointShortage:
                isPointShortage = true;
                break;
                case GachaPurchaseInfo.PurchaseResult.GachaTicketNot:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
                case GachaPurchaseInfo.PurchaseResult.GachaTicketShortage:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
                case GachaPurchaseInfo.PurchaseResult.FreeGachaNonExecutable:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
                case GachaPurchaseInfo.PurchaseResult.FreeGachaNot:
                // A free spin refused as unavailable still reloads the sets so the shown remaining
                // count matches the server.
                if ( spinData.type == SpinType.Free )
                {
                    yield return GachaSetUpdate( null, spinData.info );
                    freeGachaRemainData.remainCount = spinData.info.free_remaining;
                }
                okString = StringTable.GetStringTable( StringTable.TableData.S2590 );
                break;
                case GachaPurchaseInfo.PurchaseResult.GetProductImpossible:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
                case GachaPurchaseInfo.PurchaseResult.PurchaseLimitOver:
                okString = StringTable.GetStringTable( StringTable.TableData.S2669 );
                break;
                case GachaPurchaseInfo.PurchaseResult.IpAddressBlocked:
                okString = StringTable.GetStringTable( StringTable.TableData.S2614 );
                break;
                default:
                okString = StringTable.GetStringTable( StringTable.TableData.S2588 );
                break;
            }

            CommonUtilBase.DeleteConnectDialog();

            // An empty okString means success or point shortage, so no message dialog appears.
            if ( okString != "" )
            {
                UGUI.OkDialog dialog = UGUI.OkDialog.Create
                (
                    null,
                    StringTable.GetStringTable( StringTable.TableData.S2587 ),
                    okString,
                    UGUI.DialogBase.BackgroundType.black
                );

                yield return new WaitWhile( () => dialog );
            }

            isBusy = false;

            if ( isPointShortage )
            {
                // Started after isBusy is lowered, as on the gem shortage path above.
                StartCoroutine( ConfirmAddGemTask() );
            }
        }
    }
}
