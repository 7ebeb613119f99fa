/*
 * Shows a yes/no dialog that also holds a league inspection bar and a text block for each of two
 * players. Create instantiates the prefab under the UI root, fills it through SetLabel and then
 * stores the answer callback in yes_noFlag. SetLabel sets the plain dialog texts, hands the whole
 * inspection info to the bar and builds each player's block with GetResultInfoString for indices 0
 * and 1. Missing or short data leaves parts of a block empty instead of failing.
 */
using UnityEngine;

public class YesNoWindowWithLeagueInspectBar : YesNoExec
{
    [SerializeField]
    private LeagueInspectionBar m_leagueInspectionBar;
    [SerializeField]
    private UILabel m_player1ResultInfoLabel;
    [SerializeField]
    private UILabel m_player2ResultInfoLabel;

    public static YesNoWindowWithLeagueInspectBar Create(System.Action<bool> result, string title, string message, string yesLabel, string noLabel, LeagueUtil.LeagueInspectionInfo inspectionInfo)
    {
        //コモンUIの生成
        YesNoWindowWithLeagueInspectBar window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Prefabs/YesNo_withLeagueInspectionBarUI").GetComponent<YesNoWindowWithLeagueInspectBar>();
        window.SetLabel(title, message, yesLabel, noLabel, inspectionInfo);
        window.yes_noFlag = result;
        return window;
    }

    public void SetLabel(string title, string message, string yesLabel, string noLabel, LeagueUtil.LeagueInspectionInfo inspectionInfo)
    {
        // Calls the four-string overload for the title, message and buttons, then adds the
        // inspection-specific parts.
        SetLabel(title, message, yesLabel, noLabel);
        // inspectionInfo is used without a null check here and in GetResultInfoString, so callers
        // must pass a non-null object.
        m_leagueInspectionBar.SetInfo(inspectionInfo);
        m_player1ResultInfoLabel.text = string.Empty;
        m_player1ResultInfoLabel.text = GetResultInfoString(inspectionInfo, 0);
        m_player2ResultInfoLabel.text = GetResultInfoString(inspectionInfo, 1);
    }

    private string GetResultInfoString(LeagueUtil.LeagueInspectionInfo inspectionInfo, int index)
    {
        string jobName = string.Empty;
        string winLoseText = string.Empty, seasonWinLoseText = string.Empty;
        int winTotal = 0, loseTotal = 0, drawTotal = 0;
        int winSeason = 0, loseSeason = 0, drawSeason = 0;

        // A missing array, a shorter array or a null entry leaves both record texts empty. For
        // example, a leagueResultS of length 1 gives player 2 blank record lines.
        if (inspectionInfo.leagueResultS != null && inspectionInfo.leagueResultS.Length > index && inspectionInfo.leagueResultS[index] != null)
        {
            winTotal = inspectionInfo.leagueResultS[index].rankMatchTotalWin;
            loseTotal = inspectionInfo.leagueResultS[index].rankMatchTotalLose;
            drawTotal = inspectionInfo.leagueResultS[index].rankMatchTotalDraw;
            // The same win/lose/draw format entry fills both the total line and the season line,
            // and only the prefix entry differs.
            winLoseText = string.Format("{0}{1}", StringTable.GetStringTable((StringTable.TableData)4934), string.Format(StringTable.GetStringTable((StringTable.TableData)4936), winTotal, loseTotal, drawTotal));

            winSeason = inspectionInfo.leagueResultS[index].rankMatchSeasonWin;
            loseSeason = inspectionInfo.leagueResultS[index].rankMatchSeasonLose;
            drawSeason = inspectionInfo.leagueResultS[index].rankMatchSeasonDraw;
            seasonWinLoseText = string.Format("{0}{1}", StringTable.GetStringTable((StringTable.TableData)4937), string.Format(StringTable.GetStringTable((StringTable.TableData)4936), winSeason, loseSeason, drawSeason));
        }

        // The job name stays empty when there is no room detail, the player list is too short, or
        // FindByJobID finds no job.
        if (inspectionInfo.roomDetailInfo != null && inspectionInfo.roomDetailInfo.Value.playerInfoS.Length > index)
        {
            var roomDetailInfo = inspectionInfo.roomDetailInfo.Value;
            int jobID = roomDetailInfo.playerInfoS[index].feature_no;
            var job = GlobalResources.GLOBAL_RESOURCES.jobData.FindByJobID(jobID);
            if (job != null)
            {
                jobName = job.name;
            }
        }

        // The output has four lines: a label and the job name, a header line, the total record,
        // and the season record. The lines are present even when their text is empty.
        string resultInfoString = string.Format("{0} {1}\n{2}\n{3}\n{4}",
        StringTable.GetStringTable((StringTable.TableData)100), jobName,
        StringTable.GetStringTable((StringTable.TableData)2107), winLoseText, seasonWinLoseText);
        return resultInfoString;
    }
}
