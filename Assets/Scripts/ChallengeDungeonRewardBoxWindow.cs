/*
 * Shows a paged list of reward-box items for one challenge-dungeon floor, linked to a reward-bag
 * window. Create builds the UI and stores the bag window and floor number. Awake loads the bar
 * prefab and sets the text. Start then builds a fixed pool of bars and loads the floor's items
 * from the server. UpdateBar fills the pooled bars for the current page and tells the bag window
 * to refresh its focus. Picking one bar opens a single-accept window, while the accept-all button
 * requests each item in turn and then opens a summary window. Both paths hide this window and the
 * bag until they return, then reload.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//===============================================
// ∈词検紆
//-----------------------------------------------
public class ChallengeDungeonRewardBoxWindow : UiPanelControl
{
    [SerializeField] UILabel m_TitleLabel = null; // ∈一亜罹三
    [SerializeField] UILabel m_TextLabel = null; // 峅赤
    [SerializeField] UILabel m_AcceptButtonLabel = null; // 了差卯檎
    [SerializeField] GameObject m_AcceptButtonObj = null; // 了差卯檎忖厶な奴巷
    [SerializeField] UISprite m_AcceptButtonBack = null; // 了差卯檎忖厶公蠑
    [SerializeField] UIGrid m_Grid = null; // 曳
    [SerializeField] UIDraggablePanel m_DraggablePanel = null; // 球菴盗欺押
    [SerializeField] BarPageControl m_BarPageCtrl = null; // 匯鷹脅咄崙

    private GameObject  m_BarPrefab; // 巴弼巷
    private List<ChallengeDungeonRewardBoxItemBar> m_BarList; // 匯村拝

    /// <summary>
    /// Grays out the accept-all background and label when the current page shows no claimable item.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(81, 81, 81, 255); // 附船危⇔
    /// <summary>
    /// Passed to every bar with SetEventReceiver, so a bar selection calls SelectExec on this
    /// object.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec"; // 朔玩函方束
    /// <summary>
    /// UpdateBar restores this panel position and clip range after each refresh, so the scroll
    /// offset resets on every page change.
    /// </summary>
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 0, -1); // 曳匯鷹兆昶
    private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0, 0, 480, 400); // 曳匯鷹緩田
    /// <summary>
    /// This is both the page size and the number of pooled bars, so UpdateBar can index m_BarList
    /// by slot.
    /// </summary>
    private readonly int MAX_BAR_COUNT = 10; // 曳莫戚屎五窒径瞳


    //++++++++++++++++++++++++++++++++
    // 紗撹
    //--------------------------------
    protected string title_text
    {
        set{ m_TitleLabel.text = value; }
    }

    protected ChallengeDungeonRewardBagWindow cd_reward_bag
    {
        set{ m_CDRewardBag = value; }
    }

    protected CatalogItemInfo[] box_items
    {
        get{ return m_BoxItems; }
        set{ m_BoxItems = value; }
    }

    protected BarPageControl bar_page_control
    {
        get{ return m_BarPageCtrl; }
    }


    /// <summary>
    /// Floor number sent with the item-list and item-gain requests and passed to the accept window.
    /// </summary>
    private int m_ToFloorNo; // 笛圭呪
    ChallengeDungeonRewardBagWindow m_CDRewardBag; // 穴咳嶄紆檎
    CatalogItemInfo[] m_BoxItems; // 鍋重嶄
    /// <summary>
    /// Set by UpdateBar to whether the current page ended up with no visible item.
    /// </summary>
    private bool m_IsNotItem; //嶄涙唯

    //++++++++++++++++++++++++++++++++
    // 恷撹
    //--------------------------------
    /// <summary>作撤</summary>
    public static ChallengeDungeonRewardBoxWindow Create(ChallengeDungeonRewardBagWindow bag_win, int in_floor_no)
    {
        var windowObject = CommonApiBase.CreateUi("Window/ChallengeDungeon/ChallengeDungeonRewardBoxDialog", "ChallengeDungeonReardBoxWindow");
        var work = windowObject.GetComponent<ChallengeDungeonRewardBoxWindow>();
        // Both fields are assigned straight after instantiation, before Start runs, so the first
        // InfoUpdate already has the floor and UpdateBar already has the bag window.
        work.m_CDRewardBag = bag_win;
        work.m_ToFloorNo = in_floor_no;
        return work;
    }
    
    /// <summary>兜豚了</summary>
    protected override void Awake()
    {
        base.Awake();

        m_BarPrefab = Resources.Load("Prefabs/MapGimkasPopup/SelectButton") as GameObject; // 巴弼巷
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REWARD_BOX_TITLE);
        m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REWARD_BOX_TEXT);
        m_AcceptButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CHALLENGE_DUNGEON_REWARD_BOX_ALL_ACCEPT);

        // 宅均三填,短徇今除揖暦
        var pos = transform.localPosition;
        // Keeps y and puts x at half the UI root width minus 265; for example, a width of 960
        // gives x = 215.
        transform.localPosition = new Vector3(GameSystemBase.UIRootWidth * 0.5f - 265, pos.y, 0);
        
        m_BarList = new List<ChallengeDungeonRewardBoxItemBar>();

        // The page control calls UpdateBar with the new page number when the page changes.
        m_BarPageCtrl.UpdateFunc = (page) => UpdateBar(page);
    }

    /// <summary>幹秀</summary>
    private IEnumerator Start()
    {
        // The bar pool must exist before any UpdateBar call, because UpdateBar indexes m_BarList
        // from 0 to MAX_BAR_COUNT - 1.
        CreateBar();
        m_BarPageCtrl.NowPage = 1;
        yield return InfoUpdate();
    }

    /// <summary>
    /// Lets outside code start a reload and wait for the returned Coroutine.
    /// </summary>
    public Coroutine infoUpdate()
    {
        return StartCoroutine(InfoUpdate());
    }
    
    /// <summary>忽図⇧仟蹄栽鷹</summary>
    protected virtual IEnumerator InfoUpdate()
    {
        // Resource媼徣嶄譜妬
        yield return CommonApi.ChallengeItemListStart((res) => m_BoxItems = res.infoS[0].itemS, m_ToFloorNo);

        // 匯鷹井酔屎五
        UpdateMaxPage();
    }
    
    /// <summary>匯鷹脅屎峙譜妬</summary>
    protected void UpdateMaxPage()
    {
        int amari = m_BoxItems.Length;
        // Gives at least one page. With 25 items this is 25/10+1 = 3; with 20 it is 3, then
        // lowered to 2 because 20 divides evenly; with 0 items it stays 1.
        int maxPage = amari / MAX_BAR_COUNT + 1;
        if (amari % MAX_BAR_COUNT == 0 && maxPage != 1)
            maxPage -= 1;

        // 匯鷹脅屎好陀√篇√及√函
        m_BarPageCtrl.MaxPage = maxPage;
        // Clamps the page after a reload, when claimed items may have made the list shorter.
        if (m_BarPageCtrl.NowPage > maxPage)
            m_BarPageCtrl.NowPage = maxPage;

        // 曳村拝倖仟
        UpdateBar(m_BarPageCtrl.NowPage);
    }
    
    /// <summary>村拝裏誼峙譜妬</summary>
    protected void UpdateBar(int nowPage)
    {
        // Index of the first item on the page; page 2 starts at index 10.
        int start = (nowPage - 1) * MAX_BAR_COUNT; // 匯鷹脅開兆
        int item_count = 0; // 嶄議鞭紫鯉

        // 厮猟匯鷹倖仟
        for (int i = 0; i < MAX_BAR_COUNT; ++i)
        {
            // 唹僅匯鷹ちなの竃輝⇧僅匯鷹井旺
            if (start + i >= m_BoxItems.Length)
            {
                m_BarList[i].gameObject.SetActive(false);
                continue;
            }
            // 壺肉利議嶄議唹僅嶄舞⇧茅蚕壺肉梓垂
            if (m_BoxItems[start + i].item_amount <= 0)
            {
                m_BarList[i].gameObject.SetActive(false);
                continue;
            }

            item_count += 1;
            m_BarList[i].gameObject.SetActive(true);
            m_BarList[i].SetItem(m_BoxItems[start + i]);
            m_BarList[i].SetLabel(m_BarList[i].Element.jpName, string.Empty);
        }
        // item_count covers only this page, so the accept-all button state follows the shown page,
        // not the whole box.
        if (item_count <= 0) // 嶄涙唯晒
        {
            // Bar 0 is reused as an "off" placeholder so the list is not empty.
            m_BarList[0].gameObject.SetActive(true);
            m_BarList[0].SetOffMode();
            m_IsNotItem = true;
            m_AcceptButtonObj.GetComponent<Collider>().enabled = false;
            m_AcceptButtonBack.color = OFF_BUTTON_COLOR;
            m_AcceptButtonLabel.color = OFF_BUTTON_COLOR;
        }
        else
        {
            m_IsNotItem = false;
            m_AcceptButtonObj.GetComponent<Collider>().enabled = true;
            m_AcceptButtonBack.color = Color.white;
        }

        // Positions are recalculated after the active states change, then the scroll is reset
        // without spring motion.
        m_Grid.Reposition();
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
        m_DraggablePanel.DisableSpring();
        m_CDRewardBag.UpdateFocus();
    }
    
    /// <summary>村拝恷撹</summary>
    private void CreateBar()
    {
        for (int i = 0; i < MAX_BAR_COUNT; ++i)
        {
            // 恷撹宥村拝
            var bar_obj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_Grid.transform);
            // Lets a drag that starts on a bar scroll the shared draggable panel.
            bar_obj.AddComponent<UIDragPanelContents>().draggablePanel = m_DraggablePanel;
            var data = bar_obj.GetComponent<ChallengeDungeonRewardBoxItemBar>();
            data.SetEventReceiver(gameObject, SELECT_METHOD_NAME);
            data.WindowHalfSize = 200.0f;
            // Bars stay hidden until UpdateBar gives them an item.
            bar_obj.gameObject.SetActive(false);

            // 恷撹宀嗤譜妬⇨棋紗撹嶄
            m_BarList.Add(data);
        }
        m_Grid.Reposition();
    }
    
    /// <summary>朔玩譜妬</summary>
    protected virtual void SelectExec(CatalogItemInfo in_item)
    {
        // Selections with no item number are ignored.
        if (in_item.item_no <= 0)
            return;

        gameObject.SetActive(false);
        // Both windows are hidden while the accept window is open. Its callback shows them again
        // whatever the result, and only OK reloads this list and the bag together.
        m_CDRewardBag.gameObject.SetActive(false);

        // 強篇
        ChallengeDungeonRewardAcceptWindow.Create(
            (res) =>
            {
                m_CDRewardBag.gameObject.SetActive(true);
                gameObject.SetActive(true);
                if (res == GameConstants.WindowResult.OK)
                {
                    StartCoroutine(InfoUpdate());
                    StartCoroutine(m_CDRewardBag.Init());
                }
            }, in_item, m_ToFloorNo);
    }
    
    /// <summary>匯鷹綜今了峙譜妬</summary>
    private IEnumerator AllAcceptTask(Action<string, bool, bool> res)
    {
        // The connect dialog stays up for the whole request loop and is removed only after the
        // result callback has run.
        CommonUtilBase.CreateConnectDialog();

        string success_item_name = string.Empty; // 繁惚撹孔圻議嶄兆昶
        string fail_item_name = string.Empty; // 繁惚払移圻議嶄兆昶
        int loop_cnt = 0; // 掲猟資遅議鞭紫鯉
        // Despite its name, this counts every successful request, pet or not.
        int pet_cnt = 0; // 鞭紫鯉資撹議鞭紫鯉
        bool pet_get = false; // 鞭紫資撹
        // 匯鷹協嶄侃尖
        for (int i = 0; i < m_BoxItems.Length; ++i)
        {
            if (m_BoxItems[i].item_no <= 0)
                continue;
            if (m_BoxItems[i].item_amount <= 0)
                continue;

            loop_cnt = loop_cnt + 1;

            // 資撹
            ServerApiResult s_res = ServerApiResult.Failed;
            // Requests are sent one at a time, each awaited before the next; the amount is cast to
            // short for the call.
            yield return CommonApi.ChallengeItemGainStart((arg1) => { s_res = arg1; }, m_ToFloorNo, false, m_BoxItems[i], (short)m_BoxItems[i].item_amount);

            // A pet's name gets one suffix string. Other items get a separator, the amount and the
            // same suffix.
            ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_BoxItems[i].item_no);
            string name = string.Empty;
            if (item.isPet)
            {
                pet_get = true;
                name = item.jpName + StringTable.Get(STRING_CATEGORY.CHALLENGE_DUNGEON, 1355u);
            }
            else
            {
                name = item.jpName + StringTable.Get(STRING_CATEGORY.CHALLENGE_DUNGEON, 1354u) + m_BoxItems[i].item_amount + StringTable.Get(STRING_CATEGORY.CHALLENGE_DUNGEON, 1355u);
            }

            if (s_res == ServerApiResult.Success)
            {
                pet_cnt = pet_cnt + 1;
                success_item_name = success_item_name + name;
                QuestInfoPanelManager.Instance.SetTargetItemInfo(item.itemNo, m_BoxItems[i].item_amount);
                QuestInfoPanelManager.Instance.UpdateLabelText();
            }
            else
            {
                fail_item_name = fail_item_name + name;
            }
        }

        // When every attempt succeeded, or when no item was attempted (0 <= 0), the success names
        // are reported. Otherwise only the failed names are sent, and the successful ones are not
        // reported.
        if (loop_cnt <= pet_cnt)
        {
            res(success_item_name, true, pet_get);
        }
        else
        {
            res(fail_item_name, false, pet_get);
        }

        CommonUtilBase.DeleteConnectDialog();
    }
    
    /// <summary>曳萩箔</summary>
    public override void OnChildClick(GameObject component)
    {
        // Handled in a coroutine so the accept-all path can wait on its server requests.
        StartCoroutine(OnClickTask(component));
    }

    /// <summary>曳萩箔譜妬</summary>
    private IEnumerator OnClickTask(GameObject component)
    {
        string component_name = component.name;
        // 屎海選器
        if (component_name == "AllScrollForwardButton")
        {
            // Only the accept-all button reacts; clicks on any other child do nothing here.
            yield return AllAcceptTask((text, success, pet_get) =>
            {
                m_CDRewardBag.gameObject.SetActive(false);
                gameObject.SetActive(false);

                // 了篇
                ChallengeDungeonRewardAllAcceptWindow.Create((res) =>
                {
                    if (res == GameConstants.WindowResult.RETURN)
                    {
                        // RETURN destroys the bag window and leaves this window inactive. Any
                        // other result shows both windows again and reloads them.
                        m_CDRewardBag.DestroyObj();
                    }
                    else
                    {
                        m_CDRewardBag.gameObject.SetActive(true);
                        gameObject.SetActive(true);
                        StartCoroutine(m_CDRewardBag.Init());
                        StartCoroutine(InfoUpdate());
                    }
                }, text, success, pet_get);
            });
        }
    }
    
    /// <summary>鯉軟呪弌函velocity</summary>
    public List<GameObject> GetFocusObjList()
    {
        // Focus order is every pooled bar, including hidden ones, then the page-control objects,
        // then the accept-all button.
        List<GameObject> objs = new List<GameObject>();
        
        foreach(var bar in m_BarList)
        {
            objs.Add(bar.gameObject);
        }

        objs.AddRange(m_BarPageCtrl.GetFocusObjList());
        objs.Add(m_AcceptButtonObj);

        return objs;
    }
}
