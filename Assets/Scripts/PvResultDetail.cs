/*
 * Shows the outcome of a finished PvP room. Create instantiates the panel, stores the close
 * callback and calls SetResult, which sets the result sprites, the two team totals and the record
 * headings, then raises isInited. Start runs later as a coroutine: it shows a connect dialog,
 * fetches per-player details and builds one bar per player in the red or blue column. It then
 * waits for isInited before removing the dialog and rebuilding the focus list so the bars can be
 * navigated. Closing by button or back key reports Close to the callback and destroys the panel.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PvResultDetail : UiPanelControl
{
	/// <summary>
	/// Indexes BarParent and selects between the two bar lists; the shown code never passes Max.
	/// </summary>
	private enum TeamType
	{
		Red,
		Blue,
		Max,
	}
    [SerializeField]
    private UISprite[] ResultSprite;
    [SerializeField]
    private UILabel[] KillCountLabel;
    [SerializeField]
    private Transform[] BarParent;

    /// <summary>
    /// Bars per team in creation order; each list's count sets a new bar's vertical slot, and both
    /// lists feed the focus list.
    /// </summary>
    private List<GameObject> redBarList;
    private List<GameObject> blueBarList;
    private GameObject barPrefab;
    /// <summary>
    /// Vertical distance in local units between consecutive bars of one column.
    /// </summary>
    private float barSpace = 60f;

    [SerializeField]
    private UILabel[] WordingLabels;

    private PvpRoomDetailInfo myRoomDetailInfo;
    /// <summary>
    /// Raised at the end of SetResult; Start polls it before dismissing the connect dialog.
    /// </summary>
    private bool isInited = false;
    private Action<GameConstants.WindowResult> m_Result;
    private UIFocusableComponent m_FocusCom;

    public static PvResultDetail Create( Action<GameConstants.WindowResult> result, PvpRoomDetailInfo roomDetail )
    {
        // Awake runs during this instantiation, so the lists and wording labels are set up before
        // SetResult overwrites some of them.
        PvResultDetail ret = CommonApiBase.CreateUi( "PvResultDetail", "PvResultDetailPref" ).GetComponent<PvResultDetail>();
        ret.m_Result = result;
        ret.SetResult( roomDetail );
        return ret;
    }

    protected override void Awake()
    {
        base.Awake();
        redBarList = new List<GameObject>();
        blueBarList = new List<GameObject>();
        barPrefab = (GameObject)Resources.Load("UI/Prehab/Barrack/pref_ranking_singleBar");
        // Indices 3 and 4 both get the record heading; SetResult replaces both for the SUBJUGATION
        // rule.
        WordingLabels[0].text = StringTable.GetStringTable( StringTable.TableData.RESULT_TITLE_KILLCOUNT );
        WordingLabels[1].text = StringTable.GetStringTable( StringTable.TableData.RESULT_TITLE_LV );
        WordingLabels[2].text = StringTable.GetStringTable( StringTable.TableData.RESULT_TITLE_NAME );
        WordingLabels[3].text = StringTable.GetStringTable( StringTable.TableData.RESULT_TITLE_RECORD );
        WordingLabels[4].text = StringTable.GetStringTable( StringTable.TableData.RESULT_TITLE_RECORD );
        WordingLabels[5].text = StringTable.GetStringTable( StringTable.TableData.TROOP_MEMBER_COUNT );
        // No bars exist yet, so the first focus list holds only the close button; Start replaces
        // it once the bars are built.
        SetFocus();
    }

    private IEnumerator Start()
    {
        PvpRoomPalyerInfo[] playerInfos=null;
        CommonUtilBase.CreateConnectDialog();
        // The callback fills playerInfos; if it stays null, no bars are created and the method
        // goes straight to the wait below.
        yield return CommonApi.PvpGetRoomPlayerDetailStart((infos) =>
            {
                playerInfos = infos;
            });
        if (playerInfos!=null)
        {
            for(int i=0; i<playerInfos.Length; i++)
            {
                PvpRoomPalyerInfo playerInfo = playerInfos[i];
                TeamType type = TeamType.Max;
                // Players on the same team as teamInfoS[0] go to the red column and every other
                // team_type to blue; this reads myRoomDetailInfo, so SetResult must already have
                // run.
                if(playerInfo.team_type == myRoomDetailInfo.teamInfoS[0].team_type)
                {
                    type = TeamType.Red;
                }
                else
                {
                    type = TeamType.Blue;
                }
                CreateExec(playerInfo, type);
            }
        }
        // Keeps the dialog up until SetResult has run, even if the fetch finished first.
        while (!isInited)
        {
            yield return null;
        }
        CommonUtilBase.DeleteConnectDialog();
        // Focus order becomes red bars, then blue bars, then the close button.
        m_FocusCom.SetParts(GetFocusObjList(), true);
    }

    private void CreateExec(PvpRoomPalyerInfo in_info, TeamType in_team)
    {

        GameObject cloneObj = CreateBar(in_info, in_team);
        if (cloneObj != null)
        {
            if (in_team == TeamType.Blue)
            {
                blueBarList.Add(cloneObj);
            }
            else
            {
                redBarList.Add(cloneObj);
            }
            // The count is taken after adding, so slots start at 1: the first bar sits at y = -60
            // and the second at -120, leaving y = 0 empty.
            int slotCount = in_team == TeamType.Blue? blueBarList.Count : redBarList.Count;
            cloneObj.transform.localPosition = new Vector3(0f, slotCount * -barSpace, 0f);
        }
    }

    private GameObject CreateBar(PvpRoomPalyerInfo in_info, TeamType in_team)
    {
        if (barPrefab != null)
        {
            // The bar is parented under its team's column, and the UIDraggablePanel is looked up
            // on that column's parent so dragging a bar scrolls the column.
            GameObject cloneObj = ChatWindowExec.CreatePreUI(barPrefab, BarParent[(int)in_team]);
            if (cloneObj != null)
            {
                UIDragPanelContents dragContents = cloneObj.AddComponent<UIDragPanelContents>();
                dragContents.draggablePanel = this.BarParent[(int)in_team].parent.GetComponent<UIDraggablePanel>();
                // The prefab is expected to carry a PvResultPlayerBar next to the added drag
                // component.
                PvResultPlayerBar resultBar = dragContents.GetComponent<PvResultPlayerBar>();
                resultBar.SetInfo(in_info, myRoomDetailInfo.rule);
            }

            return cloneObj;
        }
        // Returns null when the prefab failed to load; CreateExec then skips the player.
        return null;
    }

    public void SetResult( PvpRoomDetailInfo in_info )
    {
        myRoomDetailInfo = in_info;
        // winTeamIndex 0 names red the winner and 1 names blue; any other value shows the draw
        // image in both slots.
        switch( myRoomDetailInfo.winTeamIndex )
        {
        case 0:
            ResultSprite[0].spriteName = "Img_ranking_text_win";
            ResultSprite[1].spriteName = "Img_ranking_text_red";
            break;
        case 1:
            ResultSprite[0].spriteName = "Img_ranking_text_win";
            ResultSprite[1].spriteName = "Img_ranking_text_blue";
            break;
        default:
            ResultSprite[0].spriteName = "Img_ranking_text_draw";
            ResultSprite[1].spriteName = "Img_ranking_text_draw";
            break;
        }
        // Resizes each sprite to the native size of its newly chosen image.
        ResultSprite[0].MakePixelPerfect();
        ResultSprite[1].MakePixelPerfect();
        // Score-based rules show each team's score; all other rules show total kills.
        if( myRoomDetailInfo.rule.IsSubjugation() || myRoomDetailInfo.rule == FieldVsRule.COUNT_GATHERING || myRoomDetailInfo.rule == FieldVsRule.SUBJUGATION )
        {
            KillCountLabel[0].text = myRoomDetailInfo.teamInfoS[0].score.ToString();
            KillCountLabel[1].text = myRoomDetailInfo.teamInfoS[1].score.ToString();
        }
        else
        {
            KillCountLabel[0].text = myRoomDetailInfo.teamInfoS[0].all_kill_count.ToString();
            KillCountLabel[1].text = myRoomDetailInfo.teamInfoS[1].all_kill_count.ToString();
        }
        if( myRoomDetailInfo.rule == FieldVsRule.SUBJUGATION )
        {
            // Replaces both record headings set in Awake with a fixed string.
            WordingLabels[3].text = WordingLabels[4].text = "討伐ポイント";
        }
        isInited = true;
    }

    public override void OnChildClick(GameObject component)
    {
        string _tag = component.name;
        if (_tag == "closeBtn")
        {
            if (m_Result != null)
            {
                m_Result(GameConstants.WindowResult.Close);
            }
            DestroyImmediate(gameObject);
        }
    }
    public override void OnBackKey()
    {
        if( m_Result != null )
        {
            m_Result( GameConstants.WindowResult.Close );
        }
        DestroyImmediate( gameObject );
    }
    private void SetFocus()
    {
        m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.List, gameObject);
    }

    private List<GameObject> GetFocusObjList()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.AddRange(redBarList);
        focusObjs.AddRange(blueBarList);
        // Assumes a child at Title/closeBtn; its name is also what OnChildClick matches.
        focusObjs.Add(transform.Find("Title/closeBtn").gameObject);
        return focusObjs;
    }
}
