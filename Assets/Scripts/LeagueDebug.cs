/*
 * Draws an immediate-mode debug panel of league controls and runs the league server calls behind
 * them as coroutines. OnGUI_Draw is called by its host with layout sizes on each GUI pass, and
 * each button press starts one of the Test_ coroutines through CommonUtilBase.StartCoroutine. Each
 * coroutine yields on a CommonApi call and, in its callback, formats the response into colored
 * rich text posted to chat. The counters, state and job index live in fields across passes and
 * change through the panel's buttons, with the job index also re-clamped every pass. Ranking and
 * room-list logging share the same batch-of-ten formatting.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class LeagueDebug : MonoBehaviour {
    /// <summary>
    /// Selects which entry-style button the fifth row shows; STATE- and STATE+ keep it in
    /// 0..stateMax-1 by wrapping around.
    /// </summary>
    int state;
    /// <summary>
    /// Number of states that STATE-/STATE+ cycle through. The label shows state+1 over this value,
    /// e.g. 1/5 for state 0.
    /// </summary>
    int stateMax = 5;

    /// <summary>
    /// Stamina and item stamina start at 5, and their buttons clamp them to
    /// 0..LeagueUtil.GetStaminaMax(). In this class they feed only button labels and chat text.
    /// </summary>
    int stamina = 5;
    int itemStamina = 5;
    /// <summary>
    /// The first-row rankPoint buttons clamp this to -1000..2000; the later rankPoint buttons only
    /// display it.
    /// </summary>
    int rankPoint;
    /// <summary>
    /// Its buttons clamp it to 0..2000.
    /// </summary>
    int resultCount;

    /// <summary>
    /// Index into the first-job list built in OnGUI_Draw. That element supplies the shortname for
    /// labels and the id sent as featureNo for job rankings.
    /// </summary>
    int rankingJobIndex;

    /// <summary>
    /// Clamped to 0..LeagueUtil.GetUseTicketMax() by its buttons and shown in labels and chat.
    /// </summary>
    int useCount;

    public LeagueDebug()
    {
    }

    /// <summary>
    /// Lays out the panel for one GUI pass. cx is the horizontal center, bw and bh are each
    /// button's width and height, bm is the margin used for centering, and wy is the area's top. A
    /// button returns true only on the pass it is clicked, so each action runs once per click.
    /// </summary>
    public void OnGUI_Draw(float cx , float bw , float bm , float bh , float wy)
    {
        var buttonCount = 4;

        // Centers the area on cx as if four buttons and three margins sat in a row, though the
        // area is six buttons wide and twelve tall. With cx=400, bw=100 and bm=10, the left edge
        // is 400-(400+30)*0.5=185 and the width is 600.
        GUILayout.BeginArea(new Rect(cx - ((bw * buttonCount) + (bm * (buttonCount-1))) * 0.5f, wy, (bw * 6), (bh * 12)));
            //--------------------------
        GUILayout.BeginHorizontal();
            if (GUILayout.Button("DATA_INIT",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // The response is handled later in the coroutine's callback, which posts it to
                // chat.
                CommonUtilBase.StartCoroutine(Test_LeagueDataInitStart());
            }

            if (GUILayout.Button("STATUS_GET",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                CommonUtilBase.StartCoroutine(Test_LeagueStatusGetStart());
            }

            if (GUILayout.Button("RESULT_GET",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                CommonUtilBase.StartCoroutine(Test_LeagueResultGetStart());
            }

            if (GUILayout.Button("rankPoint+:" + this.rankPoint + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Changes only this field and the button labels. The two chat lines that follow
                // are text for the tester and carry no request.
                rankPoint = Mathf.Clamp(rankPoint + 1, -1000, 2000);
                CommonApi.ChatSay(0, string.Format("rankPoint+ set to {0} after LEAGUE_STATUS_GET", rankPoint));
                CommonApi.ChatSay(0, "LEAGUE_STATUS_GET to confirm its value");
            }
            if (GUILayout.Button("rankPoint-:" + this.rankPoint + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                rankPoint = Mathf.Clamp(rankPoint - 1, -1000, 2000);
                CommonApi.ChatSay(0, string.Format("rankPoint- set to {0} after LEAGUE_STATUS_GET", rankPoint));
                CommonApi.ChatSay(0, "LEAGUE_STATUS_GET to confirm its value");
            }

        GUILayout.EndHorizontal();
            //--------------------------
        GUILayout.BeginHorizontal();
            if (GUILayout.Button("stamina+:" + this.stamina + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // The upper bound is read from LeagueUtil on every click, so a changed maximum
                // applies to the next press.
                stamina = Mathf.Clamp(stamina + 1, 0, LeagueUtil.GetStaminaMax());
                CommonApi.ChatSay(0, string.Format("stamina+ set to {0}", stamina));
            }

            if (GUILayout.Button("stamina-:" + this.stamina + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                stamina = Mathf.Clamp(stamina - 1, 0, LeagueUtil.GetStaminaMax());
                CommonApi.ChatSay(0, string.Format("stamina- set to {0}", stamina));
            }

            if (GUILayout.Button("itemStamina+:" + this.itemStamina + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                itemStamina = Mathf.Clamp(itemStamina + 1, 0, LeagueUtil.GetStaminaMax());
                CommonApi.ChatSay(0, string.Format("itemStamina+ set to {0}", itemStamina));
            }

            if (GUILayout.Button("itemStamina-:" + this.itemStamina + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                itemStamina = Mathf.Clamp(itemStamina - 1, 0, LeagueUtil.GetStaminaMax());
                CommonApi.ChatSay(0, string.Format("itemStamina- set to {0}", itemStamina));
            }
        GUILayout.EndHorizontal();

        //--------------------------
        GUILayout.BeginHorizontal();

            if (GUILayout.Button("useCount+:" + this.useCount + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // The upper bound comes from LeagueUtil.GetUseTicketMax() on each click. Here the
                // value goes no further than labels and chat.
                useCount = Mathf.Clamp(useCount + 1, 0, LeagueUtil.GetUseTicketMax());
                CommonApi.ChatSay(0, string.Format("useCount+ set to {0}", useCount));
                CommonApi.ChatSay(0, "It is not used in LEAGUE_ENTRY_START because it is determined by the server");
            }

            if (GUILayout.Button("useCount-:" + this.useCount + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                useCount = Mathf.Clamp(useCount - 1, 0, LeagueUtil.GetUseTicketMax());
                CommonApi.ChatSay(0, string.Format("useCount- set to {0}", useCount));
                CommonApi.ChatSay(0, "It is not used in LEAGUE_ENTRY_START because it is determined by the server");
            }
        GUILayout.EndHorizontal();
            //--------------------------
        GUILayout.BeginHorizontal();
            if (GUILayout.Button("resultCount+:" + this.resultCount + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                resultCount = Mathf.Clamp(resultCount + 1, 0, 2000);
                CommonApi.ChatSay(0, string.Format("resultCount+ set to {0}", resultCount));
            }
            if (GUILayout.Button("resultCount-:" + this.resultCount + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                resultCount = Mathf.Clamp(resultCount - 1, 0, 2000);
                CommonApi.ChatSay(0, string.Format("resultCount- set to {0}", resultCount));
            }
            //--------------------------
        GUILayout.EndHorizontal();
            //--------------------------
        GUILayout.BeginHorizontal();

            // Stepping down from 0 wraps to stateMax-1 (4), so the five states form a ring.
            if (GUILayout.Button("STATE-", GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                state--;
                if(state < 0)
                {
                    state = stateMax - 1;
                }
            }

            // Shows the 1-based position; clicking it does nothing.
            if (GUILayout.Button(string.Format("STATE:{0}/{1}", state + 1, stateMax), GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }

            // Stepping up from stateMax-1 wraps back to 0.
            if (GUILayout.Button("STATE+", GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                state++;
                if(state >= stateMax)
                {
                    state = 0;
                }
            }

            // Exactly one of the following state blocks matches, so this row shows a single action
            // button after the three state controls.
            if ((state == 0))
            {
                if (GUILayout.Button("ENTRY(RankMatch)",GUILayout.Width(bw),GUILayout.Height(bh)))
                {
                    // The rule is passed as an enum and cast to int inside Test_LeagueEntryStart.
                    CommonUtilBase.StartCoroutine(Test_LeagueEntryStart(LeagueUtil.EntryRule.RankMatch));
                }
            }

            if ((state == 1))
            {
                if (GUILayout.Button("ENTRY(RankPracticeMatch)",GUILayout.Width(bw),GUILayout.Height(bh)))
                {
                    CommonUtilBase.StartCoroutine(Test_LeagueEntryStart(LeagueUtil.EntryRule.RankPracticeMatch));
                }
            }

            if ((state == 2))
            {
                if (GUILayout.Button("ENTRY_CANCEL",GUILayout.Width(bw),GUILayout.Height(bh)))
                {
                    CommonUtilBase.StartCoroutine(Test_LeagueEntryCancelStart());
                }
            }

            if ((state == 3))
            {
                if (GUILayout.Button("GET_MATCHING_INFO",GUILayout.Width(bw),GUILayout.Height(bh)))
                {
                    CommonUtilBase.StartCoroutine(Test_LeagueGetMatchingInfoStart());
                }
            }

            if ((state == 4))
            {
                if (GUILayout.Button("RANK_POINT_MATCH_COUNT",GUILayout.Width(bw),GUILayout.Height(bh)))
                {
                    // Posts a fixed count of 1 to chat; this state makes no request.
                    CommonApi.ChatSay(0, string.Format("total_totalPlay={0}", 1));
                }
            }
        GUILayout.EndHorizontal();


        //--------------------------
        GUILayout.BeginHorizontal();
            // Starts the same coroutine as the RESULT_GET button in the first row.
            if (GUILayout.Button("RESULT_GET",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                CommonUtilBase.StartCoroutine(Test_LeagueResultGetStart());
            }

            if (GUILayout.Button("getWin=0", GUILayout.Width(bw), GUILayout.Height(bh)))
            {
            }

            if (GUILayout.Button("getWin=1", GUILayout.Width(bw), GUILayout.Height(bh)))
            {
            }

            if (GUILayout.Button("getWin=2", GUILayout.Width(bw), GUILayout.Height(bh)))
            {
            }

            if (GUILayout.Button("getWin=3", GUILayout.Width(bw), GUILayout.Height(bh)))
            {
            }

            if (GUILayout.Button("rankPoint+:" + this.rankPoint + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
            if (GUILayout.Button("rankPoint-:" + this.rankPoint + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
        GUILayout.EndHorizontal();
            //--------------------------
        GUILayout.BeginHorizontal();

        if (GUILayout.Button("Seast_Matctchingsvitch------>",GUILayout.Width(bw),GUILayout.Height(bh)))
        {
        }
        if (GUILayout.Button("Seast_Matctchingsvitch------>", GUILayout.Width(bw), GUILayout.Height(bh)))
        {
        }

        if (GUILayout.Button("Seast_Matctchingsvitch------>",GUILayout.Width(bw),GUILayout.Height(bh)))
        {
        }
         if (GUILayout.Button("Seast_Matctchingsvitch------>",GUILayout.Width(bw),GUILayout.Height(bh)))
        {
        }
        GUILayout.EndHorizontal();

        //--------------------------
        

        List<JobElement> jobList = new List<JobElement>(GlobalResources.GLOBAL_RESOURCES.jobData.GetFirstJobElements(true));

        // Re-clamped every pass so an index left over from a longer list stays within 0..Count-1.
        // Indexing on the next line needs the list to hold at least one job.
        rankingJobIndex = Mathf.Clamp(rankingJobIndex, 0, jobList.Count - 1);

        JobElement kk = jobList[rankingJobIndex];

        GUILayout.BeginHorizontal();
            if (GUILayout.Button("rankingJob- : j"+ kk.shortname + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Clamping at both ends stops at the first and last job rather than wrapping,
                // unlike the state buttons.
                rankingJobIndex = Mathf.Clamp(rankingJobIndex - 1, 0, jobList.Count - 1);
            }
            if (GUILayout.Button("rankingJob+ : j"+ kk.shortname + "",GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                rankingJobIndex = Mathf.Clamp(rankingJobIndex + 1, 0, jobList.Count - 1);
            }
            if (GUILayout.Button("rankingJob total-pre" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Total rankings pass 1 as featureNo. The bool picks the current ranking (false)
                // or the last one (true).
                CommonUtilBase.StartCoroutine(Test_LeagueGetPvRankingStart(LeagueUtil.RankingType.Total, false, 1));
            }
            if (GUILayout.Button("rankingJob total-post" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                CommonUtilBase.StartCoroutine(Test_LeagueGetPvRankingStart(LeagueUtil.RankingType.Total, true, 1));
            }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
            if (GUILayout.Button("rankingJob j" +kk.shortname + " pre" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Job rankings pass the selected job's id as featureNo.
                CommonUtilBase.StartCoroutine(Test_LeagueGetPvRankingStart(LeagueUtil.RankingType.Job, false, kk.id));
            }
            if (GUILayout.Button("rankingJob s" + kk.shortname + " post" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                CommonUtilBase.StartCoroutine(Test_LeagueGetPvRankingStart(LeagueUtil.RankingType.Job, true, kk.id));
            }
            if (GUILayout.Button("rankingFree btr" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
            if (GUILayout.Button("rankingFree ntr" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
            if (GUILayout.Button("rankingFree gg" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
            if (GUILayout.Button("rankingFree gr" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
            }
            if (GUILayout.Button("Roomlist(reserveMap)" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Lists the inspectable rooms and logs them in batches.
                CommonUtilBase.StartCoroutine(Test_LeagueListRoomForInspectStart());
            }
            if (GUILayout.Button("Roomdetail(battle)" ,GUILayout.Width(bw),GUILayout.Height(bh)))
            {
                // Picks the first listed room and enters its map if its detail passes the checks
                // in Test_LeagueRoomInspectStart.
                CommonUtilBase.StartCoroutine(Test_LeagueRoomInspectStart());
            }
        GUILayout.EndHorizontal();

        //--------------------------
        GUILayout.BeginHorizontal();

        //--------------------------
        GUILayout.EndHorizontal();

        // Closes the area opened at the top. Every BeginHorizontal above is paired with an
        // EndHorizontal before this point.
        GUILayout.EndArea();
    }

    IEnumerator Test_LeagueDataInitStart()
    {
        // The callback wraps the result in a blue rich-text tag and posts it as a System chat
        // message.
        yield return CommonApi.LeagueDataInitStart(
        (response) =>
        {
            string log = string.Empty;
            log += string.Format("LeagueDataInit_result<color=blue>{0}</color>\n", response.result);

            Chat.AddMessage("System", log);
        }
        );
    }

    IEnumerator Test_LeagueStatusGetStart()
    {
        yield return CommonApi.LeagueStatusGetStart(
        (response) =>
        {
            string log = string.Empty;

            log += string.Format("Stamina=<color=blue>{0}</color>", response.stamina);
            // Casting the numeric rank to LeagueUtil.LeagueRank prints the enum member's name, or
            // the bare number if no member matches.
            log += string.Format(", Rank=<color=blue>{0}</color>", (LeagueUtil.LeagueRank)response.rank);
            log += string.Format(", RankPoint=<color=blue>{0}</color>", response.rank_point);
            log += string.Format(", TotalRank=<color=blue>{0}</color>", response.total_ranking_rank);
            log += string.Format(", FeatureRank=<color=blue>{0}</color>", response.feture_ranking_rank);

            Chat.AddMessage("System", log);
        }
        );
    }

    IEnumerator Test_LeagueEntryStart(LeagueUtil.EntryRule entryRule)
    {
        // Passes the callback first and the rule, as an int, second. The callback logs the entry
        // result and the wait in seconds.
        yield return CommonApi.LeagueEntryStart(
        (response) =>
        {
            string log = string.Empty;

            log += string.Format("EntryResult=<color=blue>{0}</color> , waitDuration_sec=<color=blue>{1}</color>", response.result , response.waitDuration_sec);

            Chat.AddMessage("System", log);
        }
            , (int)entryRule
        );
    }

    IEnumerator Test_LeagueEntryCancelStart()
    {
        // Logs only the cancel result code.
        yield return CommonApi.LeagueEntryCancelStart(
        (response) =>
        {
            string log = string.Empty;

            log += string.Format("response.result=<color=blue>{0}</color>", response.result);

            Chat.AddMessage("System", log);
        }
        );
    }

    IEnumerator Test_LeagueGetMatchingInfoStart()
    {
        yield return CommonApi.LeagueGetMatchingInfoStart(
        (response) =>
        {
            string log = string.Empty;
            log += string.Format("Result=<color=red>{0}</color>, Wait=<color=red>{1}</color>" ,response.result , response.waitDuration_sec);
            // Unlike the other handlers, this one passes Chat.strColor_Red as the first argument
            // and colors both values red.
            Chat.AddMessage(Chat.strColor_Red, log);
        }
        );
    }

    IEnumerator Test_LeagueResultGetStart()
    {
        yield return CommonApi.LeagueResultGetStart(
        (response) =>
        {
            string log = string.Empty;
            // Puts all eight counters in one message: lifetime play, win, lose and draw, then the
            // same four for the season.
            log += string.Format("RankMatchTotalTotalPlay=<color=blue> {0} , RankMatchTotalWin={1} , RankMatchTotalLose={2} , RankMatchTotalDraw={3} , RankMatchSeasonTotalPlay={4} , RankMatchSeasonWin={5} , RankMatchSeasonLose={6} , RankMatchSeasonDraw={7} </color>", 
            response.rankMatchTotalTotalPlay,
            response.rankMatchTotalWin,
            response.rankMatchTotalLose,
            response.rankMatchTotalDraw,
            response.rankMatchSeasonTotalPlay,
            response.rankMatchSeasonWin,
            response.rankMatchSeasonLose,
            response.rankMatchSeasonDraw  );

            Chat.AddMessage("System", log);
        }
        );
    }

    /// <summary>
    /// Formats ranking entries into a chat message and is shared by both ranking callbacks; title
    /// labels the message.
    /// </summary>
    void LogLeaguePvRankingResponse(LeaguePvRankingResponse response , string title)
    {
        // A null response posts nothing.
        if (response == null)
        {
            return;
        }

        bool exist = false;
        int i = 0;
        string log = string.Empty;

        // Each entry is appended to log, and every tenth entry closes a batch of ten.
        for (i = 0; i < response.infoS.Length; i++)
        {
            log += string.Format("<color=blue>[{0}]</color> ", response.infoS[i].character_no);
            log += string.Format("job=<color=blue>{0}</color>", response.infoS[i].job_no);
            log += string.Format(", lv=<color=blue>{0}</color>", response.infoS[i].level);
            log += string.Format(", rp=<color=blue>{0}</color>", response.infoS[i].pvp_point);
            log += string.Format(", rank=<color=blue>{0}</color>", response.infoS[i].league_rank);
            log += string.Format(", name=<color=blue>{0}</color>", response.infoS[i].name);
            log += string.Format(" / ");

            // A batch is posted only when i<=10, so only the batch ending at i=9 reaches chat, and
            // later full batches are cleared without posting. With 25 entries, entries 0-9 are
            // posted, entries 10-19 are cleared at i=19, and entries 20-24 remain in log.
            if (((i + 1) % 10) == 0)
            {
                if (i <= 10)
                {
                    exist = true;

                    Chat.AddMessage("@#@", "\n"+title + " = " + log);
                }

                log = string.Empty;
            }
        }

        // The leftover partial batch is posted only when no full batch was. A list of fewer than
        // ten entries is therefore posted whole, while the 25-entry case above posts just its
        // first ten.
        if (log != string.Empty)
        {
            if (exist == false)
            {
                Chat.AddMessage("@#@", "\n"+title + " = " + log);
            }
        }
    }

    IEnumerator Test_LeagueGetPvRankingStart(LeagueUtil.RankingType type , bool is_last , int featureNo)
    {
        // is_last chooses between the current and the last ranking call. Both take the same type
        // and featureNo and share the logger, differing only in the title.
        if (is_last == false)
        {
            yield return CommonApi.LeagueGetPvRankingStart(
            (response) =>
            {
                LogLeaguePvRankingResponse(response ,  "P_RankPractice1");
            }
            , type
            , featureNo
            );
        }
        else
        {
            yield return CommonApi.LeagueGetLastPvRankingStart(
            (response) =>
            {
                LogLeaguePvRankingResponse(response ,  "P_RankPractice2");
            }
            , type
            , featureNo
            );
        }
    }

    IEnumerator Test_LeagueListRoomForInspectStart()
    {
        // The callback receives a reserve map uid and the room array; only the array is formatted.
        yield return CommonApi.LeagueListRoomForInspectStart(
        (reserve_map_uid , infoS) =>
        {
            bool exist = false;
            int i = 0;
            string log = string.Empty;

            for (i = 0; i < infoS.Length; i++)
            {
                // Each room becomes one slash-separated record: uid, rule, duration, wait, rest
                // time, maximum and current joins, map, team count and team capacity.
                log += string.Format("<color=blue>{0}</color>", infoS[i].room_uid);
                log += string.Format("/{0}"  , infoS[i].rule);
                log += string.Format("/duration={0}sec", infoS[i].duration_sec);
                log += string.Format("/wt={0}sec", infoS[i].waitTime_sec);
                log += string.Format("/rest={0}sec", infoS[i].rest_time_sec);
                log += string.Format("/max={0}", infoS[i].maximum_join);
                log += string.Format("/cur={0}", infoS[i].current_join);
                log += string.Format("/map={0}", infoS[i].map_no);
                log += string.Format("/team={0}", infoS[i].team_amount);
                log += string.Format("/cap={0}", infoS[i].team_capacity);

                log += string.Format(" / ");

                // Uses the same batching as LogLeaguePvRankingResponse: only the first full batch
                // of ten is posted, here with Chat.strColor_Red.
                if (((i + 1) % 10) == 0)
                {
                    if (i <= 10)
                    {
                        exist = true;

                        Chat.AddMessage(Chat.strColor_Red, "Get Room match list = " + log);
                    }

                    log = string.Empty;
                }
            }

            // A list of fewer than ten rooms is posted here, with Chat.strColor_Blue instead.
            if (log != string.Empty)
            {
                if (exist == false)
                {
                    Chat.AddMessage(Chat.strColor_Blue, "Get Room match list = " + log);
                }
            }
        }
        );
    }

    /// <summary>
    /// Runs three dependent steps in order: list rooms to get a uid, fetch that room's detail, then
    /// enter its map if the room is still usable. Each callback writes a local that is read after
    /// its yield returns, and the coroutine ends if that local was not set.
    /// </summary>
    IEnumerator Test_LeagueRoomInspectStart()
    {
        // Stays 0 when no room is listed; any uid of 0 or below ends the coroutine at the check
        // below.
        long roomUID = 0;
        yield return CommonApi.LeagueListRoomForInspectStart(
        (reserve_map_uid , infoS) =>
        {
            if(infoS.Length > 0)
            {
                // Only the first listed room is used.
                roomUID = infoS[0].room_uid;
            }
        }
        );

        if (roomUID <= 0)
        {
            yield break;
        }

        // Nullable so that receiving no detail can be told apart from a default struct.
        PvpRoomDetailInfo? info = null;
        yield return CommonApi.PvpGetRoomDetailStart(
        (roomDetail) =>
        {
            info = roomDetail;
        }
        , roomUID
        );

        if (info.HasValue == false)
        {
            yield break;
        }

        bool skip = false;
        PvpRoomDetailInfo detail = info.Value;
        // Skips a finished room, and also one whose duration plus wait time is 10 seconds or less.
        // For example, 6+4=10 is skipped while 8+5=13 proceeds.
        if (detail.finished)
        {
            skip = true;
        }
        else if (10 >= (info.Value.duration_sec + info.Value.waitTime_sec))
        {
            skip = true;
        }

        if (skip)
        {
            yield break;
        }

        // Stores the current channel field number as the last entered field before the map entry
        // is requested.
        NetManager.inst.LastEnteredFieldNo = NetManager.inst.channelFieldNo;

        // Called directly rather than yielded, so the coroutine ends right after issuing it.
        CommonApi.PvpEnterMap(roomUID);
    }
}
