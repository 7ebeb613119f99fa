/*
 * Shows one event room element's room name in a label when the element is assigned through
 * MetaData, and links its UiComponentControl to the nearest parent UiPanelControl.
 */
using UnityEngine;


public class TotalPointRankingDungeonBar : BarBase
{
    [SerializeField]
    private UILabel m_nameLabel;
    private TotalPointRankingEventRoomElement m_element;


    public TotalPointRankingDungeonBar(TotalPointRankingEventRoomElement ele)
    {
        m_element = ele;
    }

    public TotalPointRankingEventRoomElement Element
    {
        get {
            return m_element;
        }
    }

    public override object MetaData
    {
        get
        {
            return m_element;
        }
        set
        {
            // A value of any other type makes this cast throw; only this setter updates the label.
            m_element = (TotalPointRankingEventRoomElement)value;
            m_nameLabel.text = m_element.roomName;
        }
    }

    void Awake()
    {
        if (gameObject.GetComponent<UiComponentControl>() == null)
        {
            gameObject.AddComponent<UiComponentControl>();
        }
    }

    void Start()
    {
        // Awake has already added the component if it was missing, so this lookup finds it.
        gameObject.GetComponent<UiComponentControl>().panelControll =
            NGUITools.FindInParents<UiPanelControl>(gameObject);

    }
}
