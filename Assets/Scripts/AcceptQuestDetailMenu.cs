/*
 * Shows one quest's title and detail text in a scrollable panel, with a close button and an
 * optional report button. SetQuestInfo fills the labels and picks one of two layouts, depending on
 * whether reporting is allowed. Child clicks arrive through OnChildClick, gated by
 * isControlPermit, and run in a coroutine that either closes the window or calls the action stored
 * through reportButtonClickAction. Closing clears isControlPermit, makes the main UI visible again
 * and destroys the parent object. GetFocusObjList gives focus navigation the detail frame, the
 * report button and the close button, in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AcceptQuestDetailMenu : UiPanelControl
{
    [SerializeField] private UILabel m_titleLabel;
    [SerializeField] private UILabel m_cancelLabel;
    [SerializeField] private UILabel m_questDetailLabel;
    [SerializeField] private GameObject m_questDetailFrame;
    [SerializeField] private GameObject m_acceptOrderObjectParent;
    [SerializeField] private UIDraggablePanel questAcceptDraggablePanel;
    [SerializeField] private GameObject questAcceptScrollBarBG;
    [SerializeField] private GameObject questAcceptScrollBarFG;

    //通報申請用追加処理
    [SerializeField] private GameObject reportDescObj;                  //通報申請の説明文オブジェクト
    [SerializeField] private UILabel reportDescLabel;                   //通報申請説明文
    [SerializeField] private UILabel m_reportLabel;                     //通報申請実行ボタン
    [SerializeField] private GameObject m_reportButtonObj;              //通報申請実行ボタンオブジェクト

    private System.Action _reportButtonClickAction;

    /// <summary>
    /// The property is write-only, and each set replaces the earlier action. If it is left null,
    /// report clicks do nothing because of the check in OnClickTask.
    /// </summary>
    public System.Action reportButtonClickAction
    {
        set
        {
            _reportButtonClickAction = value;
        }
    }

    private UIFocusableComponent m_FocusCom;

    /// <summary>
    /// This is cleared on close, so clicks or back-key presses that arrive before the destroy
    /// completes are ignored.
    /// </summary>
    public bool isControlPermit = true;

    protected override void Awake()
    {
        base.Awake ();
        AddRedirectComponentToChild(m_acceptOrderObjectParent);

        // These labels come from the string table once at startup and do not depend on which quest
        // is shown.
        m_cancelLabel.text = StringTable.GetStringTable(StringTable.TableData.EreaseWord);

        //通報申請用追加処理
        m_reportLabel.text = StringTable.GetStringTable(StringTable.TableData.ReportWord);    //通報申請用ボタン読み込み
        reportDescLabel.text = StringTable.GetStringTable(StringTable.TableData.ReportDetail);    //通報申請用説明文読み込み
    }

    /// <summary>
    /// The bag and equipment arrays are only passed on to QuestUtil and are never reassigned here.
    /// </summary>
    public void SetQuestInfo(QuestBar _select_bar,
        ref InventoryListResponsePacket.Bag[] _bag,
        ref EquipListResponsePacket _equip,
        bool isReportOK)
    {
        m_titleLabel.text = _select_bar.QuestElement.quest_name;

        //報酬取得情報追加のために受注情報を追加
        m_questDetailLabel.text =
            QuestUtil.ConvertQuestDetailString(_select_bar.QuestElement, _select_bar.OrderCategory,
                _select_bar.QuestAcceptInfo, _bag, _equip,null,_select_bar.campaignElement);

        //通報申請判定用
        reportDescObj.SetActive(isReportOK);
        // The description and the button are shown or hidden together, and the layout that follows
        // makes room for them.
        m_reportButtonObj.SetActive(isReportOK);

        if (isReportOK)
        {
            ChangeReportDetailView();
        }
        else
        {
            ChangeNormalDetailView();
        }
    }

    public void WindowClose()
    {
        isControlPermit = false;
        UIManager.MainUIVisible = true;
        // The parent is destroyed, not just this object, so the whole window goes with it.
        GameObject.Destroy(this.transform.parent.gameObject);
    }

    public override void OnChildClick(GameObject component)
    {
        if (isControlPermit)
        {
            // The click is handled in a coroutine, which yields one frame after acting.
            StartCoroutine(OnClickTask(component));
        }
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        // Dispatch uses the GameObject name, so any other child name is ignored.
        if (component.name == "CloseButton")
        {
            WindowClose();
        }

        //通報申請用追加処理
        else if (component.name == "ReportButton")
        {

            if (_reportButtonClickAction != null)
            {
                _reportButtonClickAction();
            }
        }

        yield return null;
    }

    public override void OnBackKey()
    {
        if (isControlPermit)
        {
            WindowClose();
        }
    }

    //----------------------------------------------
    //フォーカス関連

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SE_JAM_ON, this.gameObject);
    }

    //フォーカスオブジェクトのリストを取得
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        focusObjs.Add(m_questDetailFrame); //くえすと詳細。これでスクロールできる
        focusObjs.Add(m_reportButtonObj);    //通報申請実行ボタン
        // The close button is the parent of the cancel label. The report button stays in the list
        // even when it is hidden.
        focusObjs.Add(m_cancelLabel.transform.parent.gameObject); //閉じるボタン

        return focusObjs;
    }

    //通報申請用追加処理
    private void ChangeReportDetailView()
    {
        //くえスト説明欄のサイズ変更（Normalでは一回り大きくする）
        m_questDetailFrame.transform.localPosition = new Vector3(-10, 40, 0);

        //縮み処理をしていた場合は大きさを修正
        m_questDetailFrame.transform.localScale = new Vector3(467, 390, 1);
        // In the report layout the frame is 390 tall, centred at y=40, so its top is 40+195=235.
        // The normal layout uses 440 at y=15, so its top is 15+220=235, which keeps the top edge
        // fixed. The clip width of 457 is 10 less than the frame's 467.
        UIPanel panel = questAcceptDraggablePanel.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(0f, 0, 457f, 390f);
        questAcceptDraggablePanel.transform.localPosition = new Vector3(-10, 40, 0);

        // The scroll bars are scaled to the same height as the clip range.
        questAcceptScrollBarBG.transform.localScale = new Vector3(20, 390, 1);
        questAcceptScrollBarFG.transform.localScale = new Vector3(20, 390, 1);
    }

    private void ChangeNormalDetailView()
    {
        //くえスト説明欄のサイズ変更（Normalでは一回り大きくする）
        m_questDetailFrame.transform.localPosition = new Vector3(-10, 15, 0);

        //規定値で設定されている以上の大きさに変えていたものを戻す
        m_questDetailFrame.transform.localScale = new Vector3(467, 440, 1);
        // These are the same steps as the report layout, with the 440 height and y=15 centre.
        UIPanel panel = questAcceptDraggablePanel.GetComponent<UIPanel>();
        panel.clipRange = new Vector4(0f, 0, 457f, 440f);
        questAcceptDraggablePanel.transform.localPosition = new Vector3(-10, 15, 0);

        questAcceptScrollBarBG.transform.localScale = new Vector3(20, 440, 1);
        questAcceptScrollBarFG.transform.localScale = new Vector3(20, 440, 1);
    }
}
