/*
 * Shows a popup with one bar for each pending mail notification kind (friend, GM, guild), placed
 * beside the mail menu icon. The static NotifyFlagList records which kinds are pending and is
 * shared by every instance. Create builds the window only when none exists and at least one flag
 * is set. Awake positions it, builds the bars through InfoUpdate, sets focus and publishes itself
 * in inst, which OnDestroy clears. Choosing a bar calls SelectExec by the name handed to each bar;
 * it opens the matching mail menu, clears that flag and removes the mail icon once no flag remains
 * set.
 */
using System.Collections.Generic;
using UnityEngine;

public class MailNotifyWindow : UiPanelControl
{
    [SerializeField]
    private UISlicedSprite BackGround = null;
    [SerializeField]
    private UIGrid Grid = null;
    [SerializeField]
    private BoxCollider TapCollider = null;

    /// <summary>
    /// Count is not a kind: it sizes the flag list and bounds the loops, so a new kind goes before
    /// it and needs an entry at the same index in NotifyTextArray.
    /// </summary>
    public enum NotifyType
    {
        Friend,
        GM,
        Guild,

        Count,
    }

    /// <summary>
    /// Height of one bar; the background's vertical scale is this times the bar count, so two
    /// pending kinds give 120.
    /// </summary>
    private readonly float BAR_SIZE = 60f;
    /// <summary>
    /// Each bar gets this method name to call on this window when it is chosen.
    /// </summary>
    private readonly string SELECT_METHOD_NAME = nameof(SelectExec);
    private List<GameObject> barList = null;
    private GameObject barPrefab = null;
    private string[] NotifyTextArray =
    {
        StringTable.GetStringTable(StringTable.TableData.MAIL_NOTIFY_FRIEND),
        StringTable.GetStringTable(StringTable.TableData.MAIL_NOTIFY_GM),
        StringTable.GetStringTable(StringTable.TableData.MAIL_NOTIFY_GUILD),
    };
    /// <summary>
    /// Makes Delete start the closing tweens only once.
    /// </summary>
    private bool isDeleting = false;
    public static MailNotifyWindow inst = null;
    private UIFocusableComponent m_FocusCom = null;

    public static List<bool> NotifyFlagList;

    /// <summary>
    /// Fills one false flag per kind, so the list holds three entries before any SetNotifyFlag
    /// call.
    /// </summary>
    static MailNotifyWindow()
    {
        List<bool> NotifyList = new List<bool>();
        for (int cnt = 0; cnt < (int)NotifyType.Count; cnt++) { NotifyList.Add(false); }
        NotifyFlagList = NotifyList;
    }

    public static void SetNotifyFlag(NotifyType type, bool flag)
    {
        int typeIndex = (int)type;
        // Indices outside the list, such as Count itself, are ignored rather than throwing.
        if (typeIndex < 0 || NotifyFlagList.Count <= typeIndex) { return; }
        NotifyFlagList[typeIndex] = flag;
    }
    public static void InitNotifyFlag()
    {
        for (int cnt = 0; cnt < (int)NotifyType.Count; cnt++) { NotifyFlagList[cnt] = false; }
    }
    public static int GetNotifyTrueCount()
    {
        int count = 0;
        for (int cnt = 0; cnt < NotifyFlagList.Count; cnt++) { if (NotifyFlagList[cnt]) { count++; } }
        return count;
    }

    public static GameObject Create()
    {
        // Returns null when a window already exists or no kind is pending.
        if (inst != null) { return null; }
        if (NotifyFlagList.Count <= 0 || !NotifyFlagList.Contains(true)) { return null; }

        return CommonApiBase.CreateUi("Common", "MailNotifyWindow");
    }

    public void Delete()
    {
        if (isDeleting) { return; }
        isDeleting = true;
        // Disabling the collider stops further taps while the closing tweens play.
        TapCollider.enabled = false;

        UITweener[] arr = gameObject.GetComponents<UITweener>();

        if (arr.Length > 0)
        {
            foreach (UITweener tw in arr)
            {
                if (tw == null) { continue; }

                // Tweens without a receiver destroy the window when they finish; Toggle then plays
                // each one in the reverse direction.
                if (tw.eventReceiver == null) { tw.callWhenFinished = nameof(DestroyObject); }
                tw.Toggle();
            }
        }
        else
        {
            // With no tweens attached, the window is destroyed at once.
            DestroyObject();
            return;
        }
    }
    private void DestroyObject()
    {
        Destroy(gameObject);
    }

    protected override void Awake()
    {
        base.Awake();
        GameObject parentPos = MenuIconManagerBase.inst == null ? null
            : MenuIconManagerBase.inst.GetIconObject(MenuIconDatas.IconKind.Mail);
        // With no mail icon to sit beside, the window destroys itself and skips setup, leaving
        // inst unset.
        if (parentPos == null) { DestroyObject(); return; }

        float x = parentPos.transform.position.x / 0.0025f;
        float y = parentPos.transform.position.y / 0.0025f;
        transform.localPosition = new Vector3(x + 180, y, -500f);

        barList = new List<GameObject>();

        barPrefab = (GameObject)Resources.Load("Prefabs/UI1280/Chat/MailNotifyBar");

        InfoUpdate();
        SetFocus();
        // inst is set last, after the bars and focus exist.
        inst = this;
    }
    /// <summary>
    /// Adds a bar for each set flag in enum order, resizes the background to fit, then sizes the
    /// tap collider to the whole UI root and sets up the slide-in tween.
    /// </summary>
    private void InfoUpdate()
    {
        TweenPosition tw = gameObject.GetComponent<TweenPosition>();
        Vector3 pos = Vector3.zero;
        if (tw != null) { pos = transform.localPosition; }

        for (int cnt = 0; cnt < NotifyFlagList.Count; cnt++)
        {
            if (!NotifyFlagList[cnt]) { continue; }

            GameObject obj = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
            if (obj != null)
            {
                MailNotifyBar bar = obj.GetComponent<MailNotifyBar>();
                bar.SetInfo(gameObject, SELECT_METHOD_NAME, (NotifyType)cnt, NotifyTextArray[cnt]);
                barList.Add(obj);
            }
        }
        Grid.Reposition();

        float x = BackGround.transform.localScale.x;
        // Max keeps the vertical scale above zero when no bar is created.
        float max = Mathf.Max(0.0001f, BAR_SIZE * barList.Count);
        BackGround.transform.localScale = new Vector3(x, max, BackGround.transform.localScale.z);

        TapCollider.size = new Vector3(GameSystemBase.UIRootWidth, GameSystemBase.UIRootHeight, 1);
        TapCollider.center = new Vector3(-tw.to.x, -pos.y, 0);
        // The tween slides the window 80 units to the right of its current position.
        tw.to = new Vector3(pos.x + 80, pos.y, pos.z);
        tw.from = pos;
    }

    private void SelectExec(NotifyType type)
    {
        switch (type)
        {
            case NotifyType.Friend:
                MailMenuWindow.Create(res => { });
                break;

            case NotifyType.GM:
                NoticeMailMenuWindow.Create(res => { });
                break;

            case NotifyType.Guild:
                MailMenuWindow.Create(res => { }, MailMenuWindow.MailType.Guild);
                break;
        }

        // Clears only the chosen kind; the icon goes once this was the last pending kind.
        SetNotifyFlag(type, false);
        if (GetNotifyTrueCount() <= 0)
        {
            MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.Mail);
        }

        // Destroyed directly, without the tweens that Delete plays.
        Destroy(gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;

        // Only the close button reacts; other child clicks are ignored.
        if (name == "btn_close") { Delete(); return; }
    }

    private void OnDestroy()
    {
        inst = null;
    }

    private void SetFocus()
    {
        // Focus covers only the bars, in the order they were created.
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.UP, gameObject);
        m_FocusCom.onCancelKeyAction = () => { Delete(); };
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (var item in barList)
        {
            list.Add(item);
        }
        return list;
    }
}
