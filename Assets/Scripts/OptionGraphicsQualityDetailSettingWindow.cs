/*
 * Shows a window where the player sets five graphics detail levels, each with its own button, and
 * hands the edited values back through a callback when the window closes. Create instantiates the
 * prefab and stores the callback and starting values. Start then fills in the labels, attaches
 * click handling to each button and sets up focus. Each click moves one field to its next level
 * and relabels its button. Return or the back key passes the current values to the callback and
 * destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionGraphicsQualityDetailSettingWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private GameObject m_PlayerButton;

    /// <summary>
    /// Name label and current-level label for the player row; the other Labels fields work the same
    /// way for their rows.
    /// </summary>
    [SerializeField]
    private Labels m_PlayerLabels;

    [SerializeField]
    private GameObject m_OPCButton;

    [SerializeField]
    private Labels m_OPCLabels;

    [SerializeField]
    private GameObject m_MapButton;

    [SerializeField]
    private Labels m_MapLabels;

    [SerializeField]
    private GameObject m_MonsterButton;

    [SerializeField]
    private Labels m_MonsterLabels;

    [SerializeField]
    private GameObject m_ImageButton;

    [SerializeField]
    private Labels m_ImageLabels;

    [SerializeField]
    private GameObject m_ReturnButton;

    [SerializeField]
    private UILabel m_ReturnButtonLabel;

    /// <summary>
    /// Called once from ClickReturnButton with the final values; it may be null, in which case the
    /// window just closes.
    /// </summary>
    private System.Action<GraphicsQualityDetailAccess.DetailElements> m_Result { get; set; }

    /// <summary>
    /// Working values that the click handlers change and that are passed to m_Result on close; the
    /// labels are built from it in Start.
    /// </summary>
    private GraphicsQualityDetailAccess.DetailElements m_Elements;

    /// <summary>
    /// Tells GetNextCategory which row was clicked, since rows step through levels differently.
    /// </summary>
    private enum BUTTON_ELEMENTS
    {
        PLAYER, OPC, MAP, MONSTER, IMAGE,
    }

    /// <summary>
    /// Both fields are set after the prefab is instantiated. That is early enough because Start,
    /// which reads m_Elements, runs later than Awake, on the first frame after creation. Returns
    /// the window's GameObject, not the component.
    /// </summary>
    public static GameObject Create(Action<GraphicsQualityDetailAccess.DetailElements> result, GraphicsQualityDetailAccess.DetailElements elements)
    {
        var ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, OPTION_WINDOW_PATH)
                .GetComponent<OptionGraphicsQualityDetailSettingWindow>();

        ui.m_Result = result;
        ui.m_Elements = elements;

        return ui.gameObject;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// The labels must be filled before focus is set up, and the buttons need their
    /// UiComponentControl before any click can be routed here.
    /// </summary>
    void Start()
    {
        SetTexts();
        SetButtonTexts();
        AddButtonPanelControl();

        SetFocus();
    }

    void SetTexts()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_TITLE);

        m_PlayerLabels.name.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_PLAYER);
        m_OPCLabels.name.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_OPC);
        m_MapLabels.name.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_MAP);
        m_MonsterLabels.name.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_MONSTER);
        m_ImageLabels.name.text = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_DETAIL_IMAGE);
    }

    void SetButtonTexts()
    {
        // Each button shows the level name of its current value; a value GetButtonText does not
        // map gives an empty label.
        m_PlayerLabels.button.text = GetButtonText(m_Elements.player);
        m_OPCLabels.button.text = GetButtonText(m_Elements.opc);
        m_MapLabels.button.text = GetButtonText(m_Elements.map);
        m_MonsterLabels.button.text = GetButtonText(m_Elements.monster);
        m_ImageLabels.button.text = GetButtonText(m_Elements.image);

        m_ReturnButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_RETURN);
    }

    void AddButtonPanelControl()
    {
        // Each added UiComponentControl gets this panel as panelControll, linking the button back
        // to this window. Calling this more than once would add a second component to each button.
        m_PlayerButton.AddComponent<UiComponentControl>().panelControll = this;
        m_OPCButton.AddComponent<UiComponentControl>().panelControll = this;
        m_MapButton.AddComponent<UiComponentControl>().panelControll = this;
        m_MonsterButton.AddComponent<UiComponentControl>().panelControll = this;
        m_ImageButton.AddComponent<UiComponentControl>().panelControll = this;

        m_ReturnButton.AddComponent<UiComponentControl>().panelControll = this;
    }

    /// <summary>
    /// Handlers are chosen by GameObject name, so these strings must match the names in the prefab
    /// hierarchy. A click on any other child is ignored.
    /// </summary>
    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        if (name == "PlayerButton")
        {
            ClickPlayerButton();
        }
        else if (name == "OPCButton")
        {
            ClickOPCButton();
        }
        else if (name == "MapButton")
        {
            ClickMapButton();
        }
        else if (name == "MonsterButton")
        {
            ClickMonsterButton();
        }
        else if (name == "ImageButton")
        {
            ClickImageButton();
        }
        else if (name == "ReturnButton")
        {
            ClickReturnButton();
        }
    }

    /// <summary>
    /// The back key behaves exactly like the Return button: it reports the values and closes the
    /// window.
    /// </summary>
    public override void OnBackKey()
    {
        ClickReturnButton();
    }

    void ClickPlayerButton()
    {
        // The field is updated first so that the label on the next line shows the new level.
        m_Elements.player = GetNextCategory(BUTTON_ELEMENTS.PLAYER, m_Elements.player);
        m_PlayerLabels.button.text = GetButtonText(m_Elements.player);
    }

    void ClickOPCButton()
    {
        m_Elements.opc = GetNextCategory(BUTTON_ELEMENTS.OPC, m_Elements.opc);
        m_OPCLabels.button.text = GetButtonText(m_Elements.opc);
    }

    void ClickMapButton()
    {
        m_Elements.map = GetNextCategory(BUTTON_ELEMENTS.MAP, m_Elements.map);
        m_MapLabels.button.text = GetButtonText(m_Elements.map);
    }

    void ClickMonsterButton()
    {
        m_Elements.monster = GetNextCategory(BUTTON_ELEMENTS.MONSTER, m_Elements.monster);
        m_MonsterLabels.button.text = GetButtonText(m_Elements.monster);
    }

    void ClickImageButton()
    {
        m_Elements.image = GetNextCategory(BUTTON_ELEMENTS.IMAGE, m_Elements.image);
        m_ImageLabels.button.text = GetButtonText(m_Elements.image);
    }

    /// <summary>
    /// The callback gets the values as they are at the moment of closing. The window is destroyed
    /// even when no callback was given.
    /// </summary>
    void ClickReturnButton()
    {
        if (m_Result != null)
        {
            m_Result(m_Elements);
        }

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Returns the level after category for the given row, using one of three rules: a HIGHEST/LOW
    /// toggle, a MAP toggle, or a full cycle for OPC.
    /// </summary>
    GraphicsQualityDetailAccess.DETAIL_CATEGORY GetNextCategory(BUTTON_ELEMENTS elements, GraphicsQualityDetailAccess.DETAIL_CATEGORY category)
    {
        GraphicsQualityDetailAccess.DETAIL_CATEGORY ret = category;

        switch (elements)
        {
            // PLAYER switches between HIGHEST and LOW: HIGHEST becomes LOW, and LOW or any other
            // value becomes HIGHEST. For example, starting at HIGH leads to HIGHEST, then LOW.
            case BUTTON_ELEMENTS.PLAYER:
                if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW;
                }
                else if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }
                else
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }

                break;
            // OPC steps through every value of the enum by its integer value and wraps to 0 after
            // the last one. For example, with four values and category at 3, (3 + 1) % 4 gives 0.
            case BUTTON_ELEMENTS.OPC:
                {
                    var enumLength =
                        Enum.GetValues(typeof(GraphicsQualityDetailAccess.DETAIL_CATEGORY)).Length;
                    ret = (GraphicsQualityDetailAccess.DETAIL_CATEGORY)(((int)category + 1) % enumLength);
                }

                break;
            // MAP has only two branches: HIGHEST becomes LOW and every other value becomes
            // HIGHEST, so it toggles the same way PLAYER does.
            case BUTTON_ELEMENTS.MAP:
                if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW;
                }
                else
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }

                break;
            // MONSTER and IMAGE use the same HIGHEST/LOW toggle as PLAYER.
            case BUTTON_ELEMENTS.MONSTER:
                if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW;
                }
                else if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }
                else
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }

                break;
            case BUTTON_ELEMENTS.IMAGE:
                if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW;
                }
                else if (category == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW)
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }
                else
                {
                    ret = GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST;
                }

                break;
        }

        return ret;
    }

    /// <summary>
    /// Maps a level to its text from the string table. A level outside these four cases returns the
    /// empty string.
    /// </summary>
    string GetButtonText(GraphicsQualityDetailAccess.DETAIL_CATEGORY category)
    {
        string buttonText = string.Empty;

        switch (category)
        {
            case GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGHEST:
                buttonText = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_QUALITY_HIGHEST);
                break;
            case GraphicsQualityDetailAccess.DETAIL_CATEGORY.HIGH:
                buttonText = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_QUALITY_HIGH);
                break;
            case GraphicsQualityDetailAccess.DETAIL_CATEGORY.MIDDLE:
                buttonText = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_QUALITY_MIDDLE);
                break;
            case GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW:
                buttonText = StringTable.GetStringTable(StringTable.TableData.OPTION_GRAPHICS_QUALITY_LOW);
                break;
        }

        return buttonText;
    }

    void SetFocus()
    {
        // Focus moves vertically through the buttons in the order GetFocusObjList returns them.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, gameObject);
    }

    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        // The five setting buttons come first, in on-screen row order, followed by Return.
        focusObjs.Add(m_PlayerButton);
        focusObjs.Add(m_OPCButton);
        focusObjs.Add(m_MapButton);
        focusObjs.Add(m_MonsterButton);
        focusObjs.Add(m_ImageButton);

        focusObjs.Add(m_ReturnButton);

        return focusObjs;
    }

    /// <summary>
    /// Serializable so the two labels of each row can be assigned in the Inspector as one field.
    /// </summary>
    [Serializable]
    public struct Labels
    {
        public UILabel name;
        public UILabel button;
    }
}
