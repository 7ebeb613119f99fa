/*
 * Shows a confirmation window for moving the home field to another field. Create instantiates the
 * prefab and calls Init, which stores the result callback and target field number and fills the
 * current and target field name labels; Awake fills the fixed texts and sets up focus. A click
 * starts a coroutine that either shows a notice that the target is already home, or asks the
 * server to change home and shows a success or failure notice. Each exit path calls the callback
 * and destroys the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseSaveWindow : UiPanelControl {
    [SerializeField]
    private UILabel TitleLabel;
    [SerializeField]
    private UILabel NowBaseTextLabel;
    [SerializeField]
    private UILabel AfterBaseTextLabel;
    [SerializeField]
    private UILabel Message2Label;
    [SerializeField]
    private UILabel YesLabel;
    [SerializeField]
    private UILabel NoLabel;
    [SerializeField]
    private UILabel NowBaseNameLabel;
    [SerializeField]
    private UILabel AfterBaseNameLabel;
    /// <summary>
    /// Result callback: it receives true only when a change request was sent to the server, whether
    /// or not the request succeeded.
    /// </summary>
    private System.Action<bool> action;
    private int fieldNo;
    private UIFocusableComponent m_FocusCom;

    public static BaseSaveWindow Create(System.Action<bool> res, int field_no) {
        var window = CommonApiBase.CreateUi("CommonWindows/SaveWindow", "BaseSaveWindow").GetComponent<BaseSaveWindow>();
        window.Init(res, field_no);
        return window;
    }

    protected override void Awake() {
        base.Awake();

        this.TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.HOMECHANGE);
        this.NowBaseTextLabel.text = StringTable.GetStringTable(StringTable.TableData.HOMECHANGE_SUB1);
        this.AfterBaseTextLabel.text = StringTable.GetStringTable(StringTable.TableData.HOMECHANGE_SUB2);
        this.Message2Label.text = StringTable.GetStringTable(StringTable.TableData.HOMECHANGE_SUB3);
        this.YesLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_YES);
        this.NoLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_NO);

        this.SetFocus();
    }

    private void Init(System.Action<bool> res, int field_no) {
        this.action = res;
        this.fieldNo = field_no;

        var home_no = NetManager.inst.homeFieldNo;
        var element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(home_no);
        // If the current home field is not found, this label keeps the text it already had, while
        // the target label below is cleared instead.
        if (element != null) {
            this.NowBaseNameLabel.text = element.field_jname;
        }

        element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(field_no);
        this.AfterBaseNameLabel.text = element != null ? element.field_jname : string.Empty;
    }

    private void WindowOnOff(bool enable) {
        for (int i = 0; i < transform.childCount; i++) {
            var childObj = transform.GetChild(i).gameObject;
            CommonUtilBase.SetActiveRecursively(childObj, enable);
        }
    }

    public override void OnChildClick(GameObject component) {
        StartCoroutine(OnClickTask(component));
    }

    IEnumerator OnClickTask(GameObject component) {
        string name = component.name;

        if (name == Module.gwl<string>(1297308349u)) {
            // Only the children are hidden, so the notice windows show alone while this GameObject
            // stays active and the coroutine keeps running.
            this.WindowOnOff(false);

            if (NetManager.inst.homeFieldNo == fieldNo) {
                yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.HOMECHANGECOMPLATE),
                    StringTable.GetStringTable(StringTable.TableData.HOMECHANGECOMPLATEMESSAGE));

                action(false);
                Destroy(this.gameObject);
            } else {
                // Starts as NONE, so if the callback never assigns a value, the result counts as a
                // failure.
                ServerApiResult res = ServerApiResult.NONE;

                yield return CommonApi.ChangeHomeStart((apiResult) => res = apiResult, fieldNo, 1);

                if (res != ServerApiResult.OK) {
                    yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.HOMECHANGEFAILED),
                        StringTable.GetStringTable(StringTable.TableData.HOMECHANGEFAILEDMESSAGE));
                } else {
                    // The locally stored home field changes only after the server answers OK.
                    NetManager.inst.homeFieldNo = fieldNo;
                    MenuIconExec.DeleteIcon(MenuIconDatas.IconKind.HomeReturn);

                    yield return GuildManager.CreateOkWindowTask(StringTable.GetStringTable(StringTable.TableData.HOMECHANGESTART),
                        StringTable.GetStringTable(StringTable.TableData.HOMECHANGESTARTMESSEGE));
                }

                // Called with true even after a failed request, so the caller learns that a change
                // was attempted.
                action(true);
                Destroy(this.gameObject);
            }
        } else if (name == Module.gwo<string>(1394151653u)) {
            action(false);
            Destroy(this.gameObject);
        }
    }

    public override void OnBackKey() {
        // The back key is ignored while an overlay panel exists, so the callback and the window
        // stay untouched.
        if (OverlayUiPanelControl.isExist) return;
        action(false);
        Destroy(this.gameObject);
    }

    private void SetFocus() {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(),UIFocusableComponent.OperationMode.CameraRecog, this.gameObject);
    }

    /// <summary>
    /// The focus targets are the parent objects of the two answer labels, in that order.
    /// </summary>
    private List<GameObject> GetFocusObjList() {
        List<GameObject> resultList = new List<GameObject>();

        //フォーカス
        resultList.Add(YesLabel.transform.parent.gameObject);
        resultList.Add(NoLabel.transform.parent.gameObject);

        return resultList;
    }
}
