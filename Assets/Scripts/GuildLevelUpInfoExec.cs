/*
 * Shows a guild's level-up conditions and lets the leader start a level-up. Awake fills the fixed
 * labels, stores the close button's position, hides the panel and registers focus navigation.
 * InitInfo asks the server for the level-up check, then either shows condition text built by
 * CreateLevelUpInfoString or shows a failure dialog and closes. Clicks go through OnChildClick to
 * OnClickTask, which either returns to the guild status panel or hands off to the level-up panel's
 * LevelUpStart. While that hand-off runs, m_eventSkip makes OnBackKey do nothing.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class GuildLevelUpInfoExec : UiPanelControl
{
	///////////////////////////////////////////////////////////
	// 전역변수
	///////////////////////////////////////////////////////////
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_InfoLabel;
	[SerializeField] private UILabel m_GuildLvLabel;
	[SerializeField] private UILabel m_LvUpInfoTitleLabel;
	[SerializeField] private UILabel m_CloseBtnLabel;
	[SerializeField] private UILabel m_LevelUpBtnLabel;
	[SerializeField] private UILabel m_lvUpInfoDetailLabel;
	[SerializeField] private GameObject m_lvUpButtonObj;
	[SerializeField] UISprite m_lvUpButtonSprite;
    [SerializeField] UILabel m_lvUpButtonLabel;
	[SerializeField] private GameObject m_closeButtonObj;
	[SerializeField] private UIDraggablePanel m_LvUpInfoDetailPanel;

    /// <summary>
    /// Copied from the guild status panel at the start of InitInfo and appended to the guild level
    /// label.
    /// </summary>
    private int m_guildLv = 1;
    /// <summary>
    /// True only when the server answers GUILD_LEVELUP_SUCCESS, and decides whether the leader's
    /// level-up button is clickable or greyed out.
    /// </summary>
    private bool m_isLvUp = false;
    /// <summary>
    /// The close button's layout position from Awake. InitInfo starts from this copy on every
    /// opening, so moving the button to x 0 once does not carry over to the next opening.
    /// </summary>
    private Vector3 m_defaultPos = Vector3.zero;
    /// <summary>
    /// Set when the level-up sequence is handed off and cleared only by InitInfo, so the back key
    /// stays ignored until the panel is opened again.
    /// </summary>
    private bool m_eventSkip = false;

    /// <summary>
    /// Grey tint applied to both the sprite and the label of the disabled level-up button.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);

    private const string HEADER = "・";
    private const string FOOTER = "\n";

    /// <summary>
    /// Static and filled lazily on first use, so all instances share one table that maps a wording
    /// key to a format pattern from 0 to 4.
    /// </summary>
    private static Dictionary<string, int> s_tableIndexDic;

	///////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////
	// 멤버함수
	///////////////////////////////////////////////////////////
    protected override void Awake()
    {
        base.Awake();
        
        // Captured before InitInfo can move the button.
        m_defaultPos = m_closeButtonObj.transform.localPosition;

        m_LvUpInfoTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_INFO_TITLE);
        m_CloseBtnLabel.text      = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_CLOSE_BTN);
        m_LevelUpBtnLabel.text    = StringTable.GetStringTable(StringTable.TableData.LEVUP_INFO_BTN);

        m_TitleLabel.text  = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_TITLE);
        m_InfoLabel.text   = Module.gwo<string>(3643769255u) + StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_INFO);
        m_GuildLvLabel.text= StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_GUILD_LV);
        
        // The panel stays hidden until InitInfo has a server result.
        this.AllWindowOnOff(false);

        this.SetFocus();
    }

    public IEnumerator InitInfo()
    {
        // Assumes the guild status panel already holds the current level and leader flag.
        var _r = GuildManager.m_inst.guildMenu.guildStatus;

        this.m_eventSkip = false;

        // Children are hidden and a connect dialog is shown while the request is pending.
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
        CommonUtilBase.CreateConnectDialog();

        this.m_guildLv = _r.GuildLv;
        this.m_isLvUp = false;

        ServerApiResult _result = ServerApiResult.ERROR;
        GuildLevelUpCheckInfo[] _infoS = null;

        yield return CommonApi.GuildLevelUpCheckStart((ret_result, ret_infoS) =>
        {
            _result = ret_result;
            _infoS = ret_infoS;

            // An empty condition list is turned into CONTENTS_INSPECT. That branch shows a fixed
            // message and never reads _infoS[0].
            if (_infoS.Length == 0)
            {
                _result = ServerApiResult.CONTENTS_INSPECT;
            }

            this.m_isLvUp = (_result == ServerApiResult.GUILD_LEVELUP_SUCCESS);
        });

        // The level label is refreshed whatever the result, including ERROR.
        this.m_GuildLvLabel.text = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_GUILD_LV) + m_guildLv;
        CommonUtilBase.DeleteConnectDialog();

        // One frame passes after the connect dialog is removed before the panel is laid out.
        yield return null;

        // Any result other than ERROR shows the panel, including CONTENTS_INSPECT and results that
        // do not allow a level-up.
        if (_result != ServerApiResult.ERROR)
        {
            this.AllWindowOnOff(true);
            // Scrolls the detail list back to its start, so a reopened panel does not keep the old
            // scroll offset.
            this.m_LvUpInfoDetailPanel.ResetPosition();
            var newPos = m_defaultPos;
            this.m_lvUpInfoDetailLabel.text = string.Empty;

            if (_result == ServerApiResult.CONTENTS_INSPECT)
            {
                this.m_lvUpInfoDetailLabel.text = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_ENOUGH);
                CommonUtilBase.SetActiveRecursively(this.m_lvUpButtonObj, false);
                // With the level-up button hidden, the close button moves to x 0. The y and z
                // values stay at their defaults.
                newPos.x = 0;
                this.m_closeButtonObj.transform.localPosition = newPos;
            }
            else
            {
                // The wordingTitle of the first entry chooses the text template for the whole
                // list.
                this.m_lvUpInfoDetailLabel.text = this.CreateLevelUpInfoString(_infoS[0].wordingTitle, _infoS);

                if (_r.isLeader)
                {
                    CommonUtilBase.SetActiveRecursively(this.m_lvUpButtonObj, true);

                    // A leader always sees the button, but it only takes input when the server
                    // allowed the level-up.
                    if (this.m_isLvUp)
                    {
                        this.m_lvUpButtonObj.GetComponent<Collider>().enabled = true;// 버튼 켜기
                        this.m_lvUpButtonSprite.color = Color.white;// 버튼 켜기
                        this.m_lvUpButtonLabel.color = Color.white;// 버튼 켜기
                    }
                    else
                    {
                        this.m_lvUpButtonObj.GetComponent<Collider>().enabled = false;// 버튼 끄기
                        this.m_lvUpButtonSprite.color = OFF_BUTTON_COLOR;// 버튼 끄기
                        this.m_lvUpButtonLabel.color = OFF_BUTTON_COLOR;// 버튼 끄기
                    }

                    // A leader's close button keeps its default place next to the level-up button.
                    this.m_closeButtonObj.transform.localPosition = newPos;
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(this.m_lvUpButtonObj, false);
                    newPos.x = 0;
                    this.m_closeButtonObj.transform.localPosition = newPos;
                }
            }
        }
        else
        {
            string _title = StringTable.GetStringTable(StringTable.TableData.LEVEL_UP_TITLE);
            string _text  = StringTable.GetStringTable(StringTable.TableData.MESSAGE_FAILURE_LEVEL_UP);

            // On ERROR the user confirms an OK window, and then the panel closes back to guild
            // status.
            yield return GuildManager.CreateOkWindowTask(_title, _text);

            yield return this.WindowClose();
        }
	}
	
    private void AllWindowOnOff(bool _b)
    {
        CommonUtilBase.SetActiveRecursively(this.gameObject, _b);
    }

    /// <summary>
    /// Switches back to the guild status panel and waits for its InitInfo to finish before this
    /// panel is deactivated.
    /// </summary>
    IEnumerator WindowClose()
    {
        CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
        CommonUtilBase.SetActiveRecursively(GuildManager.m_inst.guildMenu.guildStatus.gameObject, true);
        yield return GuildManager.m_inst.guildMenu.guildStatus.InitInfo();
        this.AllWindowOnOff(false);
    }//

    /// <summary>
    /// Looks up the template text for _table_name, then picks a fill pattern through
    /// s_tableIndexDic. A null or unknown name gives -1, which falls to the default case. For
    /// example, a pattern 2 key with one MEMBER_CNT entry of member_cnt 20 turns the template's {0}
    /// into 20.
    /// </summary>
    private string CreateLevelUpInfoString(string _table_name, GuildLevelUpCheckInfo[] _infoS)
    {
        string r = string.Empty;
        string tmp = StringTable.StringTableGetValue(_table_name);
        int tableIndex = -1;
        int memberCnt;

        if (_table_name != null)
        {
            if (s_tableIndexDic == null)
            {
                // The capacity equals the twelve keys added. Dictionary.Add throws on a duplicate
                // key, so every key must be distinct.
                s_tableIndexDic = new Dictionary<string, int>(12);

                s_tableIndexDic.Add(Module.gwl<string>(581243445u), 0);
                s_tableIndexDic.Add(Module.gwp<string>(1181558720u), 1);
                s_tableIndexDic.Add(Module.gwn<string>(467886347u), 1);
                s_tableIndexDic.Add(Module.gwn<string>(1890919747u), 1);

                s_tableIndexDic.Add(Module.gwl<string>(3925738325u), 2);
                s_tableIndexDic.Add(Module.gwo<string>(3281871513u), 3);
                s_tableIndexDic.Add(Module.gwn<string>(1865052651u), 3);
                s_tableIndexDic.Add(Module.gwl<string>(2719806381u), 3);

                s_tableIndexDic.Add(Module.gwl<string>(2482188277u), 4);
                s_tableIndexDic.Add(Module.gwp<string>(1537865856u), 4);
                s_tableIndexDic.Add(Module.gwm<string>(1673358005u), 4);
                s_tableIndexDic.Add(Module.gwo<string>(3426268233u), 4);
            }

            if (!s_tableIndexDic.TryGetValue(_table_name, out tableIndex))
            {
                tableIndex = -1;
            }
        }

        switch (tableIndex)
        {
            // Pattern 0 uses the template text unchanged.
            case 0:
                r = tmp;
                break;
            // Patterns 1 and 3 put the first entry's skill list into {0}. They differ only in the
            // two strings passed to ConvertGuildSkillString.
            case 1:
                r = string.Format(tmp,
                    GuildUtil.ConvertGuildSkillString(_infoS[0].skillarray, Module.gwo<string>(4221356135u), Module.gwn<string>(3238958533u)));
                break;
            case 2:
                // If several entries are MEMBER_CNT, the last one wins. If none are, the count
                // stays 0.
                memberCnt = 0;
                foreach (GuildLevelUpCheckInfo itemSOneInfo in _infoS)
                {
                    if (itemSOneInfo.condType == GuildLevelUpCondType.MEMBER_CNT)
                    {
                        memberCnt = itemSOneInfo.member_cnt;
                    }
                }
                r = string.Format(tmp, memberCnt);
                break;
            case 3:
                r = string.Format(tmp,
                    GuildUtil.ConvertGuildSkillString(_infoS[0].skillarray, Module.gwn<string>(3313814861u), Module.gwm<string>(3882410139u)));
                break;
            case 4:
                memberCnt = 0;
                foreach (GuildLevelUpCheckInfo itemSOneInfo in _infoS)
                {
                    if (itemSOneInfo.condType == GuildLevelUpCondType.MEMBER_CNT)
                    {
                        memberCnt = itemSOneInfo.member_cnt;
                    }
                }
                // Pattern 4 fills {0} with the skill list and {1} with the member count found by
                // the loop above.
                r = string.Format(tmp,
                    GuildUtil.ConvertGuildSkillString(_infoS[0].skillarray, Module.gwm<string>(2715474579u), Module.gwm<string>(3882410139u)),
                    memberCnt);
                break;
            // Also covers -1, so an unmapped name still gets the skill list in {0}.
            default:
                r = string.Format(tmp,
                    GuildUtil.ConvertGuildSkillString(_infoS[0].skillarray, Module.gwm<string>(2715474579u), Module.gwn<string>(3238958533u)));
                break;
        }

        return r;
    }//


	///////////////////////////////////////////////////////////
	// 상속받은 자식이 오버라이딩하는 기본 콜백함수 목록
	// OnBackKey
	///////////////////////////////////////////////////////////
	public override void OnChildClick(GameObject component)
    {
        // Runs as a coroutine so the handler can wait for other panels' sequences to finish.
        StartCoroutine(this.OnClickTask(component));
    }
    
    IEnumerator OnClickTask(GameObject component)
    {
        string _name = component.name;

        // Matches on the clicked object's name. Any other name only waits one frame.
        if (_name == Module.gwm<string>(1026639725u))
        {
            yield return this.WindowClose();
        }
        else if (_name == Module.gwo<string>(2943546091u))
        {
            // Set before the hand-off so a back key press during LevelUpStart cannot close this
            // panel halfway.
            this.m_eventSkip = true;
            CommonUtilBase.SetChildActiveRecursively(this.gameObject, false);
            CommonUtilBase.SetActiveRecursively(GuildManager.m_inst.guildMenu.guildLvUp.gameObject, true);
            yield return GuildManager.m_inst.guildMenu.guildLvUp.LevelUpStart();
            // This panel is hidden only after the level-up sequence completes.
            this.AllWindowOnOff(false);
        }

        yield return null;
    }


    public override void OnBackKey()
    {
        // Ignored while the level-up sequence owns the screen.
        if (this.m_eventSkip)
        {
            return;
        }

		StartCoroutine(this.WindowClose());
    }
    
    /// <summary>
    /// The list order (a child found by name, then the level-up button, then the close button) sets
    /// the up/down focus order.
    /// </summary>
    void SetFocus()
    {
        List<GameObject> buttons = new List<GameObject>();

        buttons.Add(this.gameObject.transform.Find(Module.gwo<string>(1302850705u)).gameObject);
        buttons.Add(this.m_lvUpButtonObj);
        buttons.Add(this.m_closeButtonObj);

        UIFocusableComponent.CreateAndSetFocus(buttons.ToArray(), UIFocusableComponent.OperationMode.UP_DOWN, this.gameObject);
    }//
	///////////////////////////////////////////////////////////
}
