/*
 * Runs the emotion list window. Awake builds a fixed pool of ten bar objects and the pad focus
 * map. Start waits for the static release-check flag, loads the player's cleared quests and
 * filters the emotion table into m_EmotionEleArray. UpdateBar then fills the pooled bars one page
 * at a time from that array. Selecting a bar shows its details and remembers the element, which
 * the shortcut buttons pass on. Closing by button or back key shows the main UI again, reports
 * Close through the callback from Create, and destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EmotionMenuExec : UiPanelControl
{
    [SerializeField]
    private UILabel		   				m_LeftTitleLabel;
    [SerializeField]
    private UILabel		   				m_RightTitleLabel;
    [SerializeField]
    private UILabel		   				m_CloseButtonLabel;
    [SerializeField]
    private UILabel                     m_ShortcutButtonLabel;
    [SerializeField]
    private UILabel                     m_EmoShortCutButtonLabel;
    [SerializeField]
    private ScrollBarPanel_lambda       m_ScrollBarPanel;
    [SerializeField]
    private BarPageControl              m_BarPageCtrl;
    /// <summary>
    /// Emotions that passed the filter in Start; it is assigned only after the quest list request,
    /// and UpdateBar indexes it page by page.
    /// </summary>
    private EmotionElement[]			m_EmotionEleArray;
    /// <summary>
    /// Pool of MAX_BAR_COUNT bars that is reused for every page; only their Element data and active
    /// state change.
    /// </summary>
    private List<EmotionBar>			m_BarList = null;
    private GameObject                  m_BarPrefab;
    [SerializeField]
    private UILabel                     m_EmotionNameLabel;
    [SerializeField]
    private UISprite                    m_EmotionTexture;
    [SerializeField]
    private ItemDescPanel               m_DescPanel;
    /// <summary>
    /// m_SelectBar is the highlighted pooled object, while m_SelectElement is the data behind it;
    /// UpdateBar compares emotion_no against m_SelectElement to re-light a bar when the same
    /// emotion reappears on another page.
    /// </summary>
    private EmotionBar					m_SelectBar;
    private EmotionElement              m_SelectElement;
    /// <summary>
    /// Quest ids returned by the quest clear list request, used to gate emotions that have a
    /// clear_quest.
    /// </summary>
    private HashSet<int>                m_QuestClearNoList;
    private UIFocusableComponent        m_FocusCom;
    private Action<GameConstants.WindowResult>  m_Result;
    /// <summary>
    /// Static, so it is shared by every instance: EmotionReleaseCheckTask clears and sets it, and
    /// Start waits on it before loading data.
    /// </summary>
    private static bool isCheckdEmotionRelease { get; set; }
    /// <summary>
    /// Both the page size and the number of pooled bars.
    /// </summary>
    readonly int MAX_BAR_COUNT = 10;

    /*ヘルプブックボタン*/
    [SerializeField]
    private GameObject m_helpBookButton;
    /*ヘルブックエレメント*/

    HelpBookElement helpBookElement = null;

    /// <summary>
    /// Loads the window prefab and stores the callback; the callback is invoked with Close when the
    /// window is closed by button or back key.
    /// </summary>
    public static EmotionMenuExec Create(Action<GameConstants.WindowResult> result) {
        var window = CommonApiBase.CreateUi("UiPrefab/MyRoom/MyRoom_EmotionMenu", "MyRoom_EmotionMenu_ShapeShift").GetComponent<EmotionMenuExec>();

        window.m_Result = result;

        return window;
    }

    /// <summary>
    /// When m_FocusCom.CurAxis is true, the bar matching the focused object takes over the
    /// highlight and the detail display, so pad movement updates the details without a click.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();

        if (null != m_FocusCom)
        {
            if (m_FocusCom.CurAxis) 
            {
                foreach (var bar in m_BarList)
                {
                    if (m_FocusCom.selectedObject == bar.gameObject)
                    {
                        // The previous highlight is cleared when the matching bar is found, so
                        // only the matching bar ends up lit.
                        if (null != m_SelectBar)
                        {
                            m_SelectBar.ChangeColor(false);
                        }
                        m_SelectBar = bar;
                        DetailUpdate(bar.Element);
                        bar.ChangeColor(true);
                    }
                }
            }
        }
    }
	
    /// <summary>
    /// CreateBar must run before SetFocus, because the focus list and links read m_BarList[0] and
    /// the last bar. m_QuestClearNoList is also created here so that Start can fill it.
    /// </summary>
    override protected void Awake()
    {
        UIManager.MainUIVisible = false;

        base.Awake();

        m_BarPrefab = (GameObject)Resources.Load<GameObject>("Ui/prefab/MyRoom/MyRoom_EmotionMenu_ShapeShift/EmotionButtonParts");
        //UI上のタイトルを変更
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.signS);
        m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.emotionS);
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.retrunS);        // return
        m_ShortcutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.shortcutOpenS);//ショートカット開く
        m_EmoShortCutButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.emoticonShortCutSoundS);//エモーションショートカット

        m_BarList = new List<EmotionBar>();

        CreateBar();
        // A page change refills the bars from the new page and resets the scroll position.
        m_BarPageCtrl.UpdateFunc = (int page) =>
        {
            UpdateBar(true);
        };

        m_ScrollBarPanel.BarClickFunc = (GameObject bar) => 
        {
            ClickBar(bar, true);
        };

        //インビテーション
        var data = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.EmotionListWindow);


        //インビテーションのデータがあるかどうか
        if (data != null && data.Value.isEnable)
        {
            //ヘルブックデータを取得
            helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(data.Value.help_book_id);
        }

        // The help button stays visible only when enabled invite data exists and its help book id
        // resolves to an element.
        if (helpBookElement == null)
        {
           //ヘルプボタンを非表示にする
           m_helpBookButton.SetActive(false);
        }

        m_QuestClearNoList = new HashSet<int>();

		SetFocus();
    }

    System.Collections.IEnumerator Start()
    {
        CommonUtilBase.CreateConnectDialog();
        // Start waits here until EmotionReleaseCheckTask has finished, so the released flags are
        // settled before filtering.
        if (isCheckdEmotionRelease == false)
        {
            yield return new WaitUntil(() => EmotionMenuExec.isCheckdEmotionRelease);
        }

                var request = CommonApi.QuestClearListStart(arg1 =>
                {
                    // Quest ids are added only on SUCCESS; on any other result the set stays
                    // empty, so every emotion gated by a quest is filtered out below.
                    if (arg1.result == ServerApiResult.SUCCESS)
                    {
                        var infos = arg1.infoS;
                        for (var index = 0; index < infos.Length; ++index)
                        {
                            var info = infos[index];
                            m_QuestClearNoList.Add(info.quest_id);
                        }
                    }
                });
                yield return request;

        EmotionElement[] emotionArray = GlobalResources.GLOBAL_RESOURCES.emotionData.elements;

        var list = new List<EmotionElement>();
        {
            ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("Emotion_DefaultRelease_ElementNo");
            // When the constant is missing, -1 is used, so no emotion is treated as the default
            // one.
            int defaultEmotionNo = ((element != null) ? int.Parse(element.value[0]) : -1);
            foreach (var it in emotionArray)
            {
                // In debug mode, or for the default emotion, the checks are skipped. Otherwise an
                // emotion needs released to be true, and if clear_quest is nonzero that quest must
                // be in the cleared set. For example, released with clear_quest 0 is shown, but
                // clear_quest 5 is skipped when 5 was not returned.
                if (!GlobalResources.GLOBAL_RESOURCES.emotionData.IsDebugEmotionMode && defaultEmotionNo != it.emotion_no)
                {
                    if (it.released == false)
                    {
                        continue;
                    }

                    if (it.clear_quest != 0 && !m_QuestClearNoList.Contains(it.clear_quest))
                    {
                        continue;
                    }
                }

                list.Add(it);
            }
        }
        //ユーザリリース判定を通過した分だけでバックアップを作成する
        m_EmotionEleArray = list.ToArray();

        // The page count is based on the filtered length, not the full emotion table.
        m_BarPageCtrl.CalcMaxPage(m_EmotionEleArray.Length, MAX_BAR_COUNT);
        m_BarPageCtrl.NowPage = 1;
        UpdateBar(true);

        // Selects the first bar on load with isButtonFocus false, so focus stays on the bar
        // instead of jumping to the shortcut button.
        if (m_BarList.Count > 0)
        {
            ClickBar(m_BarList[0].gameObject, false);
            m_FocusCom.SelectObject(m_BarList[0].gameObject, false);
        }

        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// When the Emotion_ReleaseCheck constant's first value is 1, the flag is cleared and the
    /// account emotion request passes each returned id to IsReleaseCheck. In every other case the
    /// flag is set at once, which releases any Start waiting on it.
    /// </summary>
    public static System.Collections.IEnumerator EmotionReleaseCheckTask()
    {
        ConstElement element = GlobalResources.GLOBAL_RESOURCES.constData.Find("Emotion_ReleaseCheck");
        if (element != null && int.Parse(element.value[0]) == 1)
        {
            isCheckdEmotionRelease = false;
            //ユーザーリリース判定をする
            yield return CommonApi.AccountEmotionListRequestPacket(emotionId =>
            {
                GlobalResources.GLOBAL_RESOURCES.emotionData.IsReleaseCheck(emotionId);
            });
        }
        isCheckdEmotionRelease = true;
    }

    /// <summary>
    /// Instantiates ten hidden bars under the scroll panel's root. It gives each bar the panel's
    /// draggable panel so dragging a bar scrolls the list, registers each with the panel, and then
    /// lays them out once.
    /// </summary>
    private void CreateBar()
    {
        EmotionBar bar = null;

        for (int loop = 0; loop < MAX_BAR_COUNT; loop++)
        {
            bar = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<EmotionBar>();
            m_BarList.Add(bar);
            bar.gameObject.SetActive(false);

            UIDragPanelContents draggable = bar.gameObject.GetComponent<UIDragPanelContents>();
            draggable.draggablePanel = m_ScrollBarPanel.draggablePanel;
            m_ScrollBarPanel.AddBar(bar.gameObject);
        }
        m_ScrollBarPanel.BarRoot.Reposition();
    }

    /// <summary>
    /// Fills the bars for the current page. Page 3 gives a base of (3-1)*10 = 20, so the bars show
    /// elements 20 to 29; with 23 elements, bars 0 to 2 are filled, bars 3 to 9 are hidden, and
    /// lastBarNo ends at 2.
    /// </summary>
    private void UpdateBar(bool isScrollReset)
    {
        Shortcut shortcutData = ShortCutManager.m_inst.myCharaShortcut;
        //ページの先頭を表示始めはZERO
        int arrayBasePoint = ((m_BarPageCtrl.NowPage - 1) * MAX_BAR_COUNT);

        int lastBarNo = -1;
        int barNo = 0;
        for (barNo = 0; barNo < MAX_BAR_COUNT; barNo++)
        {
            int DataNum = arrayBasePoint + barNo;
            if (DataNum >= m_EmotionEleArray.Length)
            {
                break;
            }
            m_BarList[barNo].gameObject.SetActive(true);
            m_BarList[barNo].Element = m_EmotionEleArray[DataNum];
            // The shortcut mark is read from the player's current shortcut data each refresh,
            // which is why the registration callbacks call UpdateBar.
            m_BarList[barNo].IsShortcutRegist = shortcutData.IsShortCut(m_EmotionEleArray[DataNum]);

            if (m_SelectElement != null && m_SelectElement.emotion_no == m_EmotionEleArray[DataNum].emotion_no)
            {
                m_BarList[barNo].ChangeColor(true);
            }
            else
            {
                m_BarList[barNo].ChangeColor(false);
            }

            lastBarNo = barNo;
        }

        // barNo continues from where the fill loop stopped, so only the unused bars are hidden.
        for (; barNo < MAX_BAR_COUNT; barNo++)
        {
            m_BarList[barNo].gameObject.SetActive(false);
        }

        if (isScrollReset)
        {
            m_ScrollBarPanel.ScrollReset();
        }

        // Points the DOWN link of the three page control objects at the last visible bar. This is
        // skipped when the page is empty (lastBarNo is -1) or before GetFocusObjList has filled
        // bar_pagectrl_list.
        if (null != m_FocusCom && bar_pagectrl_list != null && lastBarNo >= 0)
        {
            var listBar = m_BarList[lastBarNo].gameObject;
            m_FocusCom.UpdateItemLinkElem(bar_pagectrl_list[0], UIFocusableComponent.PadInputDir.DOWN, listBar);
            m_FocusCom.UpdateItemLinkElem(bar_pagectrl_list[1], UIFocusableComponent.PadInputDir.DOWN, listBar);
            m_FocusCom.UpdateItemLinkElem(bar_pagectrl_list[2], UIFocusableComponent.PadInputDir.DOWN, listBar);
        }
    }

    /// <summary>
    /// Moves the highlight to the clicked bar and shows its details. When isButtonFocus is true, as
    /// for clicks from the scroll panel, focus then moves to the shortcut button's parent object.
    /// </summary>
    private void ClickBar(GameObject barObject, bool isButtonFocus)
    {
        EmotionBar bar = barObject.GetComponent<EmotionBar>();

        DetailUpdate(bar.Element);
     
        if (null != m_SelectBar)
        {
            m_SelectBar.ChangeColor(false);
        }
        bar.ChangeColor(true);
        m_SelectBar = bar;

        if (isButtonFocus && null != m_FocusCom)
        {          
            m_FocusCom.SelectObject(m_ShortcutButtonLabel.transform.parent.gameObject, false);
        }      
    }

    public void DetailUpdate(EmotionElement ele)
    {
        m_SelectElement = ele;

        m_EmotionNameLabel.text = ele.emotion_name;
        m_EmotionTexture.atlas = AtlasResources.inst.emotion_atlas1;
        m_EmotionTexture.spriteName = ele.iconPath;
        m_DescPanel.DescText = ele.emotion_Description;
    }

    /// <summary>
    /// Dispatches on the clicked object's name. Both shortcut buttons hide this window while the
    /// registration window is open. Their callback shows it again and refreshes the bars without a
    /// scroll reset, so the shortcut marks update in place. The two buttons differ only in
    /// ShortcutMode.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string component_name = component.name;

        if (null == component_name) 
        {
            return;
        }

        if (component_name == "shortcut_button")
        {
            ShortCutRegistExec.Create<EmotionElement>((bool res) =>
            {
                gameObject.SetActive(true);
                UpdateBar(false);
            }, m_SelectElement, ShortcutKind.Emotion, ShortcutMode.Normal);
            gameObject.SetActive(false);
        }
        else if (component_name == "emoticon_shortcut_button")
        {
            ShortCutRegistExec.Create<EmotionElement>((bool res) =>
            {
                gameObject.SetActive(true);
                UpdateBar(false);
            }, m_SelectElement, ShortcutKind.Emotion, ShortcutMode.Emotion);
            gameObject.SetActive(false);
        }
        else if (component_name == "_closeBtn")
        {
            // Same close sequence as OnBackKey: the main UI is made visible again before the
            // callback, and the window is destroyed last.
            UIManager.MainUIVisible = true;
            m_Result(GameConstants.WindowResult.Close);
            Destroy(gameObject);
        }
        else if (component_name == "help_button")
        {
            OnClickHelpBook();
        }
    }

    /*ヘルプブックのウィンドウを開く*/
    void OnClickHelpBook(){
        
        //ヘルブックエレメントが設定されていない時は処理しない
        if(helpBookElement == null){
            return;
        }

        // The window is hidden while the help content is open and shown again from its callback.
        gameObject.SetActive(false);

        /*ヘルプウィンドに入れる処理*/
        HelpContentExec.Create(res =>
        {
            gameObject.SetActive(true);
        }, helpBookElement);
    }

    public override void OnBackKey()
    {
        // The back key does nothing while an overlay panel exists, so it closes only the topmost
        // UI.
        if (OverlayUiPanelControl.isExist)
        {
            return;
        }

        UIManager.MainUIVisible = true;
        m_Result(GameConstants.WindowResult.Close);
        Destroy(gameObject);
    }

    /// <summary>
    /// フォーカス設定
    /// </summary>
    private void SetFocus()
    {
        GameObject upLR = null;
        {
            // The ignore condition returns true for any object whose index in the focus list is at
            // least the bar count, which means anything that is not a bar, because bars are added
            // first. With ten bars, the close button at index 10 is ignored for default movement.
            // An object not in the list gives IndexOf -1, so it is not ignored.
            List<GameObject> _focusList = GetFocusObjList();
            m_FocusCom = UIFocusableComponent.CreateAndSetFocus(_focusList.ToArray(), UIFocusableComponent.OperationMode.MOUSE, gameObject);
            m_FocusCom.defaultMoveIgnoreCond = (_selobj) =>
            {
                if (m_BarList.Count <= _focusList.IndexOf(_selobj))
                {
                    return true;
                }
                return false;
            };
        }
        m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.gameObject);
        // The explicit links for the first and last bars, the page controls and the buttons rely
        // on m_BarList being filled and on bar_pagectrl_list holding at least three entries.
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_BarList[0].gameObject, m_CloseButtonLabel.transform.parent.gameObject, null, null, null));
        upLR = m_BarList[m_BarList.Count - 1].gameObject;

        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(upLR, null, bar_pagectrl_list[0], null, null));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar_pagectrl_list[1], upLR, m_CloseButtonLabel.transform.parent.gameObject, bar_pagectrl_list[2], bar_pagectrl_list[0]));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar_pagectrl_list[0], upLR, m_CloseButtonLabel.transform.parent.gameObject, bar_pagectrl_list[1], null));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(bar_pagectrl_list[2], upLR, m_CloseButtonLabel.transform.parent.gameObject, m_ShortcutButtonLabel.transform.parent.gameObject, bar_pagectrl_list[1]));

        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_CloseButtonLabel.transform.parent.gameObject, bar_pagectrl_list[0], m_BarList[0].gameObject, m_ShortcutButtonLabel.transform.parent.gameObject, m_EmoShortCutButtonLabel.transform.parent.gameObject));

        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_ShortcutButtonLabel.transform.parent.gameObject, null, null, m_EmoShortCutButtonLabel.transform.parent.gameObject, m_CloseButtonLabel.transform.parent.gameObject));
        m_FocusCom.AddItemLinkElem(new UIFocusableItemLinkElem(m_EmoShortCutButtonLabel.transform.parent.gameObject, null, null, m_CloseButtonLabel.transform.parent.gameObject, m_ShortcutButtonLabel.transform.parent.gameObject));

        // Left and right movement then comes only from the explicit links registered above.
        m_FocusCom.disableDefaultLRMove = true;
    }

    /// <summary>
    /// Filled by GetFocusObjList during SetFocus; SetFocus and UpdateBar read its entries 0 to 2.
    /// </summary>
    private List<GameObject> bar_pagectrl_list = null;
    private List<GameObject> GetFocusObjList()
    {
        
        // The bars must come first in this list, because the ignore condition in SetFocus
        // identifies bars by their index being below m_BarList.Count.
        List<GameObject> _focuslist = new List<GameObject>();

        foreach(var bar in m_BarList)
        {
            _focuslist.Add(bar.gameObject);
        }

        bar_pagectrl_list = m_BarPageCtrl.GetFocusObjList();

        _focuslist.Add(m_CloseButtonLabel.transform.parent.gameObject);
        _focuslist.AddRange(m_DescPanel.GetFocusObjList());
        _focuslist.Add(m_ShortcutButtonLabel.transform.parent.gameObject);
        _focuslist.AddRange(bar_pagectrl_list);
        _focuslist.Add(m_EmoShortCutButtonLabel.transform.parent.gameObject);

        return _focuslist;
    }
}
