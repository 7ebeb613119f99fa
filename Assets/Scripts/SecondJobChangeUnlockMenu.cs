/*
 * A Unity panel that shows the materials needed to unlock a character's second job, how many the
 * player holds, and lets them unlock with those materials (OK button) or with a stone item (item
 * button). Init must run after Awake: it gathers the held stacks of each required material, totals
 * them, and enables the OK button only when every requirement is met. Both unlock paths end in
 * LiberationJob, which calls the server and then shows a success or failure window. On success,
 * UnlockSuccessMessage switches the job, refreshes the manager's data and returns to the main
 * menu. m_isClick limits input to one click per frame, and m_isBackKey blocks the back key while
 * server work or dialogs are running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondJobChangeUnlockMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private UILabel m_Msg2Label;
    [SerializeField]
    private UILabel m_OKButtonLabel;
    [SerializeField]
    private UILabel m_CancelButtonLabel;
    [SerializeField]
    private UILabel m_NeedMatLabel;
    [SerializeField]
    private UILabel m_HaveCntLabel;
    [SerializeField]
    private MatDispPanel m_MatDescPanel;
    [SerializeField]
    private UISprite m_OKButtonSprite;
    [SerializeField]
    private UILabel m_ItemButtonLabel;

    /// <summary>
    /// Set by the first click or back press in a frame and cleared in Update, so only one of them
    /// is handled per frame.
    /// </summary>
    private bool m_isClick;
    /// <summary>
    /// Cleared while a server flow or dialog is running so the back key cannot leave the panel part
    /// way through, then set again when the flow ends.
    /// </summary>
    private bool m_isBackKey;
    /// <summary>
    /// Outer key is a required material's item number; the inner map goes from item unique number
    /// to count for each stack of that item in the manager's ItemList.
    /// </summary>
    private CompactDictionary<int, CompactDictionary<long, int>> m_MatItemDict;
    private JobElement m_JobInfo;
    /// <summary>
    /// Number of entries in the manager's JobStrageList that have second-feature setting data; it
    /// picks which constant value gives the stone item number and is passed to the buy dialog.
    /// </summary>
    private int m_UnlockJobCount;

    protected override void Awake()
    {
        base.Awake();
        // Back key works from the start; it is only turned off once an unlock flow begins.
        m_isBackKey = true;
        m_MatItemDict = new CompactDictionary<int, CompactDictionary<long, int>>();
        SetText();
        SetFocus();
    }

    private void SetText()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_TITLE);
        // Placeholder text; Init overwrites this label with a message that contains the job name.
        m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_TITLE);
        m_Msg2Label.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_MATERIAL_TX);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_OK_BUTTON);
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_COMMON_2);
        m_NeedMatLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_NEED_MATERIAL);
        m_HaveCntLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_NOW_HAVE_COUNT);
        m_ItemButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_ITEM_BUY);
    }

    private void Update()
    {
        m_isClick = false;
    }

    public void Init(JobElement jobInfo)
    {
        // Counted again on every Init, because a successful unlock refreshes JobStrageList through
        // GetJobStrageInfo.
        m_UnlockJobCount = 0;
        foreach (var strage in SecondJobChangeMenuManager.Inst.JobStrageList)
        {
            if (GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(strage.job_no) != null)
            {
                ++m_UnlockJobCount;
            }
        }

        // unlockItemDict of this entry maps each required material item number to the count
        // needed.
        SecondFeatureSettingElement jobData = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(jobInfo.id);

        // Clearing first keeps a repeated Init from adding the same material key twice.
        m_MatItemDict.Clear();
        m_JobInfo = jobInfo;
        var keyList = jobData.unlockItemDict.Keys;
        foreach (var itemNo in keyList)
        {
            m_MatItemDict.Add(itemNo, new CompactDictionary<long, int>());
            foreach (var item in SecondJobChangeMenuManager.Inst.ItemList)
            {
                if (item.itemNo != itemNo)
                {
                    continue;
                }

                m_MatItemDict[itemNo].Add(item.itemUniqueNo, item.itemCount);
            }
        }

        // matText gets one "name * required" line per material, and countStr gets each held total
        // followed by "/". Example: needs {A:3, B:1}, held A stacks 2 and 2, no B, gives "A * 3\nB
        // * 1\n", "4/0/", and isComp false because 0 < 1.
        var matText = string.Empty;
        var countStr = string.Empty;
        var isComp = true;
        var matKeyEnum = jobData.unlockItemDict.Keys;
        foreach (var itemNo in matKeyEnum)
        {
            ItemElement itemParam
                = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
            matText += string.Format("{0} * {1}\n", itemParam.jpName, jobData.unlockItemDict[itemNo]);
            var haveCnt = 0;
            foreach (var stack in m_MatItemDict[itemNo].GetEnumerable())
            {
                haveCnt += stack.Value;
            }

            if (haveCnt < jobData.unlockItemDict[itemNo])
            {
                isComp = false;
            }

            countStr += string.Format("{0}/", haveCnt.ToString());
        }

        // With no required materials isComp stays true and the OK button is enabled.
        if (isComp)
        {
            m_OKButtonSprite.color = Color.white;
            m_OKButtonLabel.color = Color.white;
            m_OKButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
        }
        else
        {
            m_OKButtonSprite.color = Color.gray;
            m_OKButtonLabel.color = Color.gray;
            m_OKButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
        }

        // Besides the return value, IsUnlockItemBuy also sets the item button's label text.
        var isBuy = IsUnlockItemBuy();
        m_ItemButtonLabel.transform.parent.gameObject.SetActive(isBuy);
        m_MatDescPanel.DescText = matText;
        m_MatDescPanel.CountLabel.text = countStr;
        m_MsgLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_OK_TX), jobInfo.name);
    }

    private bool IsUnlockItemBuy()
    {
        // Either shop-ignore flag hides the item button, and its label is then left unchanged.
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop)
        {
            return false;
        }

        if (AcShopManager.ignore_ac_shop)
        {
            return false;
        }

        // Same count as m_UnlockJobCount; if any job in storage already has setting data, the
        // label switches to the ITEM_CANT string, but the button stays visible whenever the job
        // allows stone unlock.
        var strageCnt = 0;
        foreach (var strage in SecondJobChangeMenuManager.Inst.JobStrageList)
        {
            if (GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(strage.job_no) != null)
            {
                ++strageCnt;
            }
        }

        if (strageCnt != 0)
        {
            m_ItemButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_ITEM_CANT);
        }
        else
        {
            m_ItemButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_ITEM_BUY);
        }

        // Visibility comes from the job's IsStoneUnlockOk flag; a job with no setting entry gets
        // no item button.
        SecondFeatureSettingElement jobElement
            = GlobalResources.GLOBAL_RESOURCES.secondFeatureSettingData.find(m_JobInfo.id);
        if (jobElement == null)
        {
            return false;
        }
        return jobElement.IsStoneUnlockOk;
    }

    public override void OnChildClick(GameObject component)
    {
        // A second click in the same frame is dropped; Update clears the flag.
        if (m_isClick)
        {
            return;
        }

        m_isClick = true;
        var componentName = component.name;

        // Buttons are matched by the name of each label's parent object, so those objects need
        // distinct names. A click on any other child still sets m_isClick for the frame.
        if (componentName == m_ItemButtonLabel.transform.parent.gameObject.name)
        {
            ClickUnlockItemButton();
        }
        else if (componentName == m_CancelButtonLabel.transform.parent.gameObject.name)
        {
            SecondJobChangeMenuManager.Inst.ChangeMainMenu();
        }
        else if (componentName == m_OKButtonLabel.transform.parent.gameObject.name)
        {
            StartCoroutine(ClickOKButton());
        }
    }

    public override void OnBackKey()
    {
        // Ignored while an unlock flow is running, and limited by the same one-per-frame guard as
        // clicks.
        if (m_isBackKey)
        {
            if (m_isClick)
            {
                return;
            }

            m_isClick = true;
            SecondJobChangeMenuManager.Inst.ChangeMainMenu();
        }
    }

    private IEnumerator ClickOKButton()
    {
        // Material-based unlock; isStone false selects the material endpoint.
        yield return LiberationJob(false);
    }

    private IEnumerator LiberationJob(bool isStone)
    {
        // The back key is turned on again later by UnlockSuccessMessage or UnlockFailedMessage.
        m_isBackKey = false;
        CommonUtilBase.CreateConnectDialog();
        // The callback writes res; any result other than Success, including one still Pending,
        // leads to the failure window.
        ServerApiResult res = ServerApiResult.Pending;
        if (isStone)
        {
            yield return CommonApi.LiberationJobStoneStart((result) => { res = result; }, m_JobInfo.id);
        }
        else
        {
            yield return CommonApi.LiberationJobStart((result) => { res = result; }, m_JobInfo.id);
        }

        CommonUtilBase.DeleteConnectDialog();
        if (res == ServerApiResult.Success)
        {
            yield return UnlockSuccessMessage();
        }
        else
        {
            yield return UnlockFailedMessage();
        }
    }

    private void ClickUnlockItemButton()
    {
        StartCoroutine(ClickUnlockItemButtonTask());
    }

    private IEnumerator ClickUnlockItemButtonTask()
    {
        m_isBackKey = false;
        bool isHaveStone = false;
        // Constant value index 1 is the stone item when other jobs are already unlocked, index 0
        // otherwise; if the constant is missing, itemNo stays 0.
        ConstElement constElement = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.SECOND_JOBCHANGE_UNLOCK_ITEM_NO);
        int itemNo = 0;
        if (m_UnlockJobCount != 0)
        {
            if (constElement != null)
            {
                itemNo = int.Parse(constElement.value[1]);
            }
        }
        else if (constElement != null)
        {
            itemNo = int.Parse(constElement.value[0]);
        }

        // Looks in job-change mail first and then in the bag; see CheckHaveStoneItem.
        yield return CheckHaveStoneItem((res) => { isHaveStone = res; },  itemNo);
        // The panel is hidden while the dialogs are open, and each dialog's callback shows it
        // again.
        gameObject.SetActive(false);
        if (!isHaveStone)
        {
            // No stone held: the buy dialog runs, and a TYPE1 result starts the stone unlock.
            SecondJobChangeUnlockItemBuyDialog.Create((res) =>
            {
                gameObject.SetActive(true);
                m_isBackKey = true;
                if (res == GameConstants.WindowResult.TYPE1)
                {
                    StartCoroutine(LiberationJob(true));
                }
            }, m_UnlockJobCount);
            yield break;
        }

        ItemElement itemParam
            = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemNo);
        // Stone held: a yes/no confirmation shows the stone's name, and yes starts the stone
        // unlock.
        YesNoExec.Create((res) =>
        {
            gameObject.SetActive(true);
            if (res)
            {
                StartCoroutine(LiberationJob(true));
            }
        },
            StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_ITEM_BUY),
            StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_ITEM_OK1
            ) + "\n" + itemParam.jpName, true);
    }

    private IEnumerator CheckHaveStoneItem(System.Action<bool> result, int itemNo)
    {
        // Of the JOB_CHANGE mails carrying itemNo with a positive count, the last one in the list
        // is kept.
        MailInfo? mailInfo = null;
        bool inBag = false;

        CommonUtilBase.CreateConnectDialog();
        yield return CommonApi.MailLoadListStart((dst) =>
        {
            foreach (var mail in dst)
            {
                if (mail.appended_item_no != itemNo)
                {
                    continue;
                }

                if (mail.appended_item_count <= 0)
                {
                    continue;
                }

                mailInfo = mail;
            }
        }, MailGroup.JOB_CHANGE);

        // A matching mail has one item claimed from it; the claim result is not checked, and true
        // is reported.
        if (mailInfo.HasValue)
        {
            yield return CommonApi.MailGainItemStart((res) =>
            {
            }, MailGroup.JOB_CHANGE, mailInfo.Value.mail_no, 1);
            CommonUtilBase.DeleteConnectDialog();
            result(true);
            yield break;
        }

        inBag = false;
        // Otherwise any bag entry with itemNo counts as holding the stone; its count is not
        // checked.
        yield return CommonApi.GetInventoryItemListStart((dst) =>
        {
            foreach (var bag in dst.inBag)
            {
                if (bag.itemNo != itemNo)
                {
                    continue;
                }

                inBag = true;
            }
        });

        if (inBag)
        {
            CommonUtilBase.DeleteConnectDialog();
            result(true);
            yield break;
        }

        // The connect dialog is removed on every path before the result callback runs.
        CommonUtilBase.DeleteConnectDialog();
        result(false);
    }

    private IEnumerator UnlockSuccessMessage()
    {
        m_isBackKey = false;
        CommonUtilBase.CreateConnectDialog();
        ServerApiResult res = ServerApiResult.Pending;
        int takeOff = 0;
        // After the unlock succeeds, this call switches the character to the job; res picks the
        // window text and whether the data is refreshed.
        yield return CommonApi.JobChangeStart((apiResult, takeOffFlag) =>
        {
            res = apiResult;
            takeOff = takeOffFlag;
        },  m_JobInfo.id);

        CommonUtilBase.DeleteConnectDialog();

        GameObject windowObject = CommonApiBase.CreateUi("OKWindow_1Button", "CommonUi");
        OKWindow window = windowObject.AddComponent<OKWindow>();
        window.SetModal();
        window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.STRING_COMMON_1));
        if (res == ServerApiResult.Success)
        {
            window.SetText(StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_TITLE)
                            , string.Format(StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_MSG2)
                                            , m_JobInfo.name));

            // The job effect only plays when the job change succeeded.
            EffectManager.inst.StartJob2Effect();
        }
        else
        {
            window.SetText(StringTable.GetStringTable(StringTable.TableData.STRING_JOB_CHANGE_ERROR_TITLE)
                            , StringTable.GetStringTable(StringTable.TableData.STRING_JOB_CHANGE_ERROR_MSG));
        }

        // Polls each frame until the window makes itself inactive on close, then destroys it, so
        // the following steps wait for the player.
        while (true)
        {
            if (!windowObject.activeSelf)
            {
                DestroyImmediate(windowObject);
                break;
            }

            yield return null;
        }

        // On success, character stats, job storage, equipment, skills and items are reloaded
        // through the manager behind the connect dialog before going back to the main menu.
        if (res == ServerApiResult.Success)
        {
            CommonUtilBase.CreateConnectDialog();
            yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenuManager.Inst.GetCharStat());
            yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenuManager.Inst.GetJobStrageInfo());
            yield return SecondJobChangeMenuManager.Inst.StartCoroutine(SecondJobChangeMenu.RemoveEquip());
            yield return SecondJobChangeMenu.RemoveSkill();
            yield return SecondJobChangeMenuManager.Inst.GetMyItem();
            yield return SecondJobChangeMenuManager.Inst.GetJobStrageInfo();
            yield return SecondJobChangeMenuManager.Inst.GetCharStat();
        }

        // Both outcomes return to the main menu and turn the back key on again.
        CommonUtilBase.DeleteConnectDialog();
        SecondJobChangeMenuManager.Inst.ChangeMainMenu();
        m_isBackKey = true;
    }

    private IEnumerator UnlockFailedMessage()
    {
        GameObject windowObject = CommonApiBase.CreateUi("OKWindow_1Button", "CommonUi");
        OKWindow window = windowObject.AddComponent<OKWindow>();
        window.SetModal();
        window.SetButtonText(StringTable.GetStringTable(StringTable.TableData.STRING_COMMON_1));
        window.SetText(StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_TITLE)
                        , StringTable.GetStringTable(StringTable.TableData.STRING_SELECT_JOB_UNLOCK_NG));

        // Turned back on before the wait below, so the back key is live while the failure window
        // is open.
        m_isBackKey = true;

        while (true)
        {
            if (!windowObject.activeSelf)
            {
                DestroyImmediate(windowObject);
                break;
            }

            yield return null;
        }
    }

    private void SetFocus()
    {
        // Arrow-key focus order is the material panel's objects, then the item, OK and cancel
        // buttons; this runs in Awake, before Init may hide the item button.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.USE_ARROW_KEY, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> objList = new List<GameObject>();

        objList.AddRange(m_MatDescPanel.GetFocusObjList());
        objList.Add(m_ItemButtonLabel.transform.parent.gameObject);
        objList.Add(m_OKButtonLabel.transform.parent.gameObject);
        objList.Add(m_CancelButtonLabel.transform.parent.gameObject);

        return objList;
    }
}
