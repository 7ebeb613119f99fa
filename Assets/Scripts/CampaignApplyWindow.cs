/*
 * Lists campaign application entries as selectable bars and shows the details of one chosen entry,
 * with apply and homepage buttons. Awake fills the localized labels and hides the action buttons.
 * SetElements grows a reusable pool of bars from a prefab, binds data to them, hides the extras,
 * re-lays out the grid and rebuilds vertical focus. Bar clicks only pass through onClickBar and do
 * not select anything here; highlighting and the detail pane change only when SetDetailElement is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignApplyWindow : UiPanelControl
{
    protected override void Awake()
    {
        // The list is created before anything else in the window runs, because the methods below
        // index barList without null checks.
        barList = new List<CampaignApplyBar>();

        base.Awake();

        // label
        leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.InvitationCampaign_ToApplyButton_ApplyConditions);
        urlButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.InvitationCampaign_ToApplyButton_VisitHPButton);
        applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.InvitationCampaign_ToApplyButton_ApplyButton);
        closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL);

        // The action buttons stay hidden until SetDetailElement receives a non-null entry.
        SetButtonsActive(false);
    }

    public override void OnChildClick(GameObject component)
    {
        // Matching is by reference against the inspector-assigned objects, so clicks on any other
        // child, such as a bar, do nothing here.
        if (component == closeButton)
        {
            //  close
            onClickClose.Invoke();
        }
        else if (component == urlButton)
        {
            // open url
            onClickUrl.Invoke();
        }
        else if (component == applyButton)
        {
            //  apply 
            onClickApply.Invoke();
        }
    }

    /// <summary>
    /// The back key behaves exactly like the close button.
    /// </summary>
    public override void OnBackKey()
    {
        // close
        onClickClose.Invoke();
    }

    public void SetElements(CampaignApplyControl.CampaignApplyBarData[] datas)
    {
        // With no entries, one bar is kept (created if the pool is empty) with null data, the
        // other bars are hidden, and the detail pane is cleared; this path neither repositions the
        // grid nor rebuilds focus.
        if (datas.Length == 0)
        {
            if (barList.Count == 0)
            {
                CreateBars(1);
            }

            barList[0].data = null;
            barList[0].NonSelect();

            for (var i = 1; i < barList.Count; i++)
            {
                barList[i].gameObject.SetActive(false);
            }

            rightTitleLabel.text = string.Empty;
            detailLabel.text = string.Empty;
            SetDetailElement(null);
            return;
        }

        //  生成数が足りなかったら補填する
        var countDiff = datas.Length - barList.Count;
        if (countDiff > 0)
        {
            CreateBars(countDiff);
        }

        //  Elementを設定する
        for (var i = 0; i < datas.Length; i++)
        {
            barList[i].data = datas[i];
            barList[i].gameObject.SetActive(true);
            // Every shown bar starts unselected, but the detail pane keeps whatever it showed
            // before.
            barList[i].NonSelect();
        }

        //  足りない分のElementは非表示にしておく
        for (var i = datas.Length; i < barList.Count; i++)
        {
            barList[i].gameObject.SetActive(false);
        }

        // Asks the grid to lay out its currently active bars again.
        barRoot.repositionNow = true;

        // Focus is rebuilt on every call from the whole pool, including bars that were just
        // hidden.
        SetFocus();
    }

    public void SetDetailElement(CampaignApplyControl.CampaignApplyBarData data)
    {
        for (var i = 0; i < barList.Count; i++)
        {
            // The object casts force a reference comparison; null data never matches, so passing
            // null deselects every bar.
            if (data != null && (object)data == (object)barList[i].data)
            {
                barList[i].Select();
            }
            else
            {
                barList[i].NonSelect();
            }
        }

        if (data != null)
        {
            rightTitleLabel.text = data.element.name;
            detailLabel.text = CampaignApplyControl.CreateDetailText(data.element);
            SetButtonsActive(true);

            // An entry that is already applied keeps its buttons visible but shows a disabled,
            // greyed apply button.
            SetApplyButtonActive(!data.isApplied);
        }
        else
        {
            rightTitleLabel.text = string.Empty;
            detailLabel.text = string.Empty;
            SetButtonsActive(false);
            // This also sets the apply label to the applied text while the button is hidden.
            SetApplyButtonActive(false);
        }
    }

    private void SetApplyButtonActive(bool isActive)
    {
        // Disabling the collider blocks clicks, and the colors below only change the look.
        applyButtonCollider.enabled = isActive;

        if (isActive)
        {
            applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.InvitationCampaign_ToApplyButton_ApplyButton);
            applyButtonLabel.color = Color.white;
            applyButtonSprite.color = Color.white;
        }
        else
        {
            applyButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.InvitationCampaign_ToApplyButton_Applied);
            applyButtonLabel.color = OFF_BUTTON_COLOR;
            applyButtonSprite.color = OFF_BUTTON_COLOR;
        }
    }

    public class ButtonClickEvent : UnityEngine.Events.UnityEvent { }
    public class BarClickEvent : UnityEngine.Events.UnityEvent<CampaignApplyControl.CampaignApplyBarData> { }

    [SerializeField] private UILabel _leftTitleLabel;
    [SerializeField] private UILabel _rightTitleLabel;
    [SerializeField] private UILabel _urlButtonLabel;
    [SerializeField] private UILabel _applyButtonLabel;
    [SerializeField] private UILabel _closeButtonLabel;
    [SerializeField] private UILabel _detailLabel;
    [SerializeField] private GameObject _urlButton;
    [SerializeField] private GameObject _applyButton;
    [SerializeField] private GameObject _closeButton;
    [SerializeField] private BoxCollider _applyButtonCollider;
    [SerializeField] private UISprite _applyButtonSprite;
    [SerializeField] private UIGrid _barRoot;

    private UILabel leftTitleLabel { get { return _leftTitleLabel; } }
    private UILabel rightTitleLabel { get { return _rightTitleLabel; } }
    private UILabel urlButtonLabel { get { return _urlButtonLabel; } }
    private UILabel applyButtonLabel { get { return _applyButtonLabel; } }
    private UILabel closeButtonLabel { get { return _closeButtonLabel; } }
    private UILabel detailLabel { get { return _detailLabel; } }
    private GameObject urlButton { get { return _urlButton; } }
    private GameObject applyButton { get { return _applyButton; } }
    private GameObject closeButton { get { return _closeButton; } }
    private BoxCollider applyButtonCollider { get { return _applyButtonCollider; } }
    private UISprite applyButtonSprite { get { return _applyButtonSprite; } }
    private UIGrid barRoot { get { return _barRoot; } }

    public virtual ButtonClickEvent onClickUrl { get { return _onClickUrl; } }
    public virtual ButtonClickEvent onClickApply { get { return _onClickApply; } }
    public virtual ButtonClickEvent onClickClose { get { return _onClickClose; } }
    public virtual BarClickEvent onClickBar { get { return _onClickBar; } }

    private List<CampaignApplyBar> barList { get; set; }

    /// <summary>
    /// Grey tint for the disabled apply button's label and sprite.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(0x79, 0x79, 0x79, 0xff); // #797979
    private ButtonClickEvent _onClickUrl = new ButtonClickEvent();
    private ButtonClickEvent _onClickApply = new ButtonClickEvent();
    private ButtonClickEvent _onClickClose = new ButtonClickEvent();
    private BarClickEvent _onClickBar = new BarClickEvent();

    private void CreateBars(int createCount)
    {
        // The prefab is loaded again on each call, and the cast fails if the asset is not a
        // GameObject.
        var barObj = (GameObject)Resources.Load("Prefabs/UI/DownloadBoosterModal/ApplySelectBar");

        for (var i = 0; i < createCount; i++)
        {
            var createObj = Instantiate(barObj);
            // Passing false keeps the prefab's local transform under the grid instead of
            // preserving its world position.
            createObj.transform.SetParent(barRoot.transform, false);
            var bar = createObj.GetComponent<CampaignApplyBar>();
            // Each new bar's click goes straight to onClickBar with its data. The listener is
            // added once, at creation, because pooled bars are reused.
            bar.onClick.AddListener(onClickBar.Invoke);
            barList.Add(bar);
        }
    }

    public void SetButtonsActive(bool isActive)
    {
        applyButton.gameObject.SetActive(isActive);
        urlButton.gameObject.SetActive(isActive);
    }

    private void SetFocus()
    {
        focus = UIFocusableComponent.CreateAndSetFocus(
            parts: GetFocusObjList().ToArray(),
            mode: UIFocusableComponent.OperationMode.VERTICAL,
            owner: this.gameObject
        );
    }

    private List<GameObject> GetFocusObjList()
    {
        // Vertical navigation order is every bar top to bottom, then close, apply and URL.
        var focusObjs = new List<GameObject>();

        // 申し込み情報
        for (var i = 0; i < barList.Count; i++)
        {
            focusObjs.Add(barList[i].gameObject);
        }

        // 閉じる
        focusObjs.Add(closeButton);

        // 申し込み
        focusObjs.Add(applyButton);

        // URLを開く
        focusObjs.Add(urlButton);

        return focusObjs;
    }

    /// <summary>
    /// Replaced by each SetFocus call.
    /// </summary>
    private UIFocusableComponent focus;
}
