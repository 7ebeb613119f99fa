/*
 * Drives the street-stall window where the player types an item name to search for and picks
 * partial or exact matching. Awake caches child components and registers focus targets, Start
 * fills the labels and the match-type pull-down, and OnEnable restores the last searched name from
 * StreetStallManager.inst. Submitting text strips newlines and spaces, and the search button is
 * enabled only when something is left. Pressing it writes the name and search mode back to the
 * manager and calls ChangeBuySearch, while Back returns to the search-type selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 露店で名前・パスワード入力を行う処理
/// </summary>
public class StStallNameInputWindow : UiPanelControl
{
    [SerializeField]
    GameObject m_MessageLabel;
    [SerializeField]
    GameObject m_NameInput;
    [SerializeField]
    GameObject m_SearchButton;

    [SerializeField]
    UILabel m_TitleLabel;
    [SerializeField]
    UILabel m_BackButtonLabel;
    [SerializeField]
    UILabel m_SearchItemLabel;
    [SerializeField]
    UILabel m_SearchTypeLabel;

    [SerializeField]
    PullDownListButton m_SearchTypePullDownListButton;

    /// <summary>
    /// Resolved once in Awake from the serialized objects; the search button's sprite and label
    /// come from children named "Button" and "Label", and Awake throws if either child is missing.
    /// </summary>
    UILabel m_MessageLabelCom;
    UIInput m_NameInputCom;
    UISlicedSprite m_SearchButtonBack;
    UILabel m_SearchLabel;

    /// <summary>
    /// Localized pull-down entries filled by SetText; the pull-down callback tells the two modes
    /// apart by comparing the selected text with the perfect-match entry.
    /// </summary>
    string SEARCH_TYPE_PARTIAL_MATCH_LABEL;
    string SEARCH_TYPE_PERFECT_MATCH_LABEL;

    /// <summary>
    /// 初期化
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_MessageLabelCom = m_MessageLabel.GetComponent<UILabel>();
        m_NameInputCom = m_NameInput.GetComponent<UIInput>();
        m_SearchButtonBack = m_SearchButton.transform.Find("Button").GetComponent<UISlicedSprite>();
        m_SearchLabel = m_SearchButton.transform.Find("Label").GetComponent<UILabel>();

        SetFocus();
    }

    /// <summary>
    /// テキスト設定
    /// </summary>
    private void SetText()
    {
        var inst = StreetStallManager.inst;

        //入力文字の登録
        m_TitleLabel.text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.INPUT_ITEM_NAME_TITLE];
        m_SearchItemLabel.text = StringTable.GetStringTable(StringTable.SHERIFF_03);
        m_SearchLabel.text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.ITEM_NAME_SEARCH];
        m_BackButtonLabel.text = inst.m_TextDict[(int)StreetStallManager.TEXT_KEY.BACK];

        //絞り込みタイプ
        m_SearchTypeLabel.text = StringTable.GetStringTable(StringTable.STREET_STALL_INPUT_SEARCH_TYPE);
        SEARCH_TYPE_PARTIAL_MATCH_LABEL = StringTable.GetStringTable(StringTable.STREET_STALL_INPUT_SEARCH_TYPE_PARTIAL);
        SEARCH_TYPE_PERFECT_MATCH_LABEL = StringTable.GetStringTable(StringTable.STREET_STALL_INPUT_SEARCH_TYPE_PERFECT);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        // SetText must run first because it fills the two match-type labels that go into the list
        // below; before that call they are null.
        SetText();

        List<string> searchTypes = new List<string>();
        searchTypes.Add(SEARCH_TYPE_PARTIAL_MATCH_LABEL);
        searchTypes.Add(SEARCH_TYPE_PERFECT_MATCH_LABEL);

        m_SearchTypePullDownListButton.Init(searchTypes, (selLabelText) =>
            {
                // Any selection other than the perfect-match text, such as the partial-match
                // entry, stores false.
                StreetStallManager.inst.m_isPerfectMatchSearchItemName = selLabelText == SEARCH_TYPE_PERFECT_MATCH_LABEL;
            }
        );

        yield return null;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
	void Update ()
    {
    }

    void OnEnable()
    {
        // Reopening with a stored name shows it again and leaves search usable. With an empty name
        // the hint shows, and the search button is greyed with its collider off so it cannot be
        // tapped.
        if (StreetStallManager.inst.m_SearchItemName == string.Empty)
        {
            m_NameInputCom.label.text = string.Empty;
            m_MessageLabelCom.enabled = true;
            m_SearchLabel.color = Color.gray;
            m_SearchButtonBack.color = Color.black;
            m_SearchButton.GetComponent<BoxCollider>().enabled = false;
            return;
        }

        m_NameInputCom.label.text = StreetStallManager.inst.m_SearchItemName;
        m_MessageLabelCom.enabled = false;
        m_SearchLabel.color = Color.white;
        m_SearchButtonBack.color = Color.white;
        m_SearchButton.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// 子の要素クリック
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildClick(GameObject component)
    {
        if (component == null)
        {
            return;
        }

        switch (component.name)
        {
            case "Name":
                // Tapping the input hides the hint message.
                m_MessageLabelCom.enabled = false;
                break;

            case "Search":
                StreetStallManager.inst.m_NowBuySearch = StreetStallManager.SerachSelect.ITEM_NAME;
                //入力名前
                StreetStallManager.inst.m_SearchItemName = m_NameInputCom.label.text;
                StreetStallManager.inst.ChangeBuySearch(true);
                break;

            case "Back":
                StreetStallManager.inst.ChangeBuySearchSelect();
                break;
        }
    }

    /// <summary>
    /// Android戻るキー対応
    /// </summary>
    public override void OnBackKey()
    {
        StreetStallManager.inst.ChangeBuySearchSelect();
    }

    /// <summary>
    /// 文字が入力された
    /// </summary>
    /// <param name="component"></param>
    public override void OnChildSubmit(GameObject component)
    {
        // Spaces and newlines are removed, so "iron sword" becomes "ironsword"; text made only of
        // spaces ends up empty and leaves search disabled.
        m_NameInputCom.text = m_NameInputCom.text.Replace(System.Environment.NewLine, string.Empty);

        m_NameInputCom.text = m_NameInputCom.text.Replace(" ", string.Empty);

        //文字数が１以上なら決定ボタンON
        if (m_NameInputCom.text.Length == 0)
        {
            m_MessageLabelCom.enabled = true;
            m_SearchLabel.color = Color.gray;
            m_SearchButtonBack.color = Color.black;
            m_SearchButton.GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            m_MessageLabelCom.enabled = false;
            m_SearchLabel.color = Color.white;
            m_SearchButtonBack.color = Color.white;
            m_SearchButton.GetComponent<BoxCollider>().enabled = true;
        }
    }

    void SetFocus()
    {
        // Keyboard and touch navigation follow the list built by GetFocusObjList: the pull-down's
        // own entries, the name input, the search button, then the back button, taken as the
        // parent of its label.
        UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.KEY_AND_TOUCH, gameObject);
    }

    List<GameObject> GetFocusObjList()
    {
        List<GameObject> focuses = new List<GameObject>();

        focuses.AddRange(m_SearchTypePullDownListButton.GetFocusObjList());
        focuses.Add(m_NameInput.gameObject);
        focuses.Add(m_SearchButton);
        focuses.Add(m_BackButtonLabel.transform.parent.gameObject);

        return focuses;
    }
}
