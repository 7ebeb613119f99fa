/*
 * Runs the guild board panel. On start it shows a connecting dialog and asks the server whether
 * the player may apply to a guild. It then checks the player's guild membership and scout
 * permission, which decides whether the recruit button stays usable, and creates one bar for each
 * recommended recruiting guild. Last it sets horizontal focus over the buttons and bars. Choosing
 * a bar, or the search or recruit button, hides the panel and opens another window; on success the
 * panel destroys itself, and on any other result it is shown again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildBoardMenu : UiPanelControl 
{
    [SerializeField]
    private UILabel                    TitleLabel          = null;
    [SerializeField]
    private UILabel                    SearchButtonLabel   = null;
    [SerializeField]
    private UILabel                    RecruitButtonLabel  = null;
    [SerializeField]
    private UILabel                    CloseButtonLabel    = null;

    [SerializeField]
    private GameObject                 RecruitButtonObj    = null;
    [SerializeField]
    private UISlicedSprite             RecruitButtonBack   = null;
    [SerializeField]
    private GameObject                 m_helpBookButton    = null;
    [SerializeField]
    private UILabel                    RightTitleLabel     = null;

    [SerializeField]
    private UIDraggablePanel         m_guildDraggblePanel  = null;
    [SerializeField]
    private UIGrid                   m_grid                = null;
    [SerializeField]
    private GameObject               m_guildBar            = null;

    /// <summary>
    /// Filled by the application-status callback in Start before any bar exists, then handed to
    /// each guild detail window opened from SelectExec.
    /// </summary>
    private GuildListExec.ApplyInfo    m_applyInfo         = default;
	/// <summary>
	/// Bars in the order the recommended list arrived; GetFocusObjList appends them after the three
	/// buttons.
	/// </summary>
	private List<GameObject>         m_guildBarList  = null;
    
    /// <summary>
    /// Stays null unless an enabled help entry for this window resolves to a help book; null hides
    /// the help button and makes OnClickHelpBook return at once.
    /// </summary>
    private HelpBookElement          m_helpBookElement    = null;

    /// <summary>
    /// Grey put on the recruit button's background and label when recruiting is not allowed.
    /// </summary>
    private readonly Color32 OFF_BUTTON_COLOR = new Color32(141,141,141,255);

    //---------------------------------------------------------------------------------

    protected override void Awake()
    {
        base.Awake();

        TitleLabel.text         = StringTable.GetStringTable(StringTable.TableData.guild_002);
        SearchButtonLabel.text  = StringTable.GetStringTable(StringTable.TableData.guild_003);
        RecruitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.guild_004);
        CloseButtonLabel.text   = StringTable.GetStringTable(StringTable.TableData.guild_005);

        // Created in Awake so it exists before the Start coroutine adds bars to it.
        m_guildBarList = new List<GameObject>();
        RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.guild_recommended_guild);

        SetHelpBookElement();
    }

    //---------------------------------------------------------------------------------

    private void SetHelpBookElement()
    {
        // The help button is kept only when this window has an entry, the entry is enabled and its
        // help_book_id finds a help book element; otherwise it is hidden.
        var helpData = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.GUILD_BOARD);

        if (helpData != null)
        {
            if (helpData.Value.isEnable)
            {
                this.m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(helpData.Value.help_book_id);
            }
        }

        if (null == this.m_helpBookElement)
        {
            m_helpBookButton.SetActive(false);
        }
    }
	//------------------------------------------------------------------------------
	private IEnumerator Start()
	{
		// The dialog stays up across all three server requests; each yield return waits for one
		// request coroutine to finish before the next starts.
		CommonUtilBase.CreateConnectDialog();
		m_applyInfo = new GuildListExec.ApplyInfo();
		// 申請可能かどうかを取得
		yield return CommonApi.GetGuildApplicationStart(
			(bool in_enable, int in_guildNo, bool? in_lastResult) =>
			{
				m_applyInfo.enable      = in_enable;
				m_applyInfo.guildNo     = in_guildNo;
				m_applyInfo.last_result = in_lastResult;
			}
		);
		// Order matters: bars must exist before SetFocus, because the focus list is built from
		// m_guildBarList.
		yield return GuildBelongCheck();
		yield return CreateRecommendGuildBar();
		SetFocus();
		CommonUtilBase.DeleteConnectDialog();
		yield break;
	}

    //-----------------------------------------------------------------------------
    private IEnumerator GuildBelongCheck()
    {
        // Starts empty with leaderNo at 0, so if the callback never runs, the loop finds nothing
        // and the recruit button is disabled.
        GuildMemberInfo[] memberInfoArray = new GuildMemberInfo[0];
        int leaderNo = 0;
        // ギルドメンバーリストを取得
        yield return CommonApi.GetGuildInfoStart(
            (info, member) =>
            {
                leaderNo = info.leader_no;
                memberInfoArray = member;

            }
            , 0,true // とりあえず全件取得
        );
        // Finds the player's own member row; the static permission flag is written only when that
        // row is found, so an earlier value remains otherwise.
        int playerNo = PlayerController.inst.fieldPlayer.playerNo;
        GuildMemberInfo memberInfo = default(GuildMemberInfo);
        for (int i = 0; i < memberInfoArray.Length; i++)
        {
            memberInfo = memberInfoArray[i];
            if (memberInfo.charactor_no == playerNo)
            {
                GuildManager.permmisionFlag = memberInfo.permission_scout;
                break;
            }
        }
        // A leader number of 0 is taken as having no guild. Example: leader_no 5, player 7,
        // permission_scout false gives a disabled button; player 5 keeps it enabled.
        if (leaderNo > 0)
        {
            if (playerNo == leaderNo || GuildManager.permmisionFlag)
            {
                yield break;
            }
        }
        // 加入ギルドが無いか募集の権限が無いので募集ボタンが押せないようにしとく
        RecruitButtonObj.GetComponent<Collider>().enabled = false;
        RecruitButtonBack.color = OFF_BUTTON_COLOR;
        RecruitButtonLabel.color = OFF_BUTTON_COLOR;
        yield break;
    }


    //-----------------------------------------------------------------------------------
    private IEnumerator CreateRecommendGuildBar()
    {
        yield return CommonApi.GuildListRecruitRecommended(
            (GuildRecruitListRespons.GuildRecruitInfo[] in_guildInfo) =>
            {
                for (int i = 0; i < in_guildInfo.Length; i++)
                {
                    CreateGuildBar(in_guildInfo[i]);
                }
            }
        );
        // Called after every bar is created so the grid lays them all out at once.
        this.m_grid.Reposition();
    }

    private void CreateGuildBar(GuildRecruitListRespons.GuildRecruitInfo info)
    {
        // Each bar is built from the m_guildBar template as a child of the grid.
        var childObj = ChatWindowExec.CreatePreUI(m_guildBar, m_grid.transform);
		m_guildBarList.Add(childObj);
        if (childObj != null)
        {
            // Lets dragging on a bar scroll the draggable panel instead of stopping at the bar.
            UIDragPanelContents dragContents = childObj.AddComponent<UIDragPanelContents>();
            dragContents.draggablePanel = m_guildDraggblePanel;

            GuildBar guildBar = childObj.GetComponent<GuildBar>();
            guildBar.SetInfo(
                (selectInfo) => 
                {
                    SelectExec(selectInfo); 
                }
                , info
            );
        }
    }

    public void SelectExec(GuildRecruitListRespons.GuildRecruitInfo info)
    {
        // The whole panel is hidden while the detail window is open and shown again only on a
        // result other than success.
        CommonUtilBase.SetActiveRecursively(gameObject, false);
        GuildDetailExec.Create(
            (GuildManager.Result res) => 
            {
                if (res == GuildManager.Result.SUCCESS)
                {
                    // m_helpBookButton is a child of this object, so it is hidden before this
                    // object is destroyed; the same order appears in the search and recruit callbacks.
					if (m_helpBookElement != null)
					{
						m_helpBookButton.SetActive(false);
					}
                    DestroyImmediate(this.gameObject);
                }
                else
                {
                    CommonUtilBase.SetActiveRecursively(gameObject, true);
                }
            }
            , info
            , m_applyInfo
        );
    }
    
    //------------------------------------------------------------------
    // 子オブジェクトのボタンが押された時のコールバック
    public override void OnChildClick(GameObject component)
    {
        // Buttons are told apart by the clicked object's name: search and recruit by fixed names,
        // close by the grandparent of its label, and help by the help button's own name.
        string name = component.name;
        if (name == "SearchButton")
        {
            //ギルド探すボタン
            CommonUtilBase.SetActiveRecursively(gameObject, false);
            GuildListExec.Create(
                (GuildManager.Result res) =>
                {
                    if (res == GuildManager.Result.SUCCESS)
                    {
                        UIManager.MainUIVisible = true;
						if (m_helpBookElement != null)
						{
							m_helpBookButton.SetActive(false);
						}
                        DestroyImmediate(this.gameObject);
                    }
                    else
                    {
                        CommonUtilBase.SetActiveRecursively(gameObject, true);
                    }
                }
            );
        }
        else if (name == "RecruitButton")
        {
            //募集ボタン
            CommonUtilBase.SetActiveRecursively(gameObject, false);
            GuildAsyncRecruitExec.Create(
                (GuildManager.Result res) =>
                {
                    if (res == GuildManager.Result.SUCCESS)
                    {
                        UIManager.MainUIVisible = true;
						if (m_helpBookElement != null)
						{
							m_helpBookButton.SetActive(false);
						}
                        DestroyImmediate(this.gameObject);
                    }
                    else
                    {
                        CommonUtilBase.SetActiveRecursively(gameObject, true);
                    }
                }
            );
        }
        else if (name == CloseButtonLabel.transform.parent.parent.gameObject.name)
        {
            //閉じるボタン
            UIManager.MainUIVisible = true;
            // Close does the same as the back key: the main UI is shown again and the panel is
            // destroyed at once.
            DestroyImmediate(this.gameObject);
        }
        else if (name == m_helpBookButton.name)
        {
            OnClickHelpBook();
        }
    }


    //------------------------------------------------------------------
    public override void OnBackKey()
    {
        UIManager.MainUIVisible = true;
        DestroyImmediate(this.gameObject);
    }

    private void OnClickHelpBook()
    {
        if (null == this.m_helpBookElement)
        {
            return;
        }
        // The panel is hidden while help content shows; the callback reactivates it whatever the
        // result.
        gameObject.SetActive(false);

        var exec = HelpContentExec.Create((bool res) =>
        {
            gameObject.SetActive(true);
        }
        , this.m_helpBookElement);
    }
	//-----------------------------------------------------------------------------------
	// フォーカス設定
	private void SetFocus()
	{
		// Focus moves horizontally through the list in the order GetFocusObjList returns.
		UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.Horizontal, gameObject
		);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> objList = new List<GameObject>();
		// Search and close buttons are reached as the grandparents of their labels, while recruit
		// uses its serialized object; order is search, recruit, close, then bars.
		objList.Add(SearchButtonLabel.transform.parent.parent.gameObject);
		objList.Add(RecruitButtonObj);
		objList.Add(CloseButtonLabel.transform.parent.parent.gameObject);

		foreach (var barObject in m_guildBarList)
		{
			objList.Add(barObject);
		}

		return objList;
	}
}
