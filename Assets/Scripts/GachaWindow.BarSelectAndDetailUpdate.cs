/*
 * Handles a click on a gacha bar and refreshes the detail pane to match. ExecInAnime is the entry
 * coroutine. In the lineup view it only swaps the highlighted element and calls
 * LineUpDetailUpdate. Otherwise it picks a window mode from the bar's category, waits for
 * WindowModeChange, records the bar and gacha as selected, and then yields to DetailUpdate.
 * DetailUpdate looks up the detail record by gacha id and fills the name, text, icon and draw
 * buttons, waiting on extra loading in some modes. Both methods share the m_Select* fields as the
 * record of the current selection.
 */
#pragma warning disable 0414    //アクセスされないメンバーへの警告

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GachaWindow : UiPanelControl
{   
    /// <summary>
    /// ガチャバー選択
    /// </summary>
    private IEnumerator ExecInAnime(GachaItemBar bar, bool isSetScroll)
    {
        // ラインナップ表示中は選択中の要素のみ更新
        if (m_NowWindowMode == WindowMode.LineUp)
        {
            ItemElement element = bar.Element;
            // Refresh when nothing is selected yet, when the item number differs, or when the same
            // item is clicked on a bar with a different product, so re-clicking the current entry
            // does nothing.
            if (m_SelectElement == null
                || ((ItemElementBase)m_SelectElement).itemNo != ((ItemElementBase)element).itemNo
                || (m_SelectGachaBar != null && bar.ProductID != m_SelectGachaBar.ProductID))
            {
                m_SelectElement = element;
                // The element is stored before LineUpDetailUpdate runs, so the detail update sees
                // the new selection.
                LineUpDetailUpdate(m_SelectElement, bar.PrizeData);

                // 選択中のガチャバーを切り替える
                if (this.m_SelectGachaBar != null) this.m_SelectGachaBar.ChangeColor(false);
                m_SelectGachaBar = bar;
                bar.ChangeColor(true);
            }
            // The lineup view never changes window mode or reloads gacha details; it ends here.
            yield break;
        }

        GachaInfo info = bar._GachaInfo;
        m_SelectGachaCategory = (GachaWindowManager.GachaCategory)info.category_no;

        // 表示モード決定
        WindowMode mode;
        // Non-avatar categories always go to GachaTop, even from Preview; only avatar gachas keep
        // Preview or fall back to AvatarTop.
        if (m_SelectGachaCategory != GachaWindowManager.GachaCategory.Avatar)
        {
            mode = WindowMode.GachaTop;
        }
        else if (m_NowWindowMode == WindowMode.Preview)
        {
            mode = WindowMode.Preview;
        }
        else
        {
            mode = WindowMode.AvatarTop;
        }

        // The mode change is awaited before the same-gacha check, so clicking the already selected
        // gacha can still switch the window mode.
        yield return WindowModeChange(mode);

        // 同じガチャが選択された時はそのまま
        if (m_SelectGachaInfo != null && info.gacha_id == m_SelectGachaInfo.gacha_id)
        {
            // Skips the highlight swap and DetailUpdate, so a repeated click costs no reload.
            yield break;
        }

        // 選択中のガチャバーを切り替える
        if (this.m_SelectGachaBar != null) this.m_SelectGachaBar.ChangeColor(false);
        // Clearing the element makes the next lineup click count as a new selection in the check
        // above.
        m_SelectElement = null;
        m_SelectGachaInfo = info;
        m_SelectGachaBar = bar;
        bar.ChangeColor(true);

        // Scrolling to the initial gacha happens once: the id is cleared after use, so later
        // selections keep the user's scroll position.
        if (isSetScroll && m_InitSelectGachaID.HasValue)
        {
            SetScrollPosition();
            m_InitSelectGachaID = null;
        }

        yield return DetailUpdate(m_SelectGachaInfo);
    }

    /// <summary>
    /// ガチャの詳細欄更新
    /// </summary>
    private IEnumerator DetailUpdate(GachaInfo info)
    {
        CommonUtilBase.CreateConnectDialog();

        DescPanelInit();

        // The detail record is kept in a field because the draw buttons and other parts of the
        // window read it after this method ends.
        this.m_GachaDetailInfo = GachaWindowManager.inst._GachaDatas.GetGachaDetailInfo(info.gacha_id);
        if (this.m_GachaDetailInfo == null)
        {
            // ガチャ詳細が存在しない場合
            OkWindowExec.Create((bool res) =>
            {
                // With no detail record the window cannot show anything, so after the OK dialog it
                // reports OK to its caller and destroys itself.
                m_Result(GameConstants.WindowResult.OK);
                UnityEngine.Object.Destroy(gameObject);
            }, StringTable.SystemUI38, StringTable.SystemUI1, true, false);
            yield break;
        }

        // 名前
        this.m_LineUpItemNameLabel.text = this.m_GachaDetailInfo.name;

        // 詳細
        this.m_LineUpItemDetailLabel.text = this.m_GachaDetailInfo.explain1;

        //ガチャアイコン画像変更
        string gachaSpriteName = string.Empty;
        // Categories 2 and 7 use a different icon sprite from all other categories.
        if (this.m_GachaDetailInfo.category_no == 2 || this.m_GachaDetailInfo.category_no == 7)
        {
            gachaSpriteName = Module.gwp<string>(3446453170u);
        }
        else
        {
            gachaSpriteName = Module.gwl<string>(785679344u);
        }
        AtlasResources.inst.SetItemSpriteAtlas(m_LineUpItemIconTexture, gachaSpriteName);
        // The frame shares the icon's atlas so its sprite name resolves in the same atlas.
        m_LineUpItemFrameTexture.atlas = m_LineUpItemIconTexture.atlas;
        m_LineUpItemFrameTexture.spriteName = Module.gwp<string>(700324416u);

        // 詳細欄のスクロール設定
        if (this.m_NowWindowMode == WindowMode.GachaTop)
        {
            Vector2 panelRange = this.m_LineUpItemDetailLabel.relativeSize;
            float lineTotalY = panelRange.y * this.m_LineUpItemDetailLabel.transform.localScale.y;
            // Text taller than the clip height minus a 10-unit margin needs scrolling; for
            // example, a scaled height of 195 against a clip height of 200 exceeds 190 and turns
            // the scroll bar on.
            if (lineTotalY > DEFAULT_DETAIL_PANEL_CLIPRANGE.w - 10)
            {
                m_LineUpDetailFrameSprite.GetComponent<Collider>().enabled = true;
                this.m_LineUpItemDetailScrollBarObj.SetActive(true);
                this.m_LineUpItemDetailLabel.lineWidth = DETAIL_LINE_WIDTH;
            }
            else
            {
                m_LineUpDetailFrameSprite.GetComponent<Collider>().enabled = false;
                this.m_LineUpItemDetailScrollBarObj.SetActive(false);
                // Without a scroll bar the label reclaims the bar's width.
                this.m_LineUpItemDetailLabel.lineWidth = DETAIL_LINE_WIDTH + SCROLL_BAR_SIZE;
            }
        }

        // ガチャボタン文言更新
        for (int i = 0; i < this.m_GachaTarnButtonLabels.Length; i++)
        {
            // Buttons beyond the number of draw sets are hidden; this also hides the ticket button
            // on every such index.
            if (this.m_GachaDetailInfo.gacha_set.Length <= i)
            {
                this.m_GachaTarnButtonObjs[i].SetActive(false);
                this.m_UseTicketButtonObj.SetActive(false);
                continue;
            }

            if (!this.m_GachaTarnButtonObjs[i].activeInHierarchy)
            {
                this.m_GachaTarnButtonObjs[i].SetActive(true);
            }

            this.m_GachaTarnButtonLabels[i].text = string.Format(
                StringTable.GetStringTable(StringTable.TableData.NUMBER_DRAW),
                this.m_GachaDetailInfo.gacha_set[i].stack, this.m_GachaDetailInfo.gacha_set[i].price);

            // 自由にガチャを引けるかどうか
            if (this.m_GachaDetailInfo.gacha_set[i].is_purchase_available)
            {
                this.m_GachaTarnButtonObjs[i].GetComponent<Collider>().enabled = true;
                this.m_GachaTarnButtonBacks[i].color = Color.white;
                // Only the first button's label gets the gradation color when it is purchasable.
                if (i == 0)
                {
                    this.m_GachaTarnButtonLabels[i].color = GRADATION_COLOR;
                }
                else
                {
                    this.m_GachaTarnButtonLabels[i].color = Color.white;
                }
            }
            else
            {
                this.m_GachaTarnButtonObjs[i].GetComponent<Collider>().enabled = false;
                this.m_GachaTarnButtonBacks[i].color = OFF_BUTTON_COLOR;
                this.m_GachaTarnButtonLabels[i].color = OFF_BUTTON_COLOR;
            }

            // The second set also drives the ticket button, which copies that button's collider
            // state and colors so the two always look and act alike.
            if (i == 1)
            {
                // チケットで引くボタン
                this.m_UseTicketButtonObj.SetActive(true);

                this.m_GachaTarnButtonLabels[i].text = string.Format(
                    StringTable.GetStringTable(StringTable.TableData.SET_DRAW),
                    this.m_GachaDetailInfo.gacha_set[i].stack, this.m_GachaDetailInfo.gacha_set[i].price);

                this.m_UseTicketButtonLabel.text = string.Format(
                    StringTable.GetStringTable(StringTable.TableData.TICKET_DRAW),
                    this.m_GachaDetailInfo.gacha_set[i].stack, this.m_GachaDetailInfo.gacha_set[i].price);

                this.m_UseTicketButtonObj.GetComponent<Collider>().enabled = this.m_GachaTarnButtonObjs[i].GetComponent<Collider>().enabled;

                this.m_UseTicketButtonBack.color = m_GachaTarnButtonBacks[i].color;
                this.m_UseTicketButtonLabel.color = m_GachaTarnButtonLabels[i].color;
            }
        }

        // This compares against the enum's zero value.
        if (this.m_NowWindowMode == default(WindowMode))
        {
            yield return CreateGachaImageCmp(this.m_GachaDetailInfo.gacha_icon_id2);
        }
        else if (this.m_NowWindowMode == WindowMode.Preview)
        {
            // ガチャプレビューの情報更新
            yield return FirstGetProcess();
        }

        // The dialog opened at the start is removed only after any awaited loading finishes.
        CommonUtilBase.DeleteConnectDialog();
    }
}
