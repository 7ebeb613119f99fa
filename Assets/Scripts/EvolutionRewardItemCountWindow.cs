/*
 * Shows a Unity count window for one inventory bag entry, lets the player choose how many to move,
 * and sends that count to one of two server moves. Create instantiates the prefab and calls Init,
 * which calls SetInfo; SetInfo uses m_itemIcon and m_FocusCom, which Awake creates, so Awake must
 * have run first. The chosen count lives in m_NowCount. NumberChange and CountCheck keep it
 * between 1 and the bag's itemCount and show or hide the up and down buttons at those limits.
 * Holding up or down sets m_PressFlag so Update repeats the step, and the closing paths report OK
 * or NG through the stored callback, then destroy the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class EvolutionRewardItemCountWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_AcceptButtonLabel;
    [SerializeField]
    private UILabel m_SendStorageButtonLabel;
    [SerializeField]
    private UILabel m_CancelButtonLabel;
    [SerializeField]
    private UILabel m_NumberTextLabel;
    [SerializeField]
    private UILabel m_ItemNameLabel;
    [SerializeField]
    private UILabel m_ItemDetailLabel;
    [SerializeField]
    private UILabel m_ItemEffectLabel;
    [SerializeField]
    private UISprite m_ElementIcon;
    [SerializeField]
    private UIGrid m_RankRoot;
    [SerializeField]
    private UILabel m_SlashLabel;
    [SerializeField]
    private InputCheck m_CountInput;
    [SerializeField]
    private GameObject m_UpButton;
    [SerializeField]
    private GameObject m_DownButton;
    [SerializeField]
    private GameObject m_AcceptButton;
    [SerializeField]
    private GameObject m_SendGarageButton;
    [SerializeField]
    private GameObject m_CancelButton;
    /// <summary>
    /// Seconds between repeated steps while a button is held, before speed-up (0.25 s).
    /// </summary>
    private readonly float COUNT_INTERVAL_TIME_NORMAL = 250 / 1000f;
    /// <summary>
    /// Seconds between repeated steps after speed-up (0.05 s).
    /// </summary>
    private readonly float COUNT_INTERVAL_TIME_FAST = 50 / 1000f;
    /// <summary>
    /// Seconds a button must be held before CountPress switches m_IntervalTime to the fast value.
    /// </summary>
    private readonly float COUNT_INTERVAL_CHANGE_TIME = 1.5f;
    /// <summary>
    /// Time since the last repeated step; CountPress resets it to 0 after each step.
    /// </summary>
    private float m_CountTime;
    /// <summary>
    /// Time since the current press began; only reset when a press starts, ends or a click arrives.
    /// </summary>
    private float m_SpeadUpTime;
    private float m_IntervalTime;
    private bool m_PressFlag;
    private bool m_UpDownFlag;
    /// <summary>
    /// Count sent to the server calls; SetInfo starts it at the bag's full itemCount.
    /// </summary>
    private int m_NowCount;
    private UIFocusableComponent m_FocusCom;
    [SerializeField]
    private GameObject m_BarWindow;
    [SerializeField]
    private Transform m_itemIconRoot;
    /// <summary>
    /// Result dialog opened by MoveToGarage or ItemDrawer; while it exists OnBackKey does nothing,
    /// so the back key cannot close this window under it.
    /// </summary>
    private GameObject dialog { get; set; }
    private InventoryListResponsePacket.Bag m_Bag;
    /// <summary>
    /// Item master data for m_Bag.itemNo, looked up again in Init, SetInfo and ItemDrawer.
    /// </summary>
    ItemElement element = null;
    System.Action<GameConstants.WindowResult> m_Result;
    protected ItemBarCommonParts CommonParts;
    private ItemIcon m_itemIcon;

    /// <summary>
    /// 演出用コールアウトのインスタンスを作成する
    /// </summary>
    /// <param name="res">コールバック</param>
    /// <param name="in_bag">アイテム情報</param>
    /// <returns>生成したインスタンス</returns>
    public static EvolutionRewardItemCountWindow Create(System.Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_bag)
    {
        // The window comes from the "item_count_window" UI prefab, and Init must run before it is
        // used, because it stores the callback and bag.
        EvolutionRewardItemCountWindow win = CommonApiBase.CreateUi("item_count_window", "EvolutionRewardItemCountWindow").GetComponent<EvolutionRewardItemCountWindow>();
        win.Init(res, in_bag);

        return win;
    }
    private void Init(System.Action<GameConstants.WindowResult> res, InventoryListResponsePacket.Bag in_bag)
    {
        // m_Result is called exactly where the window destroys itself, so each close reports once.
        m_Result = res;
        m_Bag = in_bag;
        //ローカライズ
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.COUNTWINDOW_DEFAULT_LABEL);
        Vector3 originalPosition = transform.localPosition;
        element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
		// SetInfo, called at the end, sets this label again through ChangePetDisp or
		// ChangeItemDisp, so those methods decide its final text.
		if (element.isPet)
		{
			m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_BTN_MOVE_TO_GARAGE);
		}
		else
		{
			m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COUNTWINDOW_ACCEPT_LABEL);
		}
		// Places the window horizontally at half the UI root width minus 265 and keeps its y and
		// z; with a root width of 1280 it sits at x = 375.
		transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f - 265, originalPosition.y, originalPosition.z);

        SetInfo(m_Bag);
    }
    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_BTN_CANCEL);
        m_SendStorageButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_BTN_SEND_STORAGE);
        m_NumberTextLabel.text = StringTable.GetStringTable(StringTable.TableData.COUNTWINDOW_NUMBER_TEXT);
        m_itemIcon = ItemIcon.Create(m_itemIconRoot);
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        SetFocus();
    }
    /// <summary>
    /// 表示内容セット
    /// </summary>
    public void SetInfo(InventoryListResponsePacket.Bag in_Bag)
    {
        // The connect dialog stays up until the description callback deletes it, because that
        // callback can run after SetInfo returns.
        CommonUtilBase.CreateConnectDialog();
        m_Bag = in_Bag;
        m_CountTime = 0;
        m_SpeadUpTime = 0;
        element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);
        // The description is built by a coroutine; the labels, element icon and scroll collider
        // are set only when its callback runs.
        StartCoroutine(ItemDescription.SetDescription(in_Bag, 0, delegate (ItemDescription.ItemDescInfo dec)
        {
            if (element.isPet)
            {
                // For pets the master description is put in front of the generated description.
                m_ItemDetailLabel.text = element.jpDescription + dec.desc;
            }
            else
            {
                m_ItemDetailLabel.text = dec.desc;
            }
            m_ItemNameLabel.text = dec.name;
            m_ItemEffectLabel.text = dec.param;
            CommonParts.SetDescription(dec);
            m_ElementIcon.enabled = true;
            //属性アイコンセット
            if (dec.attIconName != string.Empty)
            {
                m_ElementIcon.spriteName = dec.attIconName;
            }
            else
            {
                m_ElementIcon.enabled = false;
            }
            //UI領域より説明文が大きい場合はColliderを有効にしスクロールできるようにする
            Vector2 size = m_ItemDetailLabel.relativeSize;
            // Enables scrolling when the scaled label height is greater than the bar window's y
            // scale minus a margin of 10; a relativeSize.y of 12 at scale 20 gives 240, which is
            // greater than 190 for a window scale of 200, so the collider is enabled.
            if (size.y * m_ItemDetailLabel.transform.localScale.y > m_BarWindow.transform.localScale.y - 10)
            {
                m_BarWindow.GetComponent<Collider>().enabled = true;
            }
            else
            {
                m_BarWindow.GetComponent<Collider>().enabled = false;
            }
            CommonUtilBase.DeleteConnectDialog();
        }));

        // The count starts at the maximum, so the up button is hidden, and the down button is
        // shown only when more than one is owned.
        m_NowCount = m_Bag.itemCount;
        m_CountInput.text = m_NowCount.ToString();
        m_itemIcon.SetItemInfo(element);
        if (element.isPet)
        {
            ChangePetDisp();
        }
        else
        {
            ChangeItemDisp();
        }
        CommonUtilBase.SetActiveRecursively(m_UpButton, false);
        if (m_NowCount <= 1)
        {
            CommonUtilBase.SetActiveRecursively(m_DownButton, false);
        }
        else
        {
            CommonUtilBase.SetActiveRecursively(m_DownButton, true);
        }

        // Rebuilds the focus parts after the buttons' visibility and positions change.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }
    /// <summary>
    /// アイテム表示内容切り替え
    /// </summary>
    private void ChangeItemDisp()
    {
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_BTN_USE);
        // Item layout: accept and send-to-storage side by side at y -265, cancel centred below at
        // y -345.
        m_AcceptButton.transform.localPosition = new Vector3(-140, -265, 0);
        m_SendGarageButton.transform.localPosition = new Vector3(140, -265, 0);
        m_CancelButton.transform.localPosition = new Vector3(0, -345, 0);
    }
    /// <summary>
    /// ペット表示内容切り替え
    /// </summary>
    private void ChangePetDisp()
    {
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CMN_BTN_MOVE_TO_GARAGE);
        // Pet layout: send-to-storage is hidden, and accept and cancel share the lower row at x
        // -140 and 140.
        m_AcceptButton.transform.localPosition = new Vector3(-140, -345, 0);
        m_SendGarageButton.gameObject.SetActive(false);
        m_CancelButton.transform.localPosition = new Vector3(140, -345, 0);
    }
    /// <summary>
    /// 堅守に送る
    /// </summary>
    IEnumerator MoveToGarage()
    {
        string result_str = "";
        ServerApiResult result = ServerApiResult.Unknown;

        CommonUtilBase.CreateConnectDialog();
        // Moves m_NowCount of this bag entry from the Quest inventory to the Garage and waits; the
        // lambda stores the result for the checks below.
        yield return CommonApi.MoveToGarageStart((res) => { result = res; }, InventoryType.Quest, m_Bag.itemUniqueNo, m_NowCount, InventoryType.Garage);

        CommonUtilBase.DeleteConnectDialog();

        //成功なら通知メッセージ、だめならエラーメッセージ
        if (result == ServerApiResult.Ok)
        {
            // The success message is formatted with the item name and the count moved.
            result_str = string.Format(StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_TRANS1), element.jpName, m_NowCount);
            dialog = OkWindowExec.Create(
                (res) =>
                {
                    // Closing the OK dialog reports OK and destroys this window.
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(gameObject);
                },
                StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_QUEST_TRANS1),
                result_str).gameObject;
        }
        //ストレージに空きがない
        else if (result == ServerApiResult.StorageNumberOverKey || result == ServerApiResult.TargetItemSupplied)
        {
            result_str = StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_TRANS2);
            dialog = OkWindowExec.Create(
                (res) =>
                {
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(gameObject);
                },
                StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_QUEST_TRANS1),
                result_str).gameObject;
            yield break;
        }

        yield break;
    }
    /// <summary>
    /// ストレージに入れる
    /// </summary>
    /// <returns></returns>
    IEnumerator ItemDrawer()
    {

        CommonUtilBase.CreateConnectDialog();
        string result_str = "";
        ServerApiResult s_res = ServerApiResult.Unknown;
        // Sends m_NowCount of this bag entry from the Quest inventory and waits, storing the
        // server result in s_res.
        yield return CommonApi.MoveFromGarageStart((apiResult) => { s_res = apiResult; }, InventoryType.Quest, m_Bag.itemUniqueNo, m_NowCount);

        CommonUtilBase.DeleteConnectDialog();
        // Looks up the item again so the messages below use the current bag's master data.
        element = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bag.itemNo);

        if (s_res == ServerApiResult.Ok)
        {
            //INVENTORY_QUESTオーダーに使用アイテム情報のInfoをセットする
            QuestInfoPanelManager.Instance.SetTargetItemInfo(element.itemNo, m_NowCount);
            QuestInfoPanelManager.Instance.UpdateLabelText();
            //INVENTORY_QUESTオーダー 受領通知
            string title = StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_QUEST_SEND);
            // Pets get a message with only the name; other items also get the count.
            if (element.isPet)
            {
                result_str = string.Format(StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_SEND_STORAGE), element.jpName);
                dialog = OkWindowExec.Create(
                    (res) =>
                    {
                        m_Result(GameConstants.WindowResult.OK);
                        Destroy(gameObject);
                    },
                    title,
                    result_str).gameObject;
            }
            else
            {
                result_str = string.Format(StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_SEND_SUPPLY), element.jpName, m_NowCount);
                dialog = OkWindowExec.Create(
                    (res) =>
                    {
                        m_Result(GameConstants.WindowResult.OK);
                        Destroy(gameObject);
                    },
                    title,
                    result_str).gameObject;
            }
        }
        //ストレージ容量オーバーだった場合
        else if (s_res == ServerApiResult.StorageFull)
        {
            string result = StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_QUEST_SEND);
            string content = StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_ERROR);
            dialog = OkWindowExec.Create((res) =>
            {
                m_Result(GameConstants.WindowResult.OK);
                Destroy(gameObject);
            },
            result,
            content).gameObject;
            yield break;
        }
        //そもそも送れない
        else if (s_res == ServerApiResult.StorageNumberOverKey || s_res == ServerApiResult.ServerItemLost2 || s_res == ServerApiResult.TargetItemSupplied)
        {
            dialog = OkWindowExec.Create(
                (res) =>
                {
                    m_Result(GameConstants.WindowResult.OK);
                    Destroy(gameObject);
                },
                StringTable.GetStringTable(StringTable.TableData.WINDOW_TITLE_QUEST_SEND),
                StringTable.GetStringTable(StringTable.TableData.WINDOW_CONTENT_QUEST_ERROR2)).gameObject;

            yield break;
        }

        yield break;
    }

    /// <summary>
    /// 使用する個数を変更する
    /// </summary>
    /// <param name="in_UpDownFlag">アップボタンからの場合true</param>
    public void NumberChange(bool in_UpDownFlag)
    {
        // Going up first re-shows the down button, since the count is about to leave the minimum.
        if (in_UpDownFlag)
        {
            if (m_DownButton.activeInHierarchy == false)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, true);
            }
            // At or above the bag count nothing is added and only the up button is hidden; with
            // itemCount 3 and a count of 2, one step gives 3 and hides up.
            if (m_NowCount >= m_Bag.itemCount)
            {
                if (m_UpButton.activeInHierarchy)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, false);
                }
            }
            else
            {
                m_NowCount++;
                m_CountInput.text = m_NowCount.ToString();
                if (m_NowCount == m_Bag.itemCount)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, false);
                }
            }
        }
        else
        {
            // Going down first re-shows the up button, then lowers the count, never below 1, and
            // hides down once the count reaches 1.
            if (m_UpButton.activeInHierarchy == false)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }
            if (m_NowCount > 1)
            {
                m_NowCount--;
                m_CountInput.text = m_NowCount.ToString();
                if (m_NowCount == 1)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, false);
                }
            }
            else
            {
                if (m_DownButton.activeInHierarchy)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, false);
                }
            }
        }

    }
    /// <summary>
    /// 入力された値のチェック
    /// </summary>
    public void CountCheck()
    {
        int totalCount;
        // Clamps typed input into 1..itemCount: with itemCount 5, "9" becomes 5 and "0" or "-4"
        // becomes 1; text that does not parse as an int, such as "abc" or a too-large number, also
        // becomes 1.
        if (int.TryParse(m_CountInput.text, out totalCount))
        {
            if (totalCount >= m_Bag.itemCount)
            {
                totalCount = m_Bag.itemCount;
                if (m_UpButton.activeInHierarchy)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, false);
                }
                if (m_DownButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, true);
                }
            }
            else if (totalCount > 1)
            {
                if (m_UpButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, true);
                }
                if (m_DownButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, true);
                }
            }
            // Runs after the branches above, so with itemCount 1 and input 5 the count is clamped
            // to 1, and then this branch hides down and re-shows up.
            if (totalCount <= 1)
            {
                totalCount = 1;
                if (m_DownButton.activeInHierarchy)
                {
                    CommonUtilBase.SetActiveRecursively(m_DownButton, false);
                }
                if (m_UpButton.activeInHierarchy == false)
                {
                    CommonUtilBase.SetActiveRecursively(m_UpButton, true);
                }
            }
            m_NowCount = totalCount;
            m_CountInput.text = m_NowCount.ToString();
        }
        else
        {
            m_NowCount = 1;
            m_CountInput.text = m_NowCount.ToString();
            if (m_DownButton.activeInHierarchy)
            {
                CommonUtilBase.SetActiveRecursively(m_DownButton, false);
            }
            if (m_UpButton.activeInHierarchy == false)
            {
                CommonUtilBase.SetActiveRecursively(m_UpButton, true);
            }
        }
    }
    public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine so the accept and storage paths can wait for their server calls.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>
    /// 非同期で動かす
    /// </summary>
    /// <param name="component"></param>
    /// <returns></returns>
    private IEnumerator OnClickTask(GameObject component)
    {
        // The clicked child is matched by its GameObject name; any name not listed below, cancel
        // included, closes the window with NG.
        string tag = component.name;
        if (tag == null)
        {
            yield break;
        }
        if (tag == "Btn_Accept")
        {
            yield return MoveToGarage();
        }
        else if (tag == "Btn_SendStorage")
        {
            yield return ItemDrawer();
        }
        else if (tag == "Btn_Up")
        {
            // A click stops any held repeat, resets the timers and applies exactly one step in its
            // direction.
            m_PressFlag = false;
            m_UpDownFlag = true;
            m_CountTime = 0;
            m_SpeadUpTime = 0;
            m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
            NumberChange(m_UpDownFlag);
        }
        else if (tag == "Btn_Down")
        {
            m_PressFlag = false;
            m_UpDownFlag = false;
            m_CountTime = 0;
            m_SpeadUpTime = 0;
            m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
            NumberChange(m_UpDownFlag);
        }
        else
        {
            m_Result(GameConstants.WindowResult.NG);
            Destroy(gameObject);
        }
    }

    public override void OnBackKey()
    {
        if (dialog)
        {
            return;
        }

        m_Result(GameConstants.WindowResult.NG);
        Destroy(gameObject);
    }

    private void Update()
    {
        // Repeated steps happen only while a press started by OnPressTask is held.
        if (m_PressFlag)
        {
            CountPress(m_UpDownFlag);
        }
    }
    public override void OnChildPress(GameObject component, bool isPressed)
    {
        OnPressTask(component, isPressed);
    }

    private void OnPressTask(GameObject component, bool isPressed)
    {
        string onname = component.name;
        if (onname != null)
        {
            if (onname == "Btn_Up")
            {
                // Pressing arms the repeat at the normal interval; releasing clears the flag so
                // Update stops calling CountPress.
                if (isPressed == true)
                {
                    m_PressFlag = true;
                    m_CountTime = 0;
                    m_SpeadUpTime = 0;
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                    m_UpDownFlag = true;
                }
                else
                {
                    m_PressFlag = false;
                    m_CountTime = 0;
                    m_SpeadUpTime = 0;
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                }
            }
            else if (onname == "Btn_Down")
            {
                if (isPressed == true)
                {
                    m_PressFlag = true;
                    m_CountTime = 0;
                    m_SpeadUpTime = 0;
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                    m_UpDownFlag = false;
                }
                else
                {
                    m_PressFlag = false;
                    m_CountTime = 0;
                    m_SpeadUpTime = 0;
                    m_IntervalTime = COUNT_INTERVAL_TIME_NORMAL;
                }
            }
        }
    }
    /// <summary>
    /// ボタンがプレスされているあいだ連続で値を変更する
    /// </summary>
    private void CountPress(bool in_UpDownFlag)
    {
        // Both timers add the frame time; held for 2 s, steps fall at about 0.25, 0.5, 0.75, 1.0,
        // 1.25 and 1.5 s, then about every 0.05 s, giving roughly 16 steps.
        m_CountTime += Time.deltaTime;
        m_SpeadUpTime += Time.deltaTime;
        if (m_SpeadUpTime >= COUNT_INTERVAL_CHANGE_TIME)
        {
            m_IntervalTime = COUNT_INTERVAL_TIME_FAST;
        }
        // Resetting m_CountTime to 0 drops any leftover time, so at low frame rates the actual
        // interval can be longer than m_IntervalTime.
        if (m_CountTime >= m_IntervalTime)
        {
            NumberChange(in_UpDownFlag);
            m_CountTime = 0;
        }
    }
    /// <summary>
    /// 決定可能にする
    /// </summary>
    private void SetFocus()
    {
        // Registers the focus list on this window in scrollbar mode; SetInfo refreshes the same
        // component later.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.WITH_SCROLLBAR, this.gameObject);
    }
    /// <summary>
    /// キラキラのオブジェクトを配列で取得する
    /// </summary>
    /// <returns></returns>
    private List<GameObject> GetFocusObjList()
    {
        var tlist = new List<GameObject>();
        // The buttons and the back-key detector are found by path under this transform, so the
        // prefab must contain those children or the .gameObject access throws.
        tlist.Add(this.transform.Find(Path.UI.CANCELBUTTON).gameObject);
        tlist.Add(this.transform.Find(Path.UI.ACCEPTBUTTON).gameObject);
        tlist.Add(m_CountInput.gameObject);
        tlist.Add(this.transform.Find(Path.ANDROIDBACKKEYDETECT).gameObject);
        // The parents of the accept and cancel labels are added as well, which lets focus reach
        // the button objects that hold those labels.
        tlist.Add(m_AcceptButtonLabel.transform.parent.gameObject);
        tlist.Add(m_CancelButtonLabel.transform.parent.gameObject);
        return tlist;
    }
}
