/*
 * Drives the gacha window's avatar preview and looks up item details for shop products.
 * PreviewStart turns the chosen avatar set into nine slot item numbers and hands them to the
 * preview control. It keeps a connect dialog up and the model hidden until loading ends. Both
 * webGetTask overloads send a GET for one product's detail, parse the JSON into a ShopItemDetail
 * and find the matching ItemElement in the global item data. One passes that element to its
 * callback; the other stores it on a bar, may auto-select that bar, then passes the parsed detail
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GachaWindow : UiPanelControl
{
    /// <summary>
    /// A negative selectNo, or one past the end of m_AvatarItemSetList, ends the coroutine at once
    /// without touching the label or the preview.
    /// </summary>
    IEnumerator PreviewStart(int selectNo)
    {
        if (selectNo >= 0)
        {
            if (m_AvatarItemSetList.Count > selectNo)
            {
                AvatarItemSet at = m_AvatarItemSetList[selectNo];
                // Zero marks an empty slot, and any slot not filled below is passed to
                // PreviewStart as 0.
                int hr = 0;
                int hl = 0;
                int head = 0;
                int tops = 0;
                int bottoms = 0;
                int acce1 = 0;
                int acce2 = 0;
                int acce3 = 0;
                int acce4 = 0;
                if (at.setData != null)
                {
                    // The first matching branch wins, so order matters. With three kind-2 items A,
                    // B, C, hr becomes A and hl becomes C. Later sub-kind 1–3 items overwrite
                    // earlier ones. acce3 and acce4 stay 0 on this path.
                    for (int i = 0; i < at.setData.itemNo.Length; i++)
                    {
                        int itemNo = at.setData.itemNo[i];
                        // Item number 0 and numbers not found in the item data are both skipped.
                        if (itemNo == 0) continue;
                        ItemElement element = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
                        if (element == null) continue;
                        if (element.itemKind == 2 || element.itemKind == 6)
                        {
                            if (hr == 0)
                            {
                                hr = itemNo;
                            }
                            else
                            {
                                hl = itemNo;
                            }
                        }
                        else if (element.itemsubKind == 1)
                        {
                            head = itemNo;
                        }
                        else if (element.itemsubKind == 2)
                        {
                            tops = itemNo;
                        }
                        else if (element.itemsubKind == 3)
                        {
                            bottoms = itemNo;
                        }
                        else if (element.itemKind == 7 && element.itemsubKind == 4)
                        {
                            if (acce1 == 0)
                            {
                                acce1 = itemNo;
                            }
                            else
                            {
                                acce2 = itemNo;
                            }
                        }
                        else if (element.itemsubKind == 52)
                        {
                            // Overwrites any left-hand item set earlier by a kind 2 or 6 item.
                            hl = itemNo;
                        }
                        else if (element.isCompositeArmor)
                        {
                            // Only reached when no branch above matched, so a composite armour
                            // with sub-kind 1–3 lands in that sub-kind's slot instead.
                            tops = itemNo;
                        }
                    }
                }
                else
                {
                    // Without set data, each slot comes from the set's own item references, with a
                    // null reference giving 0.
                    hr = at.handR != null ? at.handR.itemNo : 0;
                    hl = at.handL != null ? at.handL.itemNo : 0;
                    head = at.head != null ? at.head.itemNo : 0;
                    tops = at.tops != null ? at.tops.itemNo : 0;
                    bottoms = at.bottoms != null ? at.bottoms.itemNo : 0;
                    acce1 = at.acce1 != null ? at.acce1.itemNo : 0;
                    acce2 = at.acce2 != null ? at.acce2.itemNo : 0;
                    acce3 = at.acce3 != null ? at.acce3.itemNo : 0;
                    acce4 = at.acce4 != null ? at.acce4.itemNo : 0;
                }
                m_AvatarChangeButtonLabel.text = at.setName;
                // The model is hidden and the dialog shown before loading. Both are undone only
                // once ModelLoadEnd turns true, which is checked once per frame.
                m_PreviewControl.ModelDisp = false;
                CommonUtilBase.CreateConnectDialog();
                m_PreviewControl.PreviewStart(hr, hl, head, tops, bottoms, acce1, acce2, acce3, acce4);
                while (!m_PreviewControl.ModelLoadEnd)
                {
                    yield return null;
                }
                m_PreviewControl.ModelDisp = true;
                CommonUtilBase.DeleteConnectDialog();
            }
        }
    }

    public IEnumerator webGetTask(int product_id, System.Action<ItemElement> obj)
    {
        string _wwwText = null;
        string _wwwError = null;
        string api = WWWUtil.GetWebAPIRequestParamBase() + "item_list_detail.json&product_id=" + product_id;
        ItemElement item = null;
        yield return WWWUtil.WebAPIRequestTask(delegate (string text, string error, string status)
        {
            _wwwText = text;
            _wwwError = error;
        }, GameConstants.WebAPIHttpHost, "GET", api, this);
        // No body or any error counts as failure; item then stays null, and the callback still
        // runs with null.
        bool wait = _wwwText == null || _wwwError != null;
        if (!wait)
        {
            ShopItemDetail dataB = new ShopItemDetail();
            JSONObject data = new JSONObject(_wwwText);
            dataB.SetData(data);
            item = GlobalResources.GLOBAL_RESOURCES.itemData.find(dataB.game_id);
        }
        obj(item);
    }

    public IEnumerator webGetTask(int product_id, GachaItemBar bar, System.Action<ShopItemDetail> obj)
    {
        string api = WWWUtil.GetWebAPIRequestParamBase() + "item_list_detail.json&product_id=" + product_id;
        string _wwwText = null;
        string _wwwError = null;
        ShopItemDetail shopData = new ShopItemDetail();

        yield return WWWUtil.WebAPIRequestTask(delegate (string text, string error, string status)
        {
            _wwwText = text;
            _wwwError = error;
        }, GameConstants.WebAPIHttpHost, "GET", api, this);

        // On failure bar.Element is left as it was, and the callback still receives the empty
        // ShopItemDetail.
        bool wait = _wwwText == null || _wwwError != null;

        if (!wait)
        {
            JSONObject data = new JSONObject(_wwwText);
            shopData.SetData(data);
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(shopData.game_id);
            bar.Element = item;
        }

        // Auto-selects only when nothing is selected yet and this bar is the first entry in
        // m_BarList.
        if (bar.Element != null && m_SelectElement == null && bar == m_BarList[0])
        {
            SelectExec(bar);
        }

        obj(shopData);
    }
}
