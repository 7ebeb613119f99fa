/*
 * Shows the result of an official PvP match. Awake sets the labels and loads the bar prefab. Start
 * then runs InfoUpdate, which fetches the room details, picks a watch, win, lose or draw sprite,
 * and builds one score bar per team, highest score first. For a player on a team it also opens a
 * detail window. SetFocus runs only after InfoUpdate finishes, because it reads the bars and the
 * detail window. Closing by button or back key calls the result callback and destroys both
 * windows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 公式PV対戦結果.
/// </summary>
public class OfficialPvResultWindow : UiPanelControl
{
    [SerializeField]
    private UILabel TitleLabel;

    [SerializeField]
    private UILabel ExitButtonLabel;

    [SerializeField]
    private UISprite ResultSprite;

    [SerializeField]
    private UIGrid Grid;

    [SerializeField]
    private UIDraggablePanel DraggablePanel;

    /// <summary>
    /// Holds the bar objects in sorted score order; GetFocusObjList puts them first in the focus
    /// order.
    /// </summary>
    private List<GameObject> barList;

    private GameObject barPrefab;

    /// <summary>
    /// Stays null when the player's teamType is 0, which is why the close handlers check it before
    /// destroying.
    /// </summary>
    private OfficialPvResultDetailWindow ResultDetailWindow;

    private OfficialPvElement PvInSessionEle;

    UIFocusableComponent m_FocusCom;

    private Action<GameConstants.WindowResult> result;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        barList = new List<GameObject>();

        TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PvP_Official_Result);
        ExitButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PvP_Official_ResultClose);

        barPrefab = Resources.Load(UIPrefabPath.OFFICIAL_PV_BAR) as GameObject;

        // Hidden until InfoUpdate has chosen which result sprite to show.
        ResultSprite.enabled = false;
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private IEnumerator Start()
    {
        yield return InfoUpdate();
        // Must follow InfoUpdate, since the focus list needs the created bars and the detail
        // window.
        SetFocus();
    }

    public static OfficialPvResultWindow Create(Action<GameConstants.WindowResult> res, OfficialPvElement ele)
    {
        // Create sets the callback and session element right after instantiation; InfoUpdate and
        // the close handlers read them later.
        OfficialPvResultWindow ret = CommonApiBase.CreateUi(UIPrefabPath.OFFICIAL_PV_RESULT_WINDOW, UIPrefabPath.OFFICIAL_PV_RESULT_WINDOW_NAME).GetComponent<OfficialPvResultWindow>();
        ret.result = res;
        ret.PvInSessionEle = ele;
        return ret;
    }

    /// <summary>
    /// 情報更新
    /// </summary>
    private IEnumerator InfoUpdate()
    {
        CommonUtilBase.CreateConnectDialog();

        // 対戦結果一覧情報問い合わせ API
        PvpRoomDetailInfo myRoomDetailInfo = new PvpRoomDetailInfo();
        yield return CommonApi.PvpGetRoomDetailStart((info) =>
        {
            // Replaces the placeholder instance with the room info returned by the request.
            myRoomDetailInfo = info.Value;
        });

        //リザルトの結果欄
        if(PlayerController.inst.fieldPlayer.teamType == 0)
        {
            //観戦
            ResultSprite.spriteName = IconPath.UI + "_official_1watch";
        }
        else if(myRoomDetailInfo.winTeamIndex > 0 && myRoomDetailInfo.winTeamIndex < myRoomDetailInfo.teamInfoS.Length)
        {
            // Reached only when winTeamIndex is between 1 and teamInfoS.Length - 1; an index of 0
            // or out of range falls to the final draw branch, and a winning entry whose team_type
            // is 0 also counts as a draw.
            if(myRoomDetailInfo.teamInfoS[myRoomDetailInfo.winTeamIndex].team_type == PlayerController.inst.fieldPlayer.teamType)
            {
                //自分が勝った
                ResultSprite.spriteName = IconPath.UI + "_official_1win";
            }
            else if(myRoomDetailInfo.teamInfoS[myRoomDetailInfo.winTeamIndex].team_type != 0)
            {
                //自分が負けた
                ResultSprite.spriteName = IconPath.UI + "_official_1lose";
            }
            else
            {
                //引き分け
                ResultSprite.spriteName = IconPath.UI + "_official_1draw";
            }
        }
        else
        {
            //引き分け
            ResultSprite.spriteName = IconPath.UI + "_official_1draw";
        }
        ResultSprite.enabled = true;
        // Sizes the sprite to the one just chosen.
        ResultSprite.MakePixelPerfect();

        // Copies the array so the removal and sort below leave the room info untouched.
        List<PvpRoomTeamInfo> teamInfos = new List<PvpRoomTeamInfo>(myRoomDetailInfo.teamInfoS);

        // チーム未所属の情報は除く
        // Rows with team_type 0 have no team and get no bar.
        teamInfos.RemoveAll(info => info.team_type == 0);

        teamInfos.Sort((lhs, rhs) => {
            // Subtracting lhs from rhs sorts by descending score: for lhs 30 and rhs 50 the result
            // is 20, so the 30 entry goes after the 50 entry.
            return rhs.score - lhs.score;
        });

        for(int i = 0; i < teamInfos.Count; i++)
        {
            GameObject resbar = ChatWindowExec.CreatePreUI(barPrefab, Grid.transform);
            if(resbar != null)
            {
                UIDragPanelContents contents = resbar.AddComponent<UIDragPanelContents>();
                contents.draggablePanel = DraggablePanel;

                barList.Add(resbar);
                OfficialPvResultBar resBar = resbar.GetComponent<OfficialPvResultBar>();

                // Copies i so the callbacks read a fixed index instead of the loop variable.
                int j = i;

                // 自分自身の情報は色つける
                if(teamInfos[j].team_type == PlayerController.inst.fieldPlayer.teamType)
                {
                    resBar.SetMyInfoColor();
                }

                // Personal and team battles label each bar with the leader character's name; every
                // other tournament type uses the guild name.
                if(PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.PERSONAL_BATTLE
                    || PvInSessionEle.tournament_type == OfficialPvElement.TournamentType.TEAM_BATTLE)
                {
                    // Each bar waits for its own request, so the profile or guild lookups run one
                    // at a time in bar order.
                    yield return CommonApi.GetCharacterProfileStart((prof) =>
                    {
                        resBar.SetInfo(prof.character_name, teamInfos[j].score, 105);
                    }, teamInfos[j].leader_character_no);
                }
                else
                {
                    yield return CommonApi.GetGuildInfoStart((info, mem) =>
                    {
                        resBar.SetInfo(info.name, teamInfos[j].score, 105);
                    }, teamInfos[j].guild_no, false);
                }
            }
        }
        // Lays out the grid once, after every bar has been added.
        Grid.Reposition();

        CommonUtilBase.DeleteConnectDialog();

        if(PlayerController.inst.fieldPlayer.teamType == 0)
        {
            // For a spectator (teamType 0) no detail window is made, and the window is moved to x
            // = 0 instead.
            Vector3 pos = transform.localPosition;
            transform.localPosition = new Vector3(0f, pos.y, pos.z);
        }
        else
        {
            ResultDetailWindow = OfficialPvResultDetailWindow.Create();
            // Waits for the detail window's data so that its focus objects exist when SetFocus
            // runs.
            yield return ResultDetailWindow.InfoUpdate();
        }
    }

    public override void OnChildClick(GameObject component)
    {
        switch(component.name)
        {
            case UIHitButton.NAME:
            {
                // The callback runs before either window is destroyed.
                result(GameConstants.WindowResult.WINDOW_RESULT_BACK);
                if(ResultDetailWindow != null)
                {
                    Destroy(ResultDetailWindow.gameObject);
                }
                Destroy(this.gameObject);
            }
            break;
        }
    }

    public override void OnBackKey()
    {
        // The back key does nothing while an overlay panel is open.
        if(!OverlayUiPanelControl.isExist)
        {
            result(GameConstants.WindowResult.WINDOW_RESULT_BACK);
            if(ResultDetailWindow != null)
            {
                Destroy(ResultDetailWindow.gameObject);
            }
            Destroy(this.gameObject);
        }
    }

    void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.DEFAULT, this.gameObject);
    }

    public List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();

        foreach(GameObject barObj in barList)
        {
            focusObjs.Add(barObj);
        }

        // Focuses the exit button's parent object, not the label itself.
        focusObjs.Add(ExitButtonLabel.transform.parent.gameObject);
        // Uses the same teamType check as InfoUpdate, so ResultDetailWindow has been created here.
        if(PlayerController.inst.fieldPlayer.teamType != 0)
        {
            focusObjs.AddRange(ResultDetailWindow.GetFocusObjList());
        }
        return focusObjs;
    }
}
