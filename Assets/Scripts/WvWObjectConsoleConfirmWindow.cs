/*
 * A yes/no confirmation dialog for a chosen menu element. Create instantiates the prefab, fills
 * the title, bar name, icon and cost through SetData, then stores the result callback. Awake
 * registers the Yes and No buttons for focus navigation, and Start writes the fixed texts from the
 * string table. Yes, No or the back key calls the callback with true or false and then destroys
 * the window. Clicks on any other object leave it open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WvWObjectConsoleConfirmWindow : UiPanelControl {
    // 召喚する団員選択時の確認ダイアログ

    //=====================================================================
    //■インスペクタで設定するもの
    //=====================================================================
    [SerializeField]
    private UILabel     m_TitleLabel = null;        // 確認メッセージ
    [SerializeField]
    private UILabel     m_YesButtonLabel = null;    // YESは○○
    [SerializeField]
    private UILabel     m_NoButtonLabel = null;     // NOは○○
    [SerializeField]
    private UILabel     m_CristalNameLabel = null;  // 名称表示(クリスタル)
    [SerializeField]
    private UILabel     m_CristalNumLabel = null;   // 値表示(クリスタル量)
    [SerializeField]
    private UILabel     m_DescLabel = null;         // 説明文

    [SerializeField]
    private UISprite    m_BarIconSprite = null;     // 表示しているバー(アイコン)
    [SerializeField]
    private UISprite    m_BarIconWaku = null;       // 表示しているバーのわく
    [SerializeField]
    private UILabel     m_BarNameLabel = null;      // 表示しているバー(名前)
    [SerializeField]
    private UILabel     m_BarPriceLabel = null;     // 召喚する団員の必要量

    //=====================================================================
    //■UI情報
    //=====================================================================
    private int m_PayCristal = 0;

    WvWControlObjectMenuElement m_Data = null;
    public WvWControlObjectMenuElement Data {
        get { return m_Data; }
    }


    /// <summary>
    /// Set only by Create, after SetData. It is invoked before Delete on Yes, No and the back key.
    /// </summary>
    System.Action<bool> m_Result = null;
    protected System.Action<bool> Result {
        set { m_Result = value; }
    }

    //***************************************************************
    // 生成
    //***************************************************************
    public static WvWObjectConsoleConfirmWindow Create(System.Action<bool> result, WvWControlObjectMenuElement data, int pay_cristal) {
        // SetData runs straight after creation, before Unity calls Start. Start writes only the
        // fixed labels, so it does not overwrite the data labels.
        WvWObjectConsoleConfirmWindow confirm = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "UI/WvW/ConsoleConfirmWindow").GetComponent<WvWObjectConsoleConfirmWindow>();
        confirm.SetData(data, pay_cristal);
        confirm.m_Result = result;
        return confirm;
    }

    /// <summary>
    /// The focusable objects are the parents of the button labels, added Yes then No, so up/down
    /// swaps between the two.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        // ボタンの生成に合わせてFocusWindowを作成
        List<GameObject> buttonList = new List<GameObject>();

        // 「はい」
        buttonList.Add(m_YesButtonLabel.transform.parent.gameObject);
        // 「いいえ」
        buttonList.Add(m_NoButtonLabel.transform.parent.gameObject);

        UIFocusableComponent.CreateAndSetFocus(buttonList.ToArray(), UIFocusableComponent.OperationMode.SWAP_UPDOWN, this.gameObject);
    }

    protected void SetData(WvWControlObjectMenuElement data, int cost_crystal) {
        m_Data = data;
        m_TitleLabel.text = data.skill_name;
        m_BarNameLabel.text = data.skill_name;
        AtlasResources.inst.SetSkillSpriteAtlas(m_BarIconSprite, data.icon_name);

        // The cost label shows the number plus a table suffix. For example, 5 becomes "5" followed
        // by that string.
        m_PayCristal = cost_crystal;
        m_CristalNumLabel.text = cost_crystal.ToString() + StringTable.Get(STRING_CATEGORY.WVW, "Ext");// "S"を付与
    }

    // 開始
    void Start() {
        // 固定文章
        m_CristalNameLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_CONSOLE_CRYSTAL_NAME);
        m_DescLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_CONSOLE_DESC);
        m_YesButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_CONSOLE_YES);
        m_NoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_NO);
    }

    // 削除
    void Delete() {
        Object.Destroy(gameObject);
    }

    //***************************************************************
    // ボタン押下時処理
    //***************************************************************
    public override void OnChildClick(GameObject component) {
        // The actual handling runs in the OnClickTask coroutine.
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component) {
        var objName = component.name;

        if (null == objName) {
            yield break;
        }

        // はい
        if (objName == "Button_Yes") {
            m_Result(true);
        }
        // いいえ
        else if (objName == "Button_No") {
            m_Result(false);
        }
        else {
            yield break;
        }

        // Destroy follows the callback, so the callback can still read Data from this window.
        Delete();
    }

    // BackKey呼ばれた際
    public override void OnBackKey() {
        // The back key behaves exactly like No: it reports false and closes the window.
        m_Result(false);
        Delete();
    }
}
