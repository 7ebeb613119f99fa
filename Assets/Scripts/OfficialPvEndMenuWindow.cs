/*
 * Shows an end-of-tournament menu for an official PV session, from which the player opens one of
 * two ranking views or closes. Create instantiates the prefab and then injects the session element
 * and result callback; Awake fills the labels from the string table and builds vertical focus
 * navigation, and Start later switches the title for final tournaments. Opening a ranking hides
 * this window until the ranking window's callback shows it again, while closing reports
 * WINDOW_CLOSE to the caller and then destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class OfficialPvEndMenuWindow : UiPanelControl
{
    [SerializeField] private UILabel TitleLabel;
    [SerializeField] private UILabel PreliminaryRankButtonLabel;
    [SerializeField] private UILabel FinalRankButtonLabel;
    [SerializeField] private UILabel CloseButtonLabel;
    [SerializeField] private UILabel TextLabel;

    protected OfficialPvElement PvInSessionEle;
    private UIFocusableComponent m_FocusCom;

    private Action<GameConstants.WindowResult> result;

    public static OfficialPvEndMenuWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele)
    {
        var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, UiPanelControl.OFFICIAL_PV_END_MENU_WINDOW)
            .GetComponent<OfficialPvEndMenuWindow>();

        window.PvInSessionEle = ele;
        window.result = res;
        return window;
    }

    protected override void Awake()
    {
        base.Awake();
        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_Title);
        PreliminaryRankButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_PreliminaryRankButtonLabel);
        FinalRankButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_FinalRankButtonLabel);
        CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_CloseButton);
        TextLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_Text);
        SetFocus();
    }

    /// <summary>
    /// Start runs after Create has assigned PvInSessionEle, so the tournament-type title is chosen
    /// here rather than in Awake; any type other than PRELIMINARY or FINAL keeps the Awake title.
    /// </summary>
    void Start()
    {
        if (PvInSessionEle != null)
        {
            if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PRELIMINARY)
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_Title);
            }
            else if (PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.FINAL)
            {
                TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.UI_PvEndMenu_FinalTitle);
            }
        }
    }

    public override void OnChildClick(GameObject component)
    {
        string componentName = component.name;

        if (componentName == m_RankButtonName)
        {
            // The window is only deactivated, not destroyed, so the callback below can reactivate
            // this same instance whatever result the ranking window returns.
            gameObject.SetActive(false);

            OfficialPvRankingWindow.Create((res) => {
                this.gameObject.SetActive(true);
            }, PvInSessionEle, false, false, 0);
        }
        else if (componentName == m_RankDetailsButtonName)
        {
            gameObject.SetActive(false);

            // Differs from the other ranking branch only in the first bool argument.
            OfficialPvRankingWindow.Create((res) => {
                this.gameObject.SetActive(true);
            }, PvInSessionEle, true, false, 0);
        }
        else if (componentName == m_UnderCloseButtonName)
        {
            result(GameConstants.WindowResult.WINDOW_CLOSE);
            Destroy(this.gameObject);
        }
    }

    public override void OnBackKey()
    {
        // The back key is ignored while an overlay panel exists, so it does not close this window
        // underneath it.
        if (OverlayUiPanelControl.isExist) { return; }

        result(GameConstants.WindowResult.WINDOW_CLOSE);
        Destroy(this.gameObject);
    }

    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL_ONLY, this.gameObject);
    }
    /// <summary>
    /// The list order sets the vertical focus order: preliminary, final, then close; each focus
    /// target is the parent object of the button's label.
    /// </summary>
    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        focusObjs.Add(PreliminaryRankButtonLabel.transform.parent.gameObject);
        focusObjs.Add(FinalRankButtonLabel.transform.parent.gameObject);
        focusObjs.Add(CloseButtonLabel.transform.parent.gameObject);

        return focusObjs;
    }
}
