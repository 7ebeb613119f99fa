/*
 * A pet detail panel that shows a pet's name and level and switches between a 3D model preview and
 * a text status view. It passes every other button click to a caller-supplied callback as the
 * button object's name. The Create overloads instantiate the prefab and start the Init coroutine,
 * which stores the pet data, starts building the status text in the background, and loads the
 * model under a connect dialog. Start then applies the default mode and builds focus navigation.
 * Clicks are limited to one per frame by a flag that LateUpdate clears. Static helpers format the
 * name, level and experience percentage from the global pet tables.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class PetStatusWindow : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UILabel m_PreviewButtonLabel;

    [SerializeField]
    private UILabel m_StatusButtonLabel;

    [SerializeField]
    private UILabel m_OkButtonLabel;

    [SerializeField]
    private UILabel m_CancelButtonLabel;

    [SerializeField]
    private UILabel m_ToFeedButtonLabel;

    [SerializeField]
    private UILabel m_TextLabel;

    [SerializeField]
    private GameObject m_ToFeedButtonObj;

    [SerializeField]
    private UISprite m_PreviewButtonBack;

    [SerializeField]
    private UISprite m_StatusButtonBack;

    [SerializeField]
    private GameObject m_PreviewModeObj;

    [SerializeField]
    private PetViewer m_PetViewer;

    [SerializeField]
    private GameObject m_StatusModeObj;

    [SerializeField]
    private ItemDescPanel m_StateDescPanel;

    [SerializeField]
    private bool dontCreateFocus;

    private PetData m_SelectPetData;
    private PetsElement m_SelectPetEle;

    /// <summary>
    /// Starting tab. The four-argument Create overwrites it before Init runs, so both Init's
    /// hide-model check and Start see the caller's choice.
    /// </summary>
    private PetManageWindow.WindowMode m_DefaultMode = PetManageWindow.WindowMode.Preview;
    private PetManageWindow.WindowMode m_SelectMode;

    private UIFocusableComponent m_FocusCom;
    /// <summary>
    /// Set by the first click handled in a frame and cleared in LateUpdate, so further clicks in
    /// the same frame are ignored.
    /// </summary>
    private bool m_isAlreadyClick;

    private System.Action<string> m_Action;
    private System.Action m_InitAction;

    /// <summary>
    /// Sprite names and tint used by SetWindowMode: the active tab gets SELECT_SPRITE with
    /// BUTTONSELECT_COLOR, and the other tab gets NON_SELECT_SPRITE with white.
    /// </summary>
    readonly string NON_SELECT_SPRITE = "bt_n_03_S";
    readonly string SELECT_SPRITE = "bt_n_03_S_OvL";
    readonly Color32 BUTTONSELECT_COLOR = new Color32(84, 255, 0, 80);

    public System.Action<string> Action { set { m_Action = value; } }
    public System.Action InitAction { set { m_InitAction = value; } }
    public UILabel TitleLabel { get { return m_TitleLabel; } }
    public UILabel OkButtonLabel { get { return m_OkButtonLabel; } }
    public UILabel CancelButtonLabel { get { return m_CancelButtonLabel; } }
    public UILabel ToFeedButtonLabel { get { return m_ToFeedButtonLabel; } }
    public UILabel TextLabel { get { return m_TextLabel; } }
    public GameObject ToFeedButtonObj { get { return m_ToFeedButtonObj; } }
    public PetManageWindow.WindowMode WindowMode { get { return m_SelectMode; } }
    /// <summary>
    /// IsPetViewEnable and ModelEnable both write the same viewer flag; only IsPetViewEnable can
    /// read it back.
    /// </summary>
    public bool IsPetViewEnable { get { return m_PetViewer.EnableModel; } set { m_PetViewer.EnableModel = value; } }
    public bool ModelEnable { set { m_PetViewer.EnableModel = value; } }

    public PetsElement SelectPetEle { get { return m_SelectPetEle; } }

    /// <summary>
    /// Sets only the callback and loads no pet, so the caller must call one of the Init overloads
    /// afterwards.
    /// </summary>
    public static PetStatusWindow Create(System.Action<string> action)
    {
        PetStatusWindow window = CommonApiBase.CreateUi("UI_Prefab/PetStatusCanvas", "PetStatusWindow").GetComponent<PetStatusWindow>();
        window.Action = action;
        return window;
    }

    public static PetStatusWindow Create(System.Action<string> action, PetData data)
    {
        PetStatusWindow window = CommonApiBase.CreateUi("UI_Prefab/PetStatusCanvas", "PetStatusWindow").GetComponent<PetStatusWindow>();
        window.Init(action, data);
        return window;
    }

    public static PetStatusWindow Create(System.Action<string> action, PetData data, PetsElement ele)
    {
        PetStatusWindow window = CommonApiBase.CreateUi("UI_Prefab/PetStatusCanvas", "PetStatusWindow").GetComponent<PetStatusWindow>();
        // Init runs as a coroutine on the new window, so Create returns before the model has
        // finished loading.
        window.StartCoroutine(window.Init(action, data, ele));
        return window;
    }

    public static PetStatusWindow Create(System.Action<string> action, PetData data, PetsElement ele, PetManageWindow.WindowMode def_mode)
    {
        PetStatusWindow window = CommonApiBase.CreateUi("UI_Prefab/PetStatusCanvas", "PetStatusWindow").GetComponent<PetStatusWindow>();
        window.m_DefaultMode = def_mode;
        window.StartCoroutine(window.Init(action, data, ele));
        return window;
    }

    public void Init(System.Action<string> action, PetData data)
    {
        // Resolves the master pet entry by pet number; a missing entry gives an empty title.
        var ele = GlobalResources.GLOBAL_RESOURCES.petsData.find(data.pet_no);
        StartCoroutine(Init(action, data, ele));
    }

    public IEnumerator Init(System.Action<string> action, PetData data, PetsElement ele)
    {
        m_SelectPetData = data;
        m_SelectPetEle = ele;
        m_TitleLabel.text = GetPetNameText(m_SelectPetData, ele);

        // Not awaited, so the status text can arrive before or after the model has loaded.
        StartCoroutine(GetStatus());

        // デフォルトでプレビュー表示 少し下にいれないと上手くいかないため別のブロックからやり直し
        if (m_InitAction != null)
        {
            m_InitAction();
        }

        CommonUtilBase.CreateConnectDialog();
        // The connect dialog stays up until the viewer finishes loading this pet's model.
        yield return StartCoroutine(m_PetViewer.InitTask(m_SelectPetEle));

        // Opening in Status mode turns the model off again once it has loaded, matching what
        // SetWindowMode does for that tab.
        if (m_DefaultMode == PetManageWindow.WindowMode.Status)
        {
            m_PetViewer.EnableModel = false;
        }

        CommonUtilBase.DeleteConnectDialog();

        // The callback is assigned only after loading, so clicks during the load go to whatever
        // m_Action held before and are dropped if it was null.
        m_Action = action;
    }

    public void Init(PetData petData)
    {
        // Reuses the callback already stored, which lets a pet be swapped without the caller
        // passing it again.
        Init(m_Action, petData);
    }

    protected override void Awake()
    {
        base.Awake();

        m_PreviewButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3879);
        m_StatusButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3880);
    }

    void Start()
    {
        // Runs after Create has returned, so a default mode set by the four-argument Create is
        // already in place here.
        SetWindowMode(m_DefaultMode);

        SetFocus();
    }

    void SetWindowMode(PetManageWindow.WindowMode mode)
    {
        // Skips reapplying the current tab. m_SelectMode starts at the enum's default value until
        // the first successful call.
        if (m_SelectMode == mode)
            return;

        // モード設定
        m_SelectMode = mode;

        switch (m_SelectMode)
        {
            // プレビュー表示
            case PetManageWindow.WindowMode.Preview:
                m_PreviewModeObj.SetActive(true);
                m_PetViewer.EnableModel = true;
                m_PreviewButtonBack.color = BUTTONSELECT_COLOR;
                m_PreviewButtonBack.spriteName = SELECT_SPRITE;
                m_StatusButtonBack.color = Color.white;
                m_StatusButtonBack.spriteName = NON_SELECT_SPRITE;
                m_StatusModeObj.SetActive(false);
                break;

            // ステータス表示
            case PetManageWindow.WindowMode.Status:
                m_PreviewModeObj.SetActive(false);
                m_StatusModeObj.SetActive(true);
                m_PetViewer.EnableModel = false;
                m_PreviewButtonBack.color = Color.white;
                m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
                m_StatusButtonBack.color = BUTTONSELECT_COLOR;
                m_StatusButtonBack.spriteName = SELECT_SPRITE;
                break;
        }
    }

    public Coroutine GetPetInfo(long uid)
    {
        return StartCoroutine(GetPetInfoTask(uid));
    }

    /// <summary>
    /// Fetches the pet list and re-initialises the window with the first entry whose uid matches.
    /// If none matches, the window is left unchanged.
    /// </summary>
    public IEnumerator GetPetInfoTask(long uid)
    {
        CommonUtilBase.CreateConnectDialog();

        yield return StartCoroutine(PetManageWindow.GetPetList((arg1, arg2) =>
        {
            foreach (PetData data in arg1)
            {
                if (data.pet_uid != uid)
                    continue;

                Init(data);
                break;
            }
        }));

        CommonUtilBase.DeleteConnectDialog();
    }

    public override void OnChildClick(GameObject component)
    {
        if (m_isAlreadyClick)
        {
            return;
        }

        // The flag is set before the name checks, so even an ignored click uses up the frame.
        m_isAlreadyClick = true;

        string btnName = component.name;

        if (btnName == null)
        {
            return;
        }

        // The two tab buttons are handled here; any other name, such as an OK or cancel button,
        // goes to the callback unchanged.
        if (btnName == "Preview")
        {
            SetWindowMode(PetManageWindow.WindowMode.Preview);
        }
        else if (btnName == "Status")
        {
            SetWindowMode(PetManageWindow.WindowMode.Status);
        }
        else if (m_Action != null)
        {
            m_Action(component.name);
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel is open; otherwise it reports
        // "CancelButton", as if cancel had been clicked.
        if (!OverlayUiPanelControl.isExist && m_Action != null)
        {
            m_Action("CancelButton");
        }
    }

    public static string GetPetNameText(PetData data)
    {
        var ele = GlobalResources.GLOBAL_RESOURCES.petsData.find(data.pet_no);
        return GetPetNameText(data, ele);
    }

    public static string GetPetNameText(PetData data, PetsElement ele)
    {
        var ret = string.Empty;

        if (ele == null)
        {
            return ret;
        }
        // For a pet named Foo at level 5 this yields "Foo>", a line break, then "Lv : 5".
        ret = string.Concat(ret, ele.pet_name, ">\nLv : ", data.st_lv);

        return ret;
    }

    public static string GetStatusText(PetData data)
    {
        var ele = GlobalResources.GLOBAL_RESOURCES.petsData.find(data.pet_no);
        return GetStatusText(data, ele);
    }

    public static string GetStatusText(PetData data, PetsElement ele)
    {
        var ret = string.Empty;

        if (ele == null)
        {
            return ret;
        }

        // 次レベルを取得する
        var table = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(ele.exp_table_no, (short)(data.st_lv + 1));

        // 次レベルがない
        if (table == null)
        {
            // Reached when the table has no entry for level st_lv + 1, so the experience is shown
            // as maxed.
            ret += string.Format("Lv. {0}\n", data.st_lv);
            ret += "経験値 最大";
        }
        else
        {
            var per = GetLvPer(data);
            ret += string.Format("Lv. {0}\n経験値 {1}", data.st_lv, per);
        }

        // Returns an empty string when the pet entry is missing.
        return ret;
    }

    IEnumerator GetStatus()
    {
        CommonUtilBase.CreateConnectDialog();

        // Yielding the IEnumerator runs it as a nested coroutine, so the description panel is
        // filled before the connect dialog is removed.
        yield return GetStatusText((statusText) =>
       {
           m_StateDescPanel.DescText = statusText;
       }, m_SelectPetData);

        CommonUtilBase.DeleteConnectDialog();
        yield break;
    }

    public static IEnumerator GetStatusText(System.Action<string> desc, PetData petData)
    {
        var statusText = string.Empty;

        var ele = GlobalResources.GLOBAL_RESOURCES.petsData.find(petData.pet_no);

        if (ele == null)
        {
            desc(statusText);
            yield break;
        }

        // A found entry for the next level means the pet can still gain experience.
        var table = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(ele.exp_table_no, (short)(petData.st_lv + 1));

        // 次レベルがない
        if (table == null)
        {
            // Max-level form of the header line; the other branch shows a percentage from
            // GetLvPer.
            statusText += string.Format("Lv.{0}（経験値　最大）\n", petData.st_lv);
        }
        else
        {
            var per = GetLvPer(petData);
            statusText += string.Format("Lv.{0}（経験値{1}％）\n", petData.st_lv, per);
        }

        statusText += "－－－－－－－－－－－－－－－－－\n";

        // A non-positive uid requests the effects by pet number and level; a positive uid requests
        // them for that pet instance.
        if (petData.pet_uid <= 0)
        {
            yield return CommonApi.PetGetStatusEffectStart((info) =>
            {
                statusText += GetStatusEffectText(info);
            }, ele.pet_no, petData.st_lv);
        }
        else
        {
            yield return CommonApi.PetGetStatusEffectStart((info) =>
            {
                statusText += GetStatusEffectText(info);
            }, petData.pet_uid);
        }

        statusText += "－－－－－－－－－－－－－－－－－\n";

        // The pet description from the master table comes last, after the second separator.
        statusText += ele.pet_desc;

        // The callback fires once with the finished text; the early exit above also calls it, with
        // an empty string.
        desc(statusText);
    }

    /// <summary>
    /// Builds one "label +N" line for each stat bonus that is non-zero. For example, add_hp 20
    /// gives the HP label followed by " +20". Zero stats are left out, and a missing info value
    /// gives an empty string.
    /// </summary>
    static string GetStatusEffectText(PetGetStatusEffectResponse.Info? info)
    {
        var ret = string.Empty;

        if (!info.HasValue)
        {
            return ret;
        }

        var effect = info.Value;

        if (effect.add_hp != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1287) + " +{0}\n", effect.add_hp);
        }
        if (effect.add_sp != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1288) + " +{0}\n", effect.add_sp);
        }
        if (effect.add_str != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1262) + " +{0}\n", effect.add_str);
        }
        if (effect.add_int != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1263) + " +{0}\n", effect.add_int);
        }
        if (effect.add_vit != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1264) + " +{0}\n", effect.add_vit);
        }
        if (effect.add_men != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1265) + " +{0}\n", effect.add_men);
        }
        if (effect.add_dex != 0)
        {
            ret += string.Format(StringTable.GetStringTable((StringTable.TableData)1266) + " +{0}\n", effect.add_dex);
        }

        return ret;
    }

    /// <summary>
    /// Percentage of the experience needed for the current level. With current total_exp 100, next
    /// total_exp 300 and st_exp 50, the total is 200 and the result is (int)(50 / 200 * 100) = 25.
    /// It returns 0 when the pet entry or either level entry is missing, as at max level.
    /// </summary>
    public static int GetLvPer(PetData petData)
    {
        var ret = 0;

        var ele = GlobalResources.GLOBAL_RESOURCES.petsData.find(petData.pet_no);
        if (ele == null)
        {
            return ret;
        }

        var curTable = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(ele.exp_table_no, (short)petData.st_lv);
        var nextTable = GlobalResources.GLOBAL_RESOURCES.petLevelsData.find(ele.exp_table_no, (short)(petData.st_lv + 1));

        if (curTable != null && nextTable != null)
        {
            var total = nextTable.total_exp - curTable.total_exp;
            // st_exp is divided directly by the gap between levels, and the cast truncates toward
            // zero.
            ret = (int)(((float)petData.st_exp / total) * 100);
        }

        return ret;
    }

    public void SetFocus()
    {
        // Lets a prefab or host opt out of creating its own focus component.
        if (dontCreateFocus)
        {
            return;
        }

        // フォーカス設定
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.All,this.gameObject);
        // Focus starts on the OK button, which is the parent object of its label.
        m_FocusCom.selectedObject = m_OkButtonLabel.transform.parent.gameObject;
    }

    /// <summary>
    /// Focus order: OK, cancel, the Preview and Status tabs, the feed button, then the description
    /// panel's own focusable objects. Button objects are taken as the parents of their labels.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        if (null != m_OkButtonLabel)
        {
            focusObjs.Add(m_OkButtonLabel.transform.parent.gameObject);
        }
        if (null != m_CancelButtonLabel)
        {
            focusObjs.Add(m_CancelButtonLabel.transform.parent.gameObject);
        }

        focusObjs.Add(m_PreviewButtonLabel.transform.parent.gameObject);
        focusObjs.Add(m_StatusButtonLabel.transform.parent.gameObject);

        if (null != m_ToFeedButtonObj)
        {
            focusObjs.Add(m_ToFeedButtonObj);
        }

        focusObjs.AddRange(m_StateDescPanel.GetFocusObjList());
        return focusObjs;
    }

    /// <summary>
    /// Clearing the flag after the frame's updates re-enables click handling for the next frame.
    /// </summary>
    protected override void LateUpdate()
    {
        base.LateUpdate();
        m_isAlreadyClick = false;
    }

    /// <summary>
    /// Hides the feed and cancel buttons and moves the OK button's container to local x 0, so only
    /// the OK button remains.
    /// </summary>
    public void SetOneButton()
    {
        m_ToFeedButtonObj.SetActive(false);
        m_CancelButtonLabel.transform.parent.gameObject.SetActive(false);
        m_OkButtonLabel.transform.parent.parent.SetLocalPosX(0);
    }
}
