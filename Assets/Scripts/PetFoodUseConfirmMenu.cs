/*
 * Shows a confirmation dialog before feeding items to a pet. It lists the chosen items with their
 * counts and previews the growth on a pet bar. Create builds the prefab, stores the callback, mode
 * and item list, then Init fills the labels, the item list and the focus. In normal mode, OK runs
 * a coroutine that sends the feed request behind a connecting dialog, reloads the pet, and opens a
 * result or error window that reports back through CallBack. In lock mode, OK and cancel only
 * report the choice to the caller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetFoodUseConfirmMenu : UiPanelControl
{
    public enum Mode
    {
        NormalConfirm,
        LockConfirm,
    }
    [SerializeField] private SynthesisPetBar barEnhancePet = null;
    [SerializeField] private UILabel m_TitleLabel = null;
    [SerializeField] private UILabel m_MsgLabel2 = null;
    [SerializeField] private UILabel m_ExpNameLabel = null;
    [SerializeField] private UILabel m_ExpValLabel = null;
    [SerializeField] private UILabel m_OKButtonLabel = null;
    [SerializeField] private UILabel m_CancelButtonLabel = null;
    [SerializeField] private ItemDescPanel m_NameListPanel = null;
    [SerializeField] private UISprite m_OKSprite = null;
    [SerializeField] private UISprite m_UnderLine = null;
    public System.Action<GameConstants.WindowResult> CallBack { get; set; }
    public Mode MenuMode { get; set; }
    /// <summary>
    /// Awake sets an empty list, but Create replaces it with the caller's own list reference, so
    /// the request is built from whatever that list holds when OK is pressed.
    /// </summary>
    private List<InventoryListResponsePacket.Bag> m_UseItemList = null;

    protected override void Awake()
    {
        base.Awake();
        m_UseItemList = new List<InventoryListResponsePacket.Bag>();
    }

    public static PetFoodUseConfirmMenu Create(System.Action<GameConstants.WindowResult> callBack, Mode mode, List<InventoryListResponsePacket.Bag> useItemList, PetData petData, int exp)
    {
        var menu = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI_Common/UIMenu/PetFoodUseConfirmMenu").
            GetComponent<PetFoodUseConfirmMenu>();
        menu.CallBack = callBack;
        menu.MenuMode = mode;
        // These must be set before Init runs, because SetText reads MenuMode and CreateList reads
        // this list.
        menu.m_UseItemList = useItemList;
        menu.Init(petData, exp);
        return menu;
    }

    public void Init(PetData petData, int exp)
    {
        SetText();
        CreateList();
        barEnhancePet.PetData = petData;
        // The bar works out its level preview from exp, and the same number is shown as a
        // percentage. For example, exp 25 gives "+25%". In lock mode the label is still written
        // but SetText has hidden it.
        barEnhancePet.CalculateSynthesisLv(exp);
        m_ExpValLabel.text = string.Format("+{0}%", exp);
        SetFocus();
    }

    private void SetText()
    {
        if (MenuMode == Mode.NormalConfirm) // 通常
        {
            m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_PET_FEED_CONFIRM_TITLE);
            m_ExpNameLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_PET_GROW);
            m_ExpValLabel.enabled = true;
            m_MsgLabel2.text = StringTable.GetStringTable(StringTable.TableData.TD_PET_FEED_CONFIRM_MESSAGE);
            m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_BTN_YES_SELL);
            m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_BTN_NO);
        }
        else // ロック有り
        {
            m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_PET_FEED_CONFIRM_TITLE_LOCK);
            m_ExpNameLabel.enabled = false;
            m_ExpValLabel.enabled = false;
            m_MsgLabel2.text = StringTable.GetStringTable(StringTable.TableData.TD_PET_FEED_CONFIRM_MESSAGE2);
            m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_BTN_YES_SELL);
            m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.TD_BTN_NO);
            m_UnderLine.enabled = false;
        }
    }

    private void CreateList()
    {
        // The text is cleared first so entries are not added to earlier text; an empty item list
        // leaves it empty.
        m_NameListPanel.DescText = string.Empty;
        foreach (var item in m_UseItemList)
        {
            var itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);

            // Each bag adds one "name × count" entry, with the name looked up by itemNo in the
            // global item data.
            m_NameListPanel.DescText += string.Format("{0} × {1}", itemData.jpName, item.itemCount);
        }
    }

    public override void OnChildClick(GameObject component)
    {
        if (component.name.Equals("Button_OK"))
        {
            ClickOK();
        }
        else if (component.name.Equals("Button_NO"))
        {
            ClickCancel();
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while a connecting dialog exists, so the back key cannot cancel
        // while the feed request is being sent.
        if (ConnectingDialogBase.IsExist)
        {
            return;
        }
        ClickCancel();
    }

    void ClickOK()
    {
        if (MenuMode == Mode.NormalConfirm) // 通常
        {
            // The coroutine is started on StatusWindowManager, not on this panel, so it keeps
            // running after this object is made inactive at the end of the task.
            StatusWindowManager.Inst.StartCoroutine(ClickOKTask());
        }
        else // ロック有り
        {
            CallBack(GameConstants.WindowResult.OK);
        }
    }

    IEnumerator ClickOKTask()
    {
        // Each bag becomes one entry with its unique number, item number and count.
        List<MinimumItemInfo> removeItemList = new List<MinimumItemInfo>();
        foreach (var item in m_UseItemList)
        {
            MinimumItemInfo info = new MinimumItemInfo();
            info.item_uid = item.itemUniqueNo;
            info.item_no = item.itemNo;
            info.item_amount = item.itemCount;
            removeItemList.Add(info);
        }

        ServerApiResult apiResult = ServerApiResult.NONE;

        // 送信中はダイアログの表示
        CommonUtilBase.CreateConnectDialog();
        // Both the item and pet arguments are read from state at the moment OK is pressed; apiResult
        // stays NONE unless the callback sets it, and anything other than OK takes the error path.
        yield return CommonApi.PetFeedStart(
            (res) => apiResult = res,
            StatusWindowManager.Inst.TakingPetData.Value.pet_uid,
            removeItemList.ToArray());
        CommonUtilBase.DeleteConnectDialog();

        // 以前のペット情報
        PetData updatePetData = StatusWindowManager.Inst.TakingPetData.Value;
        // The pet data taken just before this refresh of TakingPetData is the "before" state for
        // the result window. The refresh runs even when the feed request failed.
        yield return StatusWindowManager.Inst.StartCoroutine(StatusWindowManager.Inst.GetPetInfo());

        // 更新後のペット情報
        PetData upgradedPetData = StatusWindowManager.Inst.TakingPetData.Value;

        if (apiResult == ServerApiResult.OK)
        {
            // 表示演出
            PetSynthesisResultWindow.Create((res) =>
            {
                // Closing the result window reports NOT_RESULT to the caller.
                CallBack(GameConstants.WindowResult.NOT_RESULT);
            }, updatePetData, upgradedPetData, false);
            // The panel is hidden, not destroyed, while the result window is showing.
            gameObject.SetActive(false);
        }
        else
        {
            // API失敗時
            OkWindowExec.Create((res) =>
            {
                // On failure the caller gets OK once the error window closes, the same value that
                // lock mode sends straight away.
                CallBack(GameConstants.WindowResult.OK);
            }, StringTable.GetStringTable(StringTable.TableData.TD_COMMON_WEB_SERVER_PROBLEM_TITLE), StringTable.GetStringTable(StringTable.TableData.TD_COMMON_INTERNAL_ERROR6));
            gameObject.SetActive(false);
        }
    }

    void ClickCancel()
    {
        // Cancel only reports to the caller; the panel does not close or hide itself here.
        CallBack(GameConstants.WindowResult.CANCEL);
    }

    /** フォーカスを設定 */
    void SetFocus()
    {
        // フォーカスの設定
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.MATRIX, gameObject);
    }

    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.AddRange(m_NameListPanel.GetFocusObjList());
        // The OK and cancel buttons are the parents of their labels, added after the list's
        // focusable objects in the focus array.
        focusObjs.Add(m_OKButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
