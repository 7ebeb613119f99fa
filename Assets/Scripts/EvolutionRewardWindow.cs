/*
 * Shows a paged list of the items held in the evolution inventory, ten bars per page, beside the
 * EvolutionBagWindow passed to Create. InfoUpdate fetches the bags from the server, recomputes the
 * page count, clamps the current page and rebuilds the visible bars through CreateExec. The page
 * buttons and the page input go through PageUpdate, which rebuilds only the slice for the chosen
 * page. Selecting a bar opens a count window, while the all-accept button moves every listed item
 * out one request at a time and then shows a summary window. After either kind of receipt both
 * windows are reloaded, and the combined focus list is handed to the bag window's focus component.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EvolutionRewardWindow : UiPanelControl
{
    [SerializeField] private UILabel m_TitleLabel;
    [SerializeField] private UILabel m_TextLabel;
    [SerializeField] private UILabel m_PageLabel;
    [SerializeField] private UILabel m_AllAcceptButtonLabel;

    //　ページ番号入力
    [SerializeField] private InputCheck m_PageInput;
    //　一括受け取りボタン
    [SerializeField] private GameObject m_AllAcceptButtonObj;
    [SerializeField] private UISprite m_AllAcceptButtonBack;
    //　アイテムリスト親GameObject.
    [SerializeField] private UIGrid m_Grid;
    [SerializeField] private UIDraggablePanel m_DraggablePanel;

    /// <summary>
    /// Holds every bar currently under the grid, including the off-mode placeholder shown when the
    /// list is empty, so DeleteBar can destroy all of them before a rebuild.
    /// </summary>
    private List<ItemInfoBar> m_BarList;        // item生成済み情報保持用
    private UnityEngine.GameObject m_BarPrefab; // アイテムバーPrefab

    private SpringPosition m_SpringPos;

    private EvolutionBagWindow m_EvolutionBag;

    /// <summary>
    /// Name the bars use to call back into this GameObject; it must match SelectExec, which is
    /// private and reached only through this name.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = "SelectExec";
    private readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15, 0f, -1f);
    private readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 480f, 400f);
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(81, 81, 81, 255);
    /// <summary>
    /// Bars per page: with 23 bags, page 1 holds indices 0-9, page 2 holds 10-19 and page 3 holds
    /// 20-22.
    /// </summary>
    private readonly int MAX_BAR_COUNT = 10;

    private int m_PageMax = 1;
    /// <summary>
    /// One-based and kept across InfoUpdate calls, so a refresh stays on the same page unless that
    /// page no longer exists.
    /// </summary>
    private int m_NumPage = 1;

    private InventoryListResponsePacket.Bag[] m_Bags;

    public static EvolutionRewardWindow Create(EvolutionBagWindow bag)
    {
        var Window = CommonApiBase.CreateUi("ui", "EvolutionRewardWindow").GetComponent<EvolutionRewardWindow>();
        // Create assigns the bag window right after instantiation; Start, and so the first
        // InfoUpdate, which reads m_EvolutionBag in UpdateFocusList, runs later.
        Window.m_EvolutionBag = bag;
        return Window;
    }

    protected override void Awake()
    {
        base.Awake();

        m_BarPrefab = Resources.Load("UiPrefabs/ChatWindow/ItemInfoBar") as GameObject;
        m_BarList = new List<ItemInfoBar>();

        m_TitleLabel.text = StringTable.GetStringTable((StringTable.TableData)2948);
        m_TextLabel.text = StringTable.GetStringTable((StringTable.TableData)2955);
        m_AllAcceptButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3727);

        // Keeps y and z but sets x to half the UI root width minus 265; a width of 1280 gives x =
        // 375.
        var prev_pos = this.transform.localPosition;
        this.transform.localPosition = new Vector3(
            GameSystem.UIRootWidth * 0.5f - 265f,
            prev_pos.y,
            prev_pos.z);
    }

    private IEnumerator Start()
    {
        yield return StartCoroutine(InfoUpdate());
    }

    public Coroutine infoUpdate()
    {
        return StartCoroutine(InfoUpdate());
    }

    private IEnumerator InfoUpdate()
    {
        // The old bars are removed before the request, so none remain on screen while the fetch is
        // pending.
        DeleteBar();

        // m_Bags is set only inside this callback, and the code after the yield reads its Length.
        yield return CommonApi.ListupSubBagStart((in_bags, cap) =>
        {
            m_Bags = in_bags;
        }, InventoryType.EVOLUTION);

         //表示する最大ページ数取得
        m_PageMax = m_Bags.Length / MAX_BAR_COUNT;

        //端数のアイテムがあった時、ページ数を増やす.
        if (m_Bags.Length % MAX_BAR_COUNT > 0)
        {
            m_PageMax++;
        }
        //ページ数は最低1ページ.
        if (m_PageMax == 0)
        {
            m_PageMax++;
        }
        // Clamps the remembered page after items have been received: on page 3, if the count drops
        // from 23 to 15, m_PageMax becomes 2 and the view moves to page 2.
        if (m_NumPage > m_PageMax)
        {
            m_NumPage = m_PageMax;
        }

        PageLabelUpdate();

        // 受け取れるアイテムがあるとき
        if (m_Bags.Length > 0)
        {
            // 青色化
            m_AllAcceptButtonBack.color = Color.white;
            m_AllAcceptButtonObj.GetComponent<Collider>().enabled = true;

            // アイテムバーを生成
            CreateExec();
        }
        else
        {
            // 暗色化
            m_AllAcceptButtonBack.color = OFF_BUTTON_COLOR;
            m_AllAcceptButtonLabel.color = OFF_BUTTON_COLOR;
            m_AllAcceptButtonObj.GetComponent<Collider>().enabled = false;

            // With no items, a single off-mode bar is added to m_BarList so that the next
            // DeleteBar removes it as well.
            var Bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_Grid.transform);
            ItemInfoBar bar = Bar.GetComponent<ItemInfoBar>();
            bar.SetOffMode();
            m_BarList.Add(bar);
            m_Grid.Reposition();
        }

        // Runs in both branches after the bars exist, so the focus list includes the new bars.
        UpdateFocusList();
    }

    private void CreateExec()
    {
        DeleteBar();

        // Starts at (page-1)*10; length_count is the number of bags from that index to the end,
        // capped at 10. For 23 bags on page 3, i starts at 20 and length_count is 3, so i runs 20
        // to 22.
        for (int i = (m_NumPage - 1) * MAX_BAR_COUNT, length_count = m_Bags.Length - i; 
            i < (m_NumPage - 1) * MAX_BAR_COUNT + (length_count > MAX_BAR_COUNT ? MAX_BAR_COUNT : length_count); i++ )
        {
            var Bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_Grid.transform);
            // A failed bar creation skips that bag, and the page then shows fewer bars.
            if (Bar == null)
            {
                continue;
            }
            // The added UIDragPanelContents lets drags on the bar scroll the shared draggable
            // panel.
            UIDragPanelContents drag_panel_contents = Bar.AddComponent<UIDragPanelContents>();
            drag_panel_contents.draggablePanel = m_DraggablePanel;
            ItemInfoBar bar = Bar.GetComponent<ItemInfoBar>();
            bar.WindowHalfSize = 200f;

            bar.SetBag(m_Bags[i]);
            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(m_Bags[i].itemNo);
            bar.SetEventReceiver(gameObject, SELECT_METHOD_NAME);
            bar.SetLabel(ele.jpName, string.Empty);

            bar.SetEquipMark(false, string.Empty, Color.white, Color.white);

            m_BarList.Add(bar);
        }
        m_Grid.Reposition();
    }

    private void DeleteBar()
    {
        if (m_BarList != null)
        {
            for (int i = 0; i < m_BarList.Count; i++)
            {
                // DestroyImmediate removes the bars within this call, before any new bars are
                // created and the grid is repositioned.
                DestroyImmediate(m_BarList[i].gameObject);
            }
            m_BarList.Clear();
        }
    }

    //Select時の通知をうけとる
    private void SelectExec(InventoryListResponsePacket.Bag bag)
    {
        // Bags without a positive itemUniqueNo are ignored.
        if(bag.itemUniqueNo > 0)
        {
            // Both windows stay hidden while the count window is open and reappear whatever its
            // result; only an OK result reloads the bag window and this list.
            CommonUtilBase.SetActiveRecursively(m_EvolutionBag.gameObject, false);
            CommonUtilBase.SetActiveRecursively(gameObject, false);
            EvolutionRewardItemCountWindow.Create((res) =>
            {
                CommonUtilBase.SetActiveRecursively(m_EvolutionBag.gameObject, true);
                CommonUtilBase.SetActiveRecursively(gameObject, true);
                if (res == GameConstants.WindowResult.OK)
                {
                    StartCoroutine(m_EvolutionBag.Init());
                    StartCoroutine(InfoUpdate());
                }
            }, bag);
        }
    }

    // ページ表示更新.
    private void PageLabelUpdate()
    {
        // A prefix string followed by current/max, for example 2/3.
        m_PageLabel.text = StringTable.GetStringTable((StringTable.TableData)208) + m_NumPage + "/" + m_PageMax;

        m_PageInput.text = m_NumPage.ToString();
    }

    /// @fn    DraggablePanelReset
    /// @brief ドラッグパネルの位置と表示範囲を初期化
    public void DraggablePanelReset()
    {
        // Returns the panel to its default offset and clip range, so a new page does not open at
        // the previous page's scroll position.
        m_DraggablePanel.transform.localPosition = DEFAULT_PANEL_POS;
        m_DraggablePanel.panel.clipRange = DEFAULT_PANEL_CLIPRANGE;
    }

    private void PageUpdate(int in_page)
    {
        // With a single page nothing changes, so the page buttons and the submitted input have no
        // effect.
        if(m_PageMax <= 1)
        {
            return;
        }

        int page_buff = in_page;
        // Clamps to 1..m_PageMax: on page 1, PageDownButton passes 0, which becomes 1, and the
        // page is still rebuilt.
        if (page_buff < 1)
        {
            page_buff = 1;
        }
        if (page_buff > m_PageMax)
        {
            page_buff = m_PageMax;
        }
        m_NumPage = page_buff;

        DraggablePanelReset();

        // The SpringPosition is looked up once and then disabled on each page change, so a running
        // spring cannot move the panel away from the reset position.
        if (m_SpringPos == null)
        {
            m_SpringPos = m_DraggablePanel.GetComponent<SpringPosition>();
        }
        if(m_SpringPos != null)
        {
            m_SpringPos.enabled = false;
        }

        CreateExec();
        PageLabelUpdate();
    }

    /// @fn    OnChildClick
    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by GameObject name, so renaming them breaks paging and
        // all-accept.
        var name = component.name;
        if (name != null)
        {
            if (name.Equals("PageDownButton"))
            {
                PageUpdate(m_NumPage - 1);
            }
            else if (name.Equals("PageUpButton"))
            {
                PageUpdate(m_NumPage + 1);
            }
            else if (name.Equals("AllButton"))
            {
                StartCoroutine(OnClickTask(component));
            }
        }
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        if (component.name.Equals("AllButton") == true)
        {
            // The callback receives the summary text, whether every move succeeded and whether a
            // pet was among the items. It hides both windows and opens the summary window; an OK
            // result shows and reloads them, and any other result destroys the bag window through
            // DestroyObj.
            yield return StartCoroutine(AllAcceptTask((text, success, pet_get) => 
            {
                this.gameObject.SetActive(false);
                m_EvolutionBag.gameObject.SetActive(false);
                ChallengeDungeonRewardAllAcceptWindow.Create((res) =>
                {
                    if (res == GameConstants.WindowResult.OK)
                    {
                        m_EvolutionBag.gameObject.SetActive(true);
                        this.gameObject.SetActive(true);

                        StartCoroutine(m_EvolutionBag.Init());
                        StartCoroutine(InfoUpdate());

                        return;
                    }
                    m_EvolutionBag.DestroyObj();
                }, text, success, pet_get);
            }));
        }
    }

    private IEnumerator AllAcceptTask(System.Action<string ,bool, bool> res)
    {
        CommonUtilBase.CreateConnectDialog();

        string all_success_flavor_text = string.Empty;
        string all_fail_flavor_text = string.Empty;

        var success_count = 0;
        var all_message_count = 0;
        bool pet_get = false;
      
        // Bags with no item number or a zero count are skipped and do not add to the message
        // count.
        foreach (var item in m_Bags)
        {
            if (item.itemNo <= 0)
            {
                continue;
            }
            if (item.itemCount <= 0)
            {
                continue;
            }

            // Starts as a failure value, so a move whose callback never sets it counts as failed.
            ServerApiResult s_res = ServerApiResult.CONNECT_API_INNER_FAILURE;

            CommonUtilBase.CreateConnectDialog();
            yield return CommonApi.MoveFromGarageStart((result) => { s_res = result; }, InventoryType.EVOLUTION, item.itemUniqueNo, item.itemCount);
            // The connect dialog is shown for every item's move and removed after it; with nothing
            // moved, the one created above is removed after the loop.
            CommonUtilBase.DeleteConnectDialog();

            ItemElement ele = GlobalResources.GLOBAL_RESOURCES.itemData.find(item.itemNo);
            // Counts every attempted move; a single failure makes the final result false.
            all_message_count += 1;

            string flavor_text = string.Empty;

            // Pet items get a partner message and set pet_get; other items report their name and
            // count.
            if (ele.isPet == true)
            {
                flavor_text = ele.jpName + "をパートナーにしました。" + Environment.NewLine;
                pet_get = true;
            }
            else
            {
                flavor_text = ele.jpName + " × " + item.itemCount + 
                    "個が設置場所に移動されました。" + Environment.NewLine;
            }

            if(s_res == ServerApiResult.RESULT_OK)
            {
                // Only successful moves update the quest info panel with the item and its count.
                QuestInfoPanelManager.Instance.SetTargetItemInfo(ele.itemNo, item.itemCount);
                QuestInfoPanelManager.Instance.UpdateLabelText();
                all_success_flavor_text = all_success_flavor_text + flavor_text;
                success_count += 1;
            }
            else
            {
                all_fail_flavor_text = all_fail_flavor_text + flavor_text;
            }
        }
        // With 3 moves attempted and 2 succeeded, 3 > 2, so only the failed items' text is passed,
        // with false. If every move succeeds, or none was attempted (0 and 0), the success text is
        // passed with true.
        if (all_message_count > success_count)
        {
            res(all_fail_flavor_text, false, pet_get);
        }
        else
        {
            res(all_success_flavor_text, true, pet_get);
        }
        CommonUtilBase.DeleteConnectDialog();
    }

    ///@fn    OnChildSubmit
    ///@brief 項目選択時どうする処理
    public override void OnChildSubmit(GameObject component)
    {
        if (component.name.Equals("PageInput") == true)
        {
            // The typed text is converted with bounds 1 and m_PageMax and written back to the
            // input before PageUpdate rebuilds the page.
            m_NumPage = CommonUtilBase.StringToInt(1, m_PageMax, m_PageInput.text);
            m_PageInput.text = m_NumPage.ToString();

            PageUpdate(m_NumPage);
        }
    }

    private void UpdateFocusList()
    {
        List<GameObject> l = new List<GameObject>();
        // The bag window's focus objects come first, followed by this window's; SetParts receives
        // the combined list.
        l.AddRange(m_EvolutionBag.GetFocusObjList());
        l.AddRange(GetFocusObjList());
        m_EvolutionBag.m_FocusCom.SetParts(l, true);
    }

    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> l = new List<GameObject>();

        // Bars come first, followed by the texture child, the page input and PageUpButton; both
        // children are looked up by name on each call.
        foreach (var item in m_BarList)
        {
            l.Add(item.gameObject);
        }
        l.Add(this.transform.Find("texture").gameObject);

        l.Add(m_PageInput.gameObject);
        l.Add(this.transform.Find("PageUpButton").gameObject);


        return l;
    }
        
}
