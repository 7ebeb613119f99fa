/*
 * Loads the gacha prizes for preview and switches the window between its display modes.
 * FirstGetProcess fetches the prize list from the server only when it is empty. It then turns each
 * prize into an item, either from local item data or through an asynchronous shop-detail callback.
 * It waits until every prize is counted, sorts the avatar sets and starts the preview.
 * WindowModeChange shows or hides the mode objects and saves the scroll state on entering LineUp.
 * It restores that state when AvatarTop or GachaTop is entered from LineUp.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// ガチャ演出ウィンドウ管理
/// </summary>
public partial class GachaWindow : UiPanelControl
{
    /*******************/
    /* 関数定義        */
    /*******************/

    // 初回景品受け取りコルーチン
    System.Collections.IEnumerator FirstGetProcess()
    {
        // The connect dialog stays up through the fetch, item resolution and preview start, and is
        // removed at the end of this coroutine.
        CommonUtilBase.CreateConnectDialog();

        m_PreviewControl.ModelDisp = false;

        AvatarItemList_Clear();
        // ガチャ景品取得
        if (m_GachaDetailInfo.gacha_prize == null || m_GachaDetailInfo.gacha_prize.Count <= 0)
        {
            // Defaults to true; the GetGachaPrize callback overwrites it with the fetch result.
            bool isResult = true;
            yield return GetGachaPrize((res) =>
            {
                isResult = res;
            });

            if (!isResult)
            {
                // On a failed fetch, closing the OK dialog reports Yes to the caller and destroys
                // the window; the yield break below stops before any items are resolved.
                OkWindowExec.Create(
                    (res) =>
                    {
                        m_Result(GameConstants.WindowResult.Yes);
                        Destroy(this.gameObject);
                    },
                    StringTable.SystemUI38, StringTable.SystemUI1);
                yield break;
            }

            // Saved only after a fresh fetch, not when the prize list was already filled.
            GachaWindowManager.inst.SaveGachaData();
        }

        // Counts resolved prizes, both local and asynchronous; the callback increments it even
        // when the lookup returns null. For example, with 3 prizes of which 2 are found locally,
        // it is 2 after the loop, and the wait below runs until the callback makes it 3.
        int end_count = 0;
        foreach (var gacha_prize in m_GachaDetailInfo.gacha_prize)
        {
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(gacha_prize.game_id);
            if (ele != null)
            {
                end_count = end_count + 1;
                AvatarItemList_Add(ele);
            }
            else
            {
                // 商品詳細情報取得
                GetShopItemDetailInfo((res) =>
                {
                    end_count = end_count + 1;
                    if (res != null)
                    {
                        AvatarItemList_Add(res);
                    }
                }, gacha_prize.product_id);
            }
        }

        // 商品詳細情報取得完了までWait
        while (end_count < m_GachaDetailInfo.gacha_prize.Count)
        {
            yield return null;
        }

        // アバターアイテムを取得してアイテム情報を取得する
        if (m_AvatarItemSetList.Count > 0)
        {
            // Ascending by setData.index, with a null setData treated as 0; indexes 5, null, 2
            // sort as null, 2, 5.
            m_AvatarItemSetList.Sort((item1, item2) => (item1.setData == null ? 0 : item1.setData.index) - (item2.setData == null ? 0 : item2.setData.index)); // list sort

            // 現在の画面の一番最初のアバターセットを表示する
            yield return PreviewStart(m_AvatarItemSetSelectNo);
        }

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// ウィンドウモード設定変更
    /// </summary>
    /// <param name="mode">変更するウィンドウモード</param>
    System.Collections.IEnumerator WindowModeChange(WindowMode mode)
    {
        // Re-selecting the current mode does nothing, not even the focus refresh at the end.
        if (m_NowWindowMode == mode)
        {
            yield break;
        }

        // The previous mode decides whether the scroll state saved on entering LineUp is restored.
        WindowMode before_mode = m_NowWindowMode;
        m_NowWindowMode = mode;

        switch (m_NowWindowMode)
        {
            case WindowMode.AvatarTop:
                m_DetailFrameSprite.gameObject.SetActive(true);
                m_DetailModeObj.SetActive(true);
                CommonUtilBase.SetActiveRecursively(m_PreviewModeObj, false);
                m_LineUpModeObj.SetActive(false);
                m_LineUpButtonObj.SetActive(false);

                if (before_mode == WindowMode.LineUp)
                {
                    InfoUpdate();
                    m_ScrollBarPanel.ScrollReset();
                    m_ScrollBarPanel.draggablePanel.transform.localPosition = m_TempScrollPanelPos;
                    m_ScrollBarPanel.draggablePanel.panel.clipRange = m_TempScrollPanelRange;
                }
                break;
            case WindowMode.Preview:
                m_DetailFrameSprite.gameObject.SetActive(true);
                CommonUtilBase.SetActiveRecursively(m_PreviewModeObj, true);
                m_DetailModeObj.SetActive(false);
                m_LineUpModeObj.SetActive(false);
                m_LineUpButtonObj.SetActive(false);
                // Preview runs the prize loading inline, so the focus refresh waits until it
                // finishes.
                yield return FirstGetProcess();
                break;
            case WindowMode.GachaTop:
                m_DetailFrameSprite.gameObject.SetActive(false);
                CommonUtilBase.SetActiveRecursively(m_PreviewModeObj, false);
                m_DetailModeObj.SetActive(false);
                m_LineUpModeObj.SetActive(true);
                m_LineUpButtonObj.SetActive(true);

                if (before_mode == WindowMode.LineUp)
                {
                    InfoUpdate();
                    m_ScrollBarPanel.ScrollReset();
                    m_ScrollBarPanel.draggablePanel.transform.localPosition = m_TempScrollPanelPos;
                    m_ScrollBarPanel.draggablePanel.panel.clipRange = m_TempScrollPanelRange;
                }
                break;
            case WindowMode.LineUp:
            // Any other mode value gets the LineUp layout.
            default:
                m_DetailFrameSprite.gameObject.SetActive(false);
                m_DetailModeObj.SetActive(false);
                CommonUtilBase.SetActiveRecursively(m_PreviewModeObj, false);

                m_LineUpModeObj.SetActive(true);
                m_LineUpButtonObj.SetActive(false);

                // Position and clip range are saved before ScrollReset so that leaving LineUp can
                // put them back.
                m_TempScrollPanelPos = m_ScrollBarPanel.draggablePanel.transform.localPosition;
                m_TempScrollPanelRange = m_ScrollBarPanel.draggablePanel.panel.clipRange;

                m_ScrollBarPanel.ScrollReset();
                yield return SelectGachaCoutine();
                break;
        }

        // AvatarSetの生成があるので更新
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }
}
