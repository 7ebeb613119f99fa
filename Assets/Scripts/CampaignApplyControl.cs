/*
 * Runs a campaign application screen: it fetches the campaign list for the NPC's shop, keeps only
 * campaigns known to the local campaign data, and shows them as bars in a window. Selecting a bar
 * shows its details, and the detail button opens the campaign's url. The apply button runs a
 * confirm, request and result-dialog sequence, then reloads the list. The isExecuting flag is
 * shared by every click handler, so input is ignored while an application or close is in progress.
 * Destroying this object also tears down the window and its listeners through OnDestroy.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CampaignApplyControl : MonoBehaviour
{
    /// <summary>
    /// Pairs a campaign's local data with the server's applied flag for one bar; both values are
    /// fixed once it is constructed.
    /// </summary>
    public class CampaignApplyBarData
    {
        public CampaignApplyBarData(CampaignElement element, bool isApplied)
        {
            this.element = element;
            this.isApplied = isApplied;
        }

        public CampaignElement element { get; private set; }
        public bool isApplied { get; private set; }
    }

    /// <summary>
    /// Virtual together with CreateWindow and DestroyWindow, so a derived class can supply and
    /// dispose of its own window.
    /// </summary>
    protected virtual CampaignApplyWindow window { get; set; }
    /// <summary>
    /// Guard shared by all click handlers and ApplyTask; while true, bar selection, close, apply
    /// and url clicks are ignored.
    /// </summary>
    private bool isExecuting { get; set; }
    private NPCElement npcElement { get; set; }
    /// <summary>
    /// The bar last passed to OnClickBar; it may be null, in which case apply and detail clicks do
    /// nothing.
    /// </summary>
    private CampaignApplyBarData selectedData { get; set; }

    /// <summary>
    /// Must be called before Start runs, otherwise Start substitutes an empty NPCElement.
    /// </summary>
    public void Init(NPCElement npcElement)
    {
        this.npcElement = npcElement;
    }

    /// <summary>
    /// Runs as a coroutine: it waits for the list request, then either builds the window or shows
    /// an error and removes itself.
    /// </summary>
    IEnumerator Start()
    {
        var barData = default(CampaignApplyBarData[]);
        // The HUD's bonus entry (Prefabs/Menu/BonusCanpain) opens this with no NPC: the campaigns of no shop.
        npcElement = npcElement ?? new NPCElement();

        CommonUtilBase.CreateConnectDialog();

        var response = default(GetCampaignListResponsePacket);
        yield return CommonApi.CampaignListGetSrart((res) => { response = res; }, npcElement.shopNo);

        barData = FilterCampaign(response.CampaignInfoList);
        CommonUtilBase.DeleteConnectDialog();

        // For example, if the server lists three campaigns and none are found locally, the
        // filtered array is empty and the error path runs instead of an empty window.
        if (0 < barData.Length)
        {
            CreateWindow();
            SetElements(barData);
        }
        else
        {
            var okWindow = OkWindowExec.Create(null, StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_CONFIRM_1001), StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_ERROR_1002));
            // A destroyed UnityEngine.Object converts to false, so this waits until the dialog has
            // been closed.
            yield return new WaitWhile(() => { return okWindow; });
            GameObject.Destroy(gameObject);
        }
    }

    /// <summary>
    /// Any path that destroys this object, including the close button and the empty-list error,
    /// also removes the window here.
    /// </summary>
    private void OnDestroy()
    {
        DestroyWindow();
    }

    protected virtual void CreateWindow()
    {
        var ui = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, ResourcePathTable.Path_UI_ShopScene_StartDash_CampaignApplyWindow, true);
        window = ui.GetComponent<CampaignApplyWindow>();
        window.onClickBar.AddListener(OnClickBar);
        window.onClickClose.AddListener(OnClickCloseButton);
        window.onClickApply.AddListener(OnClickApplyButton);
        window.onClickUrl.AddListener(OnClickDetailButton);
    }

    public virtual void DestroyWindow()
    {
        // Unity's bool conversion skips teardown when the window was never created or is already
        // destroyed.
        if (window)
        {
            window.onClickBar.RemoveListener(OnClickBar);
            window.onClickClose.RemoveListener(OnClickCloseButton);
            window.onClickApply.RemoveListener(OnClickApplyButton);
            window.onClickUrl.RemoveListener(OnClickDetailButton);

            GameObject.Destroy(window.gameObject);
        }
    }


    private void OnClickBar(CampaignApplyBarData barData)
    {
        if(isExecuting)
        {
            return;
        }

        this.selectedData = barData;
        window.SetDetailElement(barData);
    }

    private void OnClickCloseButton()
    {
        if (isExecuting)
        {
            return;
        }
        else
        {
            // Set before destroying so that further clicks in the same frame are rejected.
            isExecuting = true;
            GameObject.Destroy(gameObject);
        }
    }

    private void OnClickApplyButton()
    {
        if (isExecuting)
        {
            return;
        }
        if (selectedData != null)
        {
            StartCoroutine(ApplyTask(selectedData.element));
        }
    }

    private void OnClickDetailButton()
    {
        if (isExecuting)
        {
            return;
        }
        if (selectedData != null)
        {
            StartCoroutine(OpenUrlTask(selectedData.element));
        }
    }

    private IEnumerator OpenUrlTask(CampaignElement element)
    {
        if(!isExecuting)
        {
            CommonUtilBase.SpawnBrowser(element.url, false);
        }
        yield break;
    }

    private IEnumerator ApplyTask(CampaignElement element)
    {
        if (isExecuting)
        {
            yield break;
        }

        // The flag is raised and the window hidden before the confirm dialog appears, so no bar or
        // button can act during the sequence.
        isExecuting = true;
        window.gameObject.SetActive(false);
        var isOkay = false;

        var okCancel = YesNoExec.Create((res) => { isOkay = res; }
            , StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_CONFIRM_1001)
            , string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_BUTTON_BUTTON_APLLY2), element.name));
        okCancel.SetButtonText(StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_OK), StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_CANCEL));

        yield return new WaitWhile(() => { return okCancel; });
        if (isOkay)
        {
            // Starts as ERROR, so if the callback never assigns a result, the generic failure
            // message is shown.
            var result = ServerApiResult.ERROR;
            var okWindow = default(OkWindowExec);
            var title = StringTable.GetStringTable(StringTable.TableData.ID_GENERAL_CONFIRM_1001);
            var message = default(string);

            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.CampaignApplySrart((res) => { result = res.Result; }, element.id);
            CommonUtilBase.DeleteConnectDialog();

            if (result == ServerApiResult.OK)
            {
                message = string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_APPLY_SUCCESS), element.name);
            }
            else
            {
                // Three server codes get their own message; every other non-OK code falls back to
                // the generic error text, and each message is formatted with the campaign name.
                switch (result)
                {
                    case ServerApiResult.ERR_CAMPAIGN_TERM_OUT:
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_ERROR_ERR6), element.name);
                        break;
                    case ServerApiResult.ERR_CAMPAIGN_TUTORIAL:
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_ERROR_ERR8), element.name);
                        break;
                    case ServerApiResult.ERR_CAMPAIGN_ALREADY_APPLIED:
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_ERROR_ERR12), element.name);
                        break;
                    default:
                        message = string.Format(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_ERROR_ERR2), element.name);
                        break;
                }
            }

            okWindow = OkWindowExec.Create(null, title, message);
            yield return new WaitWhile(() => { return okWindow; });

            // Cleared before the reload, because SetElements calls OnClickBar, which would
            // otherwise ignore the new selection.
            isExecuting = false;
            CommonUtilBase.CreateConnectDialog();
            // The reload resets the selection to the first bar, so a changed applied state shows
            // up in the list.
            yield return UpdateCampaignList();
            CommonUtilBase.DeleteConnectDialog();
            window.gameObject.SetActive(true);
        }
        else
        {
            window.gameObject.SetActive(true);
            isExecuting = false;
        }
    }

    /// <summary>
    /// Keeps the server's order and drops every entry whose CampaignNo has no match in the local
    /// campaign data; a server list of 5 with 2 unknown numbers gives 3 bars.
    /// </summary>
    private CampaignApplyBarData[] FilterCampaign(List<CampaignInfo> campaignInfos)
    {
        var campaignInfo = default(CampaignInfo);
        var campaignElement = default(CampaignElement);
        var barDataList = new List<CampaignApplyBarData>();
        var i = 0;

        while (i < campaignInfos.Count)
        {
            campaignInfo = campaignInfos[i];
            campaignElement = GlobalResources.GLOBAL_RESOURCES.campaignData.Find(campaignInfo.CampaignNo);

            if (campaignElement != null)
            {
                barDataList.Add(new CampaignApplyBarData(campaignElement, campaignInfo.IsApplied));
            }
            i++;
        }

        return barDataList.ToArray();
    }

    private void SetElements(CampaignApplyBarData[] elements)
    {
        window.SetElements(elements);
        // Auto-selects the first bar so the detail pane is filled; with an empty array it passes
        // null, which clears selectedData.
        OnClickBar(elements.Length > 0 ? elements[0] : null);
    }

    private IEnumerator UpdateCampaignList()
    {
        var barData = default(CampaignApplyBarData[]);

        var response = default(GetCampaignListResponsePacket);
        yield return CommonApi.CampaignListGetSrart((res) => { response = res; }, npcElement.shopNo);

        barData = FilterCampaign(response.CampaignInfoList);
        SetElements(barData);
    }

    /// <summary>
    /// Builds the detail text from string-table headers and the campaign's description, apply
    /// period and tutorial-clear period, using separator lines between sections.
    /// </summary>
    public static string CreateDetailText(CampaignElement element)
    {
        var builder = new StringBuilder();

        builder.AppendLine(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_HEADER));
        builder.AppendLine(element.description);
        // The verbatim literal spans a source line break, so it appends a line break that leaves a
        // blank line after the description.
        builder.Append(@"
");
        builder.AppendLine(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_TIMEANDDATETITLE));
        builder.AppendLine("--------------------");
        builder.AppendLine(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_ADDITIONALTIMETITLE));
        builder.Append("");
        builder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_ADDITIONALTIME), element.startDate, element.endDate);
        // Adds a line break plus two more line endings, which end the period line and leave blank
        // lines before the tutorial section.
        builder.AppendLine(@"
").AppendLine();
        builder.AppendLine(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_TUTORIALTIMETITLE));
        builder.Append(@"-------------------");
        // The tutorial period shows both dates only when both are non-empty; if only the end date
        // is set it uses the end-only text, and otherwise the section contains just its title and
        // separators.
        if(element.startTutorialCleardDate != string.Empty && element.endTutorialCleardDate != string.Empty)
        {
            builder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_TUTORIALTIME), element.startTutorialCleardDate, element.endTutorialCleardDate);
        }
        else if(element.endTutorialCleardDate != string.Empty)
        {
            builder.AppendFormat(StringTable.GetStringTable(StringTable.TableData.ID_SHOP_STARTDASHMENU_TEXT_ENDTUTORIALTIME), element.endTutorialCleardDate);
        }
        builder.AppendLine("--------------------");
        return builder.ToString();
    }
}
