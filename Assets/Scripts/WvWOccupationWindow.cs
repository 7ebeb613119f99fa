/*
 * Shows the world-versus-world occupation map as clickable area icons, along with per-force
 * headcounts and the selected area's HP and owning force. Callers register a callback per
 * UIEventType with SetAction, call Init to reset the labels, then call SetFieldInfo to bind field
 * numbers to icons by position and attach marker icons. Clicks and the back key reach the
 * callbacks through OnChildClick and OnBackKey. SetFocus builds keyboard focus, whose cursor moves
 * scroll the map through TargetIconScroll. SelectScrollMyMapIcon needs both SetFieldInfo and
 * SetFocus to have run, since it reads the field table and the focus component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WvWOccupationWindow : UiPanelControl
{
    private const string MAP_STATE_ICON_RESOURCE_PATH = "ui/WvW/WvWMapBattleIcon";
    /// <summary>
    /// Values index m_Actions, and ENUM_COUNT sizes that array, so new events must be declared
    /// before ENUM_COUNT.
    /// </summary>
    public enum UIEventType
    {
        OccupationMapIcon = 0,
        CloseButtonClick,
        BackKey,
        ENUM_COUNT
    }

    [SerializeField]
    private UILabel m_RightTitleLabel;
    [SerializeField]
    private UILabel m_LeftTitleLabel;
    [SerializeField]
    private UILabel m_ForceNameLabel;
    [SerializeField]
    private UILabel m_OccupationObjectLabel;
    [SerializeField]
    private UILabel m_HPLabel;

    [SerializeField]
    private UILabel m_ForceLabel;
    [SerializeField]
    private UILabel m_RedForceLabel;
    [SerializeField]
    private UILabel m_BlueForceLabel;
    [SerializeField]
    private UILabel m_GreenForceLabel;
    [SerializeField]
    private UILabel m_CloseButtonLabel;
    [SerializeField]
    private UISprite m_ForceIconSprite;

    [SerializeField]
    private GameObject m_RightPanel;
    [SerializeField]
    private GameObject m_OccupationPanel;
    [SerializeField]
    private UIScrollBar m_ScrollBarH;
    [SerializeField]
    private UIScrollBar m_ScrollBarV;

    [SerializeField]
    private List<GameObject> m_MapIconObjects;

    private GameObject m_SelectMapIconObject;

    /// <summary>
    /// Argument passed to GetBattleWvWField when choosing which fields receive a battle marker.
    /// </summary>
    private readonly int BattlePcNum = 50;
    /// <summary>
    /// Local offsets of the battle, player and force markers inside their parent map icon.
    /// </summary>
    private readonly Vector3 BattleIconPos = new Vector3(15, -15, 0);
    private readonly Vector3 PlayerIconPos = new Vector3(0, 10, 0);
    private readonly Vector3 ForceIconPos = new Vector3(0, 40, 0);

    /// <summary>
    /// Maps a field number to the map icon at the same position as that field in the controller's
    /// area list; SetFieldInfo rebuilds it.
    /// </summary>
    private CompactDictionary<int, GameObject> m_MapIconObjects_FieldNoTable = new CompactDictionary<int, GameObject>();
    private Action[] m_Actions = new Action[(int)UIEventType.ENUM_COUNT];
    private const string PLAYER_ICON_SPRITE = "wvw_player";
    private UIFocusableComponent m_FocusCom;

    public List<GameObject> MapIconObjects { get { return m_MapIconObjects; } }
    public GameObject SelectMapIconObject { get { return m_SelectMapIconObject; } }
    /// <summary>
    /// Returns -1 when nothing is selected; FindIndex also yields -1 if the selected object is not
    /// in the list.
    /// </summary>
    public int SelectMapIconObjectIndex { get { return (m_SelectMapIconObject == null) ? -1 : m_MapIconObjects.FindIndex(obj => obj == m_SelectMapIconObject); } }

    public void Init()
    {
        m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.OccupationInfo);
        SetOccupationObjectName("---");
        SetMapName("---");
        SetForceNum(0 , 0, 0);
        SetHP(0);
        SetForce(0);
        // Needs at least one entry in m_MapIconObjects; the first icon is the default selection.
        m_SelectMapIconObject = m_MapIconObjects[0];
        m_ForceLabel.text = StringTable.GetStringTable(StringTable.TableData.Force) + ":";
        m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BackKey);
    }

    public void SetAction(UIEventType eventType, Action action)
    {
        // Replaces any callback set earlier for the same event; OnChildClick and OnBackKey invoke
        // these entries directly.
        m_Actions[(int)eventType] = action;
    }

    public void SetFieldInfo(WvWOccupationControler opccupation)
    {
        // Clearing first keeps field numbers from an earlier call from pointing at icons
        // reassigned by this one.
        m_MapIconObjects_FieldNoTable.Clear();
        for (var i = 0; i < opccupation.AreaInfoCount; i++)
        {
            // Fields beyond the number of scene icons are dropped; for example, 12 areas and 10
            // icons map only the first 10.
            if (i >= m_MapIconObjects.Count)
            {
                break;
            }

            var fieldInfo = opccupation.GetWvWField(i);
            m_MapIconObjects_FieldNoTable.Add(fieldInfo.AreaInfo.Value.field_no, m_MapIconObjects[i]);
        }

        var playerList = opccupation.GetBattleWvWField(BattlePcNum);
        foreach (int channelFieldNo in playerList)
        {
            // Fields without a mapped icon get no marker.
            if (!m_MapIconObjects_FieldNoTable.ContainsKey(channelFieldNo))
                continue;
            var iconObject = CommonApiBase.CreateUi("AreaIcon", MAP_STATE_ICON_RESOURCE_PATH);
            iconObject.transform.parent = m_MapIconObjects_FieldNoTable[channelFieldNo].transform;
            iconObject.transform.localPosition = BattleIconPos;
        }

        // Marks the player's current channel field, but only when it is one of the mapped areas.
        var channelNo = NetManager.inst.channelFieldNo;
        if (m_MapIconObjects_FieldNoTable.ContainsKey(channelNo))
        {
            var iconObject = CommonApiBase.CreateUi(PLAYER_ICON_SPRITE , MAP_STATE_ICON_RESOURCE_PATH);
            iconObject.transform.parent = m_MapIconObjects_FieldNoTable[channelNo].transform;
            iconObject.transform.localPosition = PlayerIconPos;
            iconObject.GetComponent<UISprite>().spriteName = PLAYER_ICON_SPRITE;
            // Raising the depth by one draws the player marker above markers that keep the
            // resource's default depth.
            iconObject.GetComponent<UISprite>().depth = iconObject.GetComponent<UISprite>().depth + 1;
        }

        foreach(var areaInfo in opccupation.AreaInfos)
        {
            if (!m_MapIconObjects_FieldNoTable.ContainsKey(areaInfo.field_no))
                continue;
            var iconObject = CommonApiBase.CreateUi("ForceIcon" , MAP_STATE_ICON_RESOURCE_PATH);
            iconObject.transform.parent = m_MapIconObjects_FieldNoTable[areaInfo.field_no].transform;
            iconObject.transform.localPosition = ForceIconPos;
            string iconName = WvWForceInfoControler.GetForceIconName(areaInfo.force_no);
            if (!string.IsNullOrEmpty(iconName))
            {
                iconObject.GetComponent<UISprite>().spriteName = iconName;
            }
        }
    }

    public void SetForceNum(int red , int blue, int green)
    {
        // Each label is the force name, a colon, and the localized Person format filled with that
        // force's count.
        m_RedForceLabel.text = WvWForceInfoControler.RedName + ":" + string.Format(StringTable.GetStringTable(StringTable.TableData.Person) , red);
        m_BlueForceLabel.text = WvWForceInfoControler.BlueName + ":" + string.Format(StringTable.GetStringTable(StringTable.TableData.Person), blue);
        m_GreenForceLabel.text = WvWForceInfoControler.GreenName + ":" + string.Format(StringTable.GetStringTable(StringTable.TableData.Person), green);
    }

    public void SetHP(int hp)
    {
        m_HPLabel.text = StringTable.GetStringTable(StringTable.TableData.Hp) + ":" + hp.ToString();
    }

    public void SetOccupationObjectName(string objName)
    {
        m_OccupationObjectLabel.text = objName;
    }

    public void SetForce(int forceNo)
    {
        string forceName = WvWForceInfoControler.GetForceName(forceNo);
        // An unknown force number shows "--" and hides the force icon.
        if(string.IsNullOrEmpty(forceName))
        {
            m_ForceNameLabel.text = "--";
            m_ForceIconSprite.gameObject.SetActive(false);
            return;
        }

        string spriteName = WvWForceInfoControler.GetForceIconName(forceNo);
        // If a name exists but no icon name does, the icon keeps its previous visibility and
        // sprite.
        if (!string.IsNullOrEmpty(spriteName))
        {
            m_ForceIconSprite.gameObject.SetActive(true);
            m_ForceIconSprite.spriteName = spriteName;
        }

        m_ForceNameLabel.text = forceName;
    }

    public void SetMapName(string mapName)
    {
        m_RightTitleLabel.text = mapName;
    }

    protected override void Awake()
    {
        base.Awake();
        AddRedirectComponentToChild(m_OccupationPanel);
        AddRedirectComponentToChild(m_RightPanel);
    }

    public override void OnChildClick(GameObject component)
    {
        // The close button and area icons are told apart by GameObject name; clicks on other
        // children are ignored.
        if (component.name == "ClearButton")
        {
            m_Actions[(int)UIEventType.CloseButtonClick]();
        }
        else if(component.name.StartsWith("AreaIcon"))
        {
            // The selection is stored before the callback runs, so the callback can read
            // SelectMapIconObject and SelectMapIconObjectIndex.
            m_SelectMapIconObject = component;
            m_Actions[(int)UIEventType.OccupationMapIcon]();
        }
    }

    public override void OnBackKey()
    {
        m_Actions[(int)UIEventType.BackKey]();
    }

    public void SetFocus()
    {
        // The focus component is built once; later calls only reset its selection.
        if(m_FocusCom == null)
        {
            m_FocusCom = UIFocusableComponent.CreateAndSetFocus(m_MapIconObjects.ToArray(), UIFocusableComponent.OperationMode.VerticalHorizontalList, gameObject);
            // The close button is reached through its label's parent, and that parent joins the
            // map icons in the focus list.
            m_FocusCom.Add(m_CloseButtonLabel.transform.parent.gameObject);
            m_FocusCom.onCancelKeyAction = () => {
                // The cancel key moves focus to the close button instead of raising any callback.
                m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
            };
            m_FocusCom.OnCursorMoveAction = (selectObj) => {
                // The map scrolls only when the cursor lands on something other than the close
                // button.
                if (selectObj != m_CloseButtonLabel.transform.parent.gameObject)
                    TargetIconScroll(selectObj);
            };
        }
        else
        {
            m_FocusCom.SelectReset();
        }
    }

    public IEnumerator SelectScrollMyMapIcon()
    {
        // Polls once per frame until the channel field number maps to an icon, then focuses it,
        // selects it (which fires the OccupationMapIcon callback) and scrolls to it; if the field
        // never maps, it keeps polling.
        while (true)
        {
            var channelFieldNo = NetManager.inst.channelFieldNo;
            if (m_MapIconObjects_FieldNoTable.ContainsKey(channelFieldNo))
            {
                var iconObject = m_MapIconObjects_FieldNoTable[channelFieldNo];
                m_FocusCom.SelectObject(iconObject, false);
                OnChildClick(iconObject);
                TargetIconScroll(iconObject);

                yield break;
            }

            yield return null;
        }
    }

    private void TargetIconScroll(GameObject iconObject)
    {
        var scrollArea = m_OccupationPanel.transform.parent;
        // The scroll extent is taken from the BoxCollider on a sibling of the scroll area named
        // "-DummyWall".
        var scrollAreaBox = scrollArea.parent.Find("-DummyWall").GetComponent<BoxCollider>();

        var focusIconPos = scrollArea.InverseTransformPoint(iconObject.transform.position);

        if (m_ScrollBarH != null)
        {
            // Converts the icon's local position into a 0..1 value with the centre at 0.5; for
            // width 1000 and x = -250, (500 - 250) / 1000 = 0.25.
            m_ScrollBarH.scrollValue = ((scrollAreaBox.size.x * 0.5f) + focusIconPos.x) / scrollAreaBox.size.x;
        }
        if (m_ScrollBarV != null)
        {
            // The vertical value subtracts y, so higher icons give smaller values; for height 800
            // and y = 200, (400 - 200) / 800 = 0.25.
            m_ScrollBarV.scrollValue = ((scrollAreaBox.size.y * 0.5f) - focusIconPos.y) / scrollAreaBox.size.y;
        }
    }
}
