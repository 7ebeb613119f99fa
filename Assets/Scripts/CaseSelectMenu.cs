/*
 * Shows a menu where the player picks the crystal case screen or the element case screen. It is
 * opened either for an NPC number or from the main menu, and the main-menu form takes a callback.
 * Awake fills the labels from the string table, sets up vertical focus and hides the help button
 * unless help content is found. The first handled click locks out further clicks, hides this
 * panel's children and opens the chosen case screen. Update then closes this menu once that screen
 * is gone, and OnDestroy tears down any remaining screen and runs the callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ選択メニュー.
/// </summary>
public class CaseSelectMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_titleLabel;

    [SerializeField]
    private UILabel m_crystaCaseButtonLabel;

    [SerializeField]
    private UILabel m_elementCaseButtonLabel;

    [SerializeField]
    private UILabel m_closeButtonLabel;

    [SerializeField]
    private GameObject m_helpBookButton;

    /// <summary>
    /// Set by the first handled click and blocks later ones; while it is set, Update closes this
    /// menu as soon as m_caseMenuObj is null or destroyed.
    /// </summary>
    private bool m_isClick = false;
    /// <summary>
    /// Zero or negative selects the main-menu variant of each case manager; a positive value is
    /// passed to their CreateNPC.
    /// </summary>
    private int m_npcNo;
    private GameObject m_caseMenuObj = null;
    /// <summary>
    /// Invoked from OnDestroy; only CreateMainMenu assigns it.
    /// </summary>
    private Action m_result = null;
    /// <summary>
    /// Stays null unless invite data for CaseFlame exists, is enabled and its help book id is
    /// found; null hides the help button.
    /// </summary>
    private HelpBookElement helpBookElement;

    public static CaseSelectMenu CreateNPC(int npcNo)
    {
        var parent = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Case/CaseSelectMenu");
        var clss = parent.GetComponent<CaseSelectMenu>();
        clss.m_npcNo = npcNo;
        return clss;
    }

    public static CaseSelectMenu CreateMainMenu(Action dst)
    {
        var parent = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefab/UI/Case/CaseSelectMenu");
        var clss = parent.GetComponent<CaseSelectMenu>();
        clss.m_npcNo = 0;
        clss.m_result = dst;
        return clss;
    }

    protected override void Awake()
    {
        base.Awake();
        m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CaseSelectMenu_WINDOW_TITLE);
        m_crystaCaseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CaseSelectMenu_CHOICE_CRYSTAL);
        m_elementCaseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CaseSelectMenu_CHOICE_ELEMENT);
        m_closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WORD_COMMON_STOP);
        m_isClick = false;
        m_caseMenuObj = null;
        SetFocus();

        //コンサルアイコン
        var data = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.CaseFlame);
        if(data != null && data.Value.isEnable)
        {
            helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(data.Value.help_book_id);
        }
        if(helpBookElement == null)
        {
            m_helpBookButton.SetActive(false);
        }
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_isClick)
        {
            return;
        }
        m_isClick = true;

        var name = component.name;
        if (name == "CrystalButton")
        {
            ClickCrystaCase();
        }
        else if (name == "ElementButton")
        {
            ClickElementCase();
        }
        else if (name == "CloseButton")
        {
            ClickClose();
        }
        else if(name == "HelpBookIcon")
        {
            // Clears the lock so the menu stays usable after the help content closes, and so
            // Update does not close the menu while help is shown.
            m_isClick = false;
            OnClickHelpBook();
        }
    }

    /// <summary>
    /// ガー☆コがわかる本コンテンツ表示.
    /// </summary>
    private void OnClickHelpBook()
    {
        if(helpBookElement == null)
        {
            return;
        }
        // Hides the whole panel while help is shown; the callback re-activates it.
        gameObject.SetActive(false);
        HelpContentExec.Create(result => { gameObject.SetActive(true); }, helpBookElement);
    }

    private void Update()
    {
        if (m_isClick)
        {
            // Unity's == reports a destroyed object as null, so closing the opened case screen
            // also closes this menu. After the Close button this just repeats Destroy.
            if (m_caseMenuObj == null)
            {
                ClickClose();
            }
        }
    }

    private void OnDestroy()
    {
        // Keeps the opened case screen from outliving this menu.
        if (m_caseMenuObj != null)
        {
            Destroy(m_caseMenuObj);
        }
        if (m_result != null)
        {
            m_result();
        }
    }

    public override void OnBackKey()
    {
        if (m_backKeyEnable)
        {
            ClickClose();
        }
    }

    /// <summary>
    /// Cleared once a case screen opens, so the back key stops closing this menu.
    /// </summary>
    private bool m_backKeyEnable = true;

    private void ClickCrystaCase()
    {
        // The children are never shown again, because this menu is destroyed when the case screen
        // goes away.
        CommonUtilBase.SetChildActiveRecursively(gameObject, false);
        m_backKeyEnable = false;
        if (m_npcNo <= 0)
        {
            m_caseMenuObj = CrystalCaseManager.CreateMainMenu().gameObject;
        }
        else
        {
            var caseManager = CrystalCaseManager.CreateNPC(m_npcNo);
            m_caseMenuObj = caseManager.gameObject;
        }
    }

    private void ClickElementCase()
    {
        CommonUtilBase.SetChildActiveRecursively(gameObject, false);
        m_backKeyEnable = false;
        if (m_npcNo <= 0)
        {
            m_caseMenuObj = ElementCaseManager.CreateMainMenu().gameObject;
        }
        else
        {
            var caseManager = ElementCaseManager.CreateNPC(m_npcNo);
            m_caseMenuObj = caseManager.gameObject;
        }
    }

    private void ClickClose()
    {
        Destroy(gameObject);
    }

    private void SetFocus()
    {
        var focusObjs = GetFocusObjList();
        UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.ONLY_VERTICAL, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        var focusObjs = new List<GameObject>();
        // Each label's parent is taken as its button; list order sets the vertical focus order:
        // crystal, element, close.
        focusObjs.Add(m_crystaCaseButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_elementCaseButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_closeButtonLabel.transform.parent.gameObject);
        return focusObjs;
    }
}
