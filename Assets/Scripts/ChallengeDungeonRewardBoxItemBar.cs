/*
 * Shows one reward entry as a clickable bar. SetItem fills the icon, the amount label and the rank
 * display from a catalog entry, and looks up that entry's item data. SetOffMode blanks the bar and
 * turns its collider off. m_IsOffMode records which of the two calls ran last. On a click, the
 * stored catalog entry is sent by SendMessage to the receiver and method name given through
 * SetEventReceiver, but only while the bar holds an item.
 */
using UnityEngine;

public class ChallengeDungeonRewardBoxItemBar : MonoBehaviour
{
    [SerializeField]
    private UILabel m_ItemNameLabel;
	[SerializeField]
	private UILabel m_ItemNumLabel;

    [SerializeField]
    private UILabel m_ItemEffectLabel;

    [SerializeField]
    private UISlicedSprite m_Background;

	[SerializeField]
	private UIGrid m_RankRoot;

	[SerializeField]
	private UILabel m_SlashLabel;

    [SerializeField]
    private Transform m_itemIconRoot;

    GameObject m_EventReceiver;

    string m_CallMethodName;

    UIPanel	m_ParentPanel;

    Transform m_ParentTr;

    float m_WindowHalfSize;

    CatalogItemInfo m_RewardItemInfo;

    ItemElement m_Element;

    public float WindowHalfSize
    {
        set { m_WindowHalfSize = value; }
    }

    public ItemElement Element
    {
        get { return m_Element; }
        set { m_Element = value; }
    }

	protected ItemBarCommonParts CommonParts;

    bool m_IsOffMode;

    public void NameLabelSetting(Vector3 pos, UIWidget.Pivot piv)
    {
        m_ItemNameLabel.pivot = piv;
        m_ItemNameLabel.transform.localPosition = pos;
    }

    ItemIcon itemIcon;
	// Use this for initialization
	void Awake ()
    {
        // Done in Awake so the rank parts and the icon are ready before SetOffMode or SetItem uses
        // them.
        CommonParts.GetRankIcon(m_RankRoot, m_SlashLabel);
        itemIcon = ItemIcon.Create(m_itemIconRoot);
    }
	
	void Start () 
    {
        m_ParentTr = transform.parent;
        // Expects the bar to sit two levels below a UIPanel; if the grandparent has no UIPanel,
        // this field stays null.
        m_ParentPanel = m_ParentTr.parent.GetComponent<UIPanel>();
	}

    void Update()
    {
        if (m_RewardItemInfo.item_no > 0)
        {
            if (m_IsOffMode == true)
            {
                return;
            }
        }
    }

    public void SetEventReceiver(GameObject in_receiver, string in_methodName)
    {
        m_EventReceiver = in_receiver;
        m_CallMethodName = in_methodName;
    }

    public void SetLabel(string in_name, string in_effect)
    {
        m_ItemNameLabel.text = in_name;
        m_ItemEffectLabel.text = in_effect;
    }

    public void SetOffMode()
    {
        m_IsOffMode = true;
        itemIcon.SetIconEnable(false);
        itemIcon.SetNonItemIcon();

        SetLabel(StringTable.GetStringTable(StringTable.TableData.STRING_VOID), string.Empty);
        // The collider follows the mode, so an empty bar cannot be clicked; SetItem turns it back
        // on.
        this.gameObject.GetComponent<Collider>().enabled = false;

		CommonParts.Reset();
		if (m_ItemNumLabel != null)
		{
			m_ItemNumLabel.enabled = false;		
		}
    }

    public void SetItem(CatalogItemInfo in_item)
    {
        m_IsOffMode = false;
        this.gameObject.GetComponent<Collider>().enabled = true;
        m_RewardItemInfo = in_item;

        // Each SetItem call replaces the element, overwriting any value set earlier through the
        // Element property.
        m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(in_item.item_no);

        
		if (m_ItemNumLabel != null)
		{
			m_ItemNumLabel.enabled = true;
			m_ItemNumLabel.text = in_item.item_amount.ToString();
		}

        itemIcon.SetItemInfo(m_Element);
        itemIcon.SetIconEnable(true);

		CommonParts.SetInfoEx(in_item.ToFullItem(), 0);
    }

    void OnClick()
    {
        // Nothing is sent until SetEventReceiver supplies a receiver and a non-empty method name,
        // and nothing is sent while the bar is in off mode.
        if (m_EventReceiver != null)
        {
            if (m_CallMethodName != string.Empty)
            {
                if (m_IsOffMode == false)
                {
                    m_EventReceiver.SendMessage(m_CallMethodName, m_RewardItemInfo, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
