/*
 * Runs the stamina recovery flow for the total point ranking event. Init narrows the player's
 * inventory to the configured recovery item, then checks the use-count limit, full stamina and
 * item possession, in that order, and starts one of four coroutines. Without items it shows a
 * message and may open a shop purchase. With items it builds a charge window whose select, charge
 * and back buttons lead to the handlers below. Item use sends a network request and shows a result
 * dialog, and every finished path reports Charged or Cancel through the callback stored in Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 総合ポイントランキングスタミナ回復の制御用クラス
/// </summary>
public class TotalPointRankingStaminaControl : MonoBehaviour
{
    #region enum

    /// <summary>
    /// 処理結果
    /// </summary>
    public enum ResultType
    {
        /// <summary>
        /// None is never passed by this class; the callback only ever receives Charged or Cancel.
        /// </summary>
        None = 0,
        Charged,
        Cancel,
    }

    #endregion

    #region field

    /// <summary>
    /// Only Create assigns this, so it stays unset on every path except the one where recovery
    /// items are held.
    /// </summary>
    protected virtual DefenseStaminaChargeWindow window { get; set; }

    private Action<ResultType> resultAction { get; set; }
    private bool isExecuting { get; set; }
    private List<InventoryListResponsePacket.Bag> recoverItemList { get; set; }
    private TotalPointRankingEventStatusGetResponse statusPacket { get; set; }

    /// <summary>
    /// Stays null until the select panel returns; OnClickCharge ignores presses while it has no
    /// value.
    /// </summary>
    private InventoryListResponsePacket.Bag? selectedItem { get; set; }

    /// <summary>
    /// Stays 0 when the constant entry is missing, so the filter in Init then keeps only items
    /// whose number is 0.
    /// </summary>
    private int m_recoverItemNo;

    #endregion

    #region method

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="action"></param>
    public void Init(Action<ResultType> action, List<InventoryListResponsePacket.Bag> itemList, TotalPointRankingEventStatusGetResponse status)
    {
        this.resultAction = action;

        {
            // スタミナ回復アイテムのNoを取得
            this.m_recoverItemNo = 0;
            ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TOTAL_POINT_RANKING_EVENT_RECOVER_ITEM_NO);
            if (data != null)
            {
                // Only the first string of the constant's value list is used; int.Parse throws if
                // it is not an integer.
                this.m_recoverItemNo = int.Parse(data.value[0]);
            }
        }

        // 所持しているスタミナアイテムをリストアップ
        this.recoverItemList = itemList.FindAll((item) => {
            ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            // An item is kept only if its master data exists, its sub-kind is 90 and its number
            // equals the configured recovery item number.
            return (itemData != null) && (itemData.itemsubKind == 90) && (this.m_recoverItemNo == itemData.itemNo);
        });

        this.statusPacket = status;
        this.selectedItem = null;

        // A max of 0 turns the use-count limit off. The limit is checked before stamina, so with
        // item_use_count 3 and max 3 the limit message appears even when stamina is low.
        if (status.item_use_count_max > 0 && status.item_use_count >= status.item_use_count_max)
        {
            // 回復回数MAX
            StartCoroutine(this.ReachRecoverMaxCountTask());
        }
        else if (status.stamina >= status.stamina_max)
        {
            // スタミナが満タン
            StartCoroutine(this.AlreadyStaminaMaxTask());
        }
        else if (recoverItemList.Count > 0)
        {
            // 回復が可能
            StartCoroutine(this.HasItemRecoverTask());
        }
        else
        {
            // 回復アイテムを持っていない
            StartCoroutine(this.NotHaveItemRecoverTask());
        }
    }

    /// <summary>
    /// ウィンドウを作成
    /// </summary>
    protected virtual void Create()
    {
        // ウィンドウ生成
        var windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "DefenseStaminaChargePanel", true);
        // Listeners are added right after creation and removed again in DestroyWindow before the
        // object is destroyed.
        window = windowObject.GetComponent<DefenseStaminaChargeWindow>();

        // ウィンドウ操作設定
        window.onClickSelect.AddListener(OnClickBar);
        window.onClickCharge.AddListener(OnClickCharge);
        window.onClickBack.AddListener(OnClickBack);
    }

    /// <summary>
    /// ウィンドウを削除
    /// </summary>
    protected virtual void DestroyWindow()
    {
        // Unity's overloaded bool test is false for an unset or destroyed window, so a second call
        // skips the cleanup.
        if( window )
        {
            // ウィンドウ操作解除
            window.onClickSelect.RemoveListener(OnClickBar);
            window.onClickCharge.RemoveListener(OnClickCharge);
            window.onClickBack.RemoveListener(OnClickBack);
            Destroy( window.gameObject );
        }
    }

    /// <summary>
    /// 回復回数MAX
    /// </summary>
    /// <returns></returns>
    IEnumerator ReachRecoverMaxCountTask()
    {
        OkWindowExec okDialog = OkWindowExec.Create(null,
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed),
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaReachRecoverMaxCount));

        // WaitWhile polls Unity's null check on the dialog object, so it waits until the dialog is
        // destroyed, which here means closed.
        yield return new WaitWhile(() => okDialog);

        resultAction.Invoke(ResultType.Cancel);
    }

    /// <summary>
    /// スタミナ満タン
    /// </summary>
    /// <returns></returns>
    IEnumerator AlreadyStaminaMaxTask()
    {
        OkWindowExec okDialog = OkWindowExec.Create(null,
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed),
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaAlradyCharged));

        yield return new WaitWhile(() => okDialog);

        resultAction.Invoke(ResultType.Cancel);
    }

    /// <summary>
    /// 回復アイテム未所持
    /// </summary>
    /// <returns></returns>
    IEnumerator NotHaveItemRecoverTask()
    {
        OkWindowExec okDialog = OkWindowExec.Create(_ => { },
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaTitle_2),
            StringTable.GetStringTable(StringTable.TableData.DefenseStaminaCanNotRecover));

        yield return new WaitWhile(() => okDialog);

        // The shop is offered only when the platform setting exists and neither the platform flag
        // nor the shop manager flag ignores the shop; otherwise the flow ends with Cancel.
        AvabelSetting.Data _ac = AvabelSetting.Instance.GetDataOnPlatform();
        if (_ac != null &&
            _ac.IgnoreACShop == false &&
            AcShopManager.ignore_ac_shop == false)
        {
            // 購入画面
            bool buyResult = false;
            // This placeholder bag is replaced by the one the buy menu returns, and ItemUseTask
            // sends that bag's itemUniqueNo.
            InventoryListResponsePacket.Bag buyItem = new InventoryListResponsePacket.Bag();
            AcShopItemBuyMenu buyMenu = AcShopItemBuyMenu.Create((res, bag) => { buyResult = res; buyItem = bag; },
                                                                 this.m_recoverItemNo,
                                                                 IndividualWebItemBuyDialog.ProductSituationCodeType.dp_repair,
                                                                 StringTable.GetStringTable(StringTable.TableData.DefenseStaminaTitle_2));

            // The buy menu's callback sets buyResult before the menu object goes away, so it has
            // been read by the time this wait ends.
            yield return new WaitWhile(() => buyMenu);

            if (buyResult)
            {
                // 復旧依頼
                yield return ItemUseTask(buyItem);
            }
            else
            {
                // キャンセル時はウィンドウを閉じる
                resultAction.Invoke(ResultType.Cancel);
            }
        }
        else
        {
            resultAction.Invoke(ResultType.Cancel);
        }
    }

    /// <summary>
    /// 回復アイテムを所持
    /// </summary>
    /// <returns></returns>
    IEnumerator HasItemRecoverTask()
    {
        // Yields nothing, so no result is reported yet; the flow continues only when OnClickCharge
        // or OnClickBack runs.
        Create();
        window.SetItem(null);
        window.SetStatus(statusPacket.stamina);
        window.SetTitleLabel(StringTable.GetStringTable(StringTable.TableData.DefenseStaminaTitle_2));
        yield break;
    }

    /// <summary>
    /// アイテム選択のボタンを押した時の処理
    /// </summary>
    private void OnClickBar()
    {
        // A new coroutine starts on every press; SelectItemTask's isExecuting flag makes the extra
        // ones exit at once.
        StartCoroutine(SelectItemTask());
    }

    /// <summary>
    /// リカバーボタン
    /// </summary>
    private void OnClickCharge()
    {
        if( selectedItem.HasValue )
        {
            // The window is destroyed before the use request starts, so the charge button cannot
            // fire a second request.
            DestroyWindow();
            StartCoroutine( ItemUseTask( selectedItem.Value ) );
        }
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    private void OnClickBack()
    {
        DestroyWindow();
        // Back reports Cancel without any network call.
        resultAction.Invoke(ResultType.Cancel);
    }

    /// <summary>
    /// アイテム選択処理
    /// </summary>
    /// <returns></returns>
    IEnumerator SelectItemTask()
    {
        if (isExecuting)
        {
            yield break;
        }

        isExecuting = true;
        // The charge window is hidden while the selection panel is open and shown again when it
        // closes.
        window.gameObject.SetActive(false);

        bool isSelect = false;
        InventoryListResponsePacket.Bag? selectItem = null;
        GameObject subWindow = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, "ITEM_SELECT_PANEL_NAME", true);
        DefenseStaminaItemSelectWindow selectWindow = subWindow.GetComponent<DefenseStaminaItemSelectWindow>();

        selectWindow.Init((result, item) =>
        {
            isSelect = result;
            selectItem = item;
        }, 
        this.recoverItemList);

        // This waits until the selection panel is destroyed; its callback must have run by then,
        // or both locals keep their initial false and null.
        yield return new WaitWhile(() => selectWindow);

        // The choice is stored even when isSelect is false, but the window only shows an item when
        // both the flag and a value are present.
        selectedItem = selectItem;
        if (isSelect && selectItem.HasValue)
        {
            window.SetItem(selectItem);
        }
        else
        {
            window.SetItem(null);
        }

        window.gameObject.SetActive(true);
        // The flag is cleared only here, at the end of the coroutine, so every later press of the
        // select button is ignored until the panel has closed.
        isExecuting = false;
    }

    /// <summary>
    /// 回復アイテムを使用
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    IEnumerator ItemUseTask(InventoryListResponsePacket.Bag item)
    {
        CommonUtilBase.CreateConnectDialog(); //通信アニメーション

        // result keeps this default unless the response callback runs and copies dst.inResult into
        // it.
        InventoryUseResponsePacket.Result result = default(InventoryUseResponsePacket.Result);
        yield return NetManager.inst.ExchangePacket<InventoryUseResponsePacket>(dst => result = dst.inResult, 
            new InventoryUseRequestPacket(item.itemUniqueNo));

        // The connect dialog is removed before the result dialog is created, so the two never
        // overlap.
        CommonUtilBase.DeleteConnectDialog();

        OkWindowExec okDialog = CreateDialogFromResult(result);
        yield return new WaitWhile(() => okDialog);

        // Only OK reports Charged. Every other code reports Cancel, and always after the player
        // has closed the result dialog.
        if (result == InventoryUseResponsePacket.Result.OK)
        {
            resultAction.Invoke(ResultType.Charged);
        }
        else
        {
            resultAction.Invoke(ResultType.Cancel);
        }
    }

    /// <summary>
    /// 回復結果からダイアログを作成
    /// </summary>
    /// <param name="itemUseResult"></param>
    /// <returns></returns>
    OkWindowExec CreateDialogFromResult(InventoryUseResponsePacket.Result itemUseResult)
    {
        string title = null;
        string message = null;

        // LIMIT_OVER reuses the same message as the max-count check in Init; any code without its
        // own case gets the generic failure message.
        switch (itemUseResult)
        {
            case InventoryUseResponsePacket.Result.OK:
                // 回復成功
                title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaTitle_2);
                message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseSuccess);
                break;

            case InventoryUseResponsePacket.Result.LIMIT_OVER:
                // 使用回数超過
                title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed);
                message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaReachRecoverMaxCount);
                break;

            case InventoryUseResponsePacket.Result.ITEM_KIND_INVALID:
                // 無効なアイテム種別
                title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed);
                message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemIdMissMatch);
                break;

            default:
                // その他はアイテム使用失敗扱い
                title = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed);
                message = StringTable.GetStringTable(StringTable.TableData.DefenseStaminaItemUseFailed_2);
                break;
        }

        // No callback is passed; callers wait on the returned object instead.
        return OkWindowExec.Create(null, title, message);
    }

    #endregion
}
