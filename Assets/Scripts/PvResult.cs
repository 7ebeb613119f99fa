/*
 * Shows a PvP match result: a win, lose or draw sprite and text, and the points the local player
 * earned. The caller starts SetInfo as a coroutine with the room details and its own team index.
 * It shows a connect dialog, sets the result display, and requests the per-player room details.
 * After the request is yielded, it picks the entry whose character_no matches the local field
 * player, computes points with GetScore and removes the dialog. The stored room info is reused by
 * GetScore and by the detail window opened from the Detail button.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TableData = StringTable.TableData;

public class PvResult : UiPanelControl
{
    [SerializeField]
    private UISprite resultSprite;
    [SerializeField]
    private UILabel resultTextLabel;

    [SerializeField]
    private UILabel getPointLabel;
    [SerializeField]
    private UISprite getPointFrameSprite;
    [SerializeField]
    private UILabel getPointTitleLabel;

    private PvpRoomDetailInfo myRoomDetailInfo;

    [SerializeField]
    private UILabel[] WordingLabels;
    
    protected override void Awake()
    {
        base.Awake();
        
        WordingLabels[0].text = StringTable.GetStringTable(TableData.UITextData_18);
        WordingLabels[1].text = StringTable.GetStringTable(TableData.UITextData_20);
        WordingLabels[2].text = StringTable.GetStringTable(TableData.UITextData_19);
        WordingLabels[3].text = StringTable.GetStringTable(TableData.UITextData_21);
        SetFocus();
    }
    
    public IEnumerator SetInfo(PvpRoomDetailInfo in_info, int myTeamIndex)
    {
        CommonUtilBase.CreateConnectDialog();

        string result;

        int resultType  = 0;        // 0:勝ち 1:負け 2:引き分け
        int getPoint    = 0;        // 取得地区ポイント

        // Team index 0 gets one team name and any other index gets the other; the draw branch
        // below does not use this prefix.
        if (myTeamIndex == 0)
        {
            result = StringTable.GetStringTable(TableData.UITextData_15);
        }
        else
        {
            result = StringTable.GetStringTable(TableData.UITextData_16);
        }

        myRoomDetailInfo = in_info;

        // 勝敗表示
        // 勝ちチーム
        if (myRoomDetailInfo.winTeamIndex == myTeamIndex)
        {
            resultSprite.spriteName = "result_win";
            resultTextLabel.text = result + StringTable.GetStringTable(TableData.UITextData_17);

            resultType = 0;
        }
        // 負けチーム
        else if (myRoomDetailInfo.winTeamIndex >= 0 && myRoomDetailInfo.winTeamIndex <= 1)
        {
            resultSprite.spriteName = "result_lose";
            resultTextLabel.text = result + StringTable.GetStringTable(TableData.UITextData_23);

            resultType = 1;
        }
        else
        {
            resultSprite.spriteName = "result_draw";
            resultTextLabel.text = StringTable.GetStringTable(TableData.UITextData_22);

            resultType = 2;
        }

        // On non-ranking rules the point widgets are hidden, but the points are still computed and
        // written to the hidden label below.
        if (!myRoomDetailInfo.rule.IsRankingRule())
        {
            getPointLabel.gameObject.SetActive(false);
            getPointFrameSprite.gameObject.SetActive(false);
            getPointTitleLabel.gameObject.SetActive(false);
        }

        // Called after spriteName changes so the sprite is resized to the newly chosen image.
        resultSprite.MakePixelPerfect();

        // Stays empty unless the callback finds a matching player; if several entries match, the
        // last one wins.
        PvpRoomPalyerInfo? myInfo = new PvpRoomPalyerInfo?();

        // The returned object is yielded below, so the coroutine resumes only after the callback
        // has filled myInfo.
        object res = CommonApi.PvpGetRoomPlayerDetailStart((PvpRoomPalyerInfo[] infos) =>
        {
            foreach (var info in infos)
            {
                if (info.character_no == PlayerController.inst.fieldPlayer.playerNo)
                {
                    myInfo = info;
                }
            }
        });

        // 通信が完了するまで待つ
        yield return res;

        // With no match, the coroutine clears the points label, removes the connect dialog and ends.
        if (!myInfo.HasValue)
        {
            getPointLabel.text = string.Empty;
            CommonUtilBase.DeleteConnectDialog();
            yield break;
        }

        getPoint = GetScore(myInfo.Value, resultType);

        getPointLabel.text = getPoint + "Pts.";
        CommonUtilBase.DeleteConnectDialog();
    }

    /// <summary>
    /// A non-negative rankingScore is returned unchanged; only a negative one makes the method
    /// compute points from kills, score, rule and result.
    /// </summary>
    private int GetScore(PvpRoomPalyerInfo info, int result)
    {
        int score = 0;

        if (info.rankingScore >= 0)
        {
            score = info.rankingScore;
            return score;
        }

        // 撃破数による上乗せスコア
        int killerCnt = 0;
        // Integer division buckets the kill bonus: 0–9 kills give 0, 10–19 give 30, 20–29 give 40,
        // and 30 or more give 50.
        if (info.all_kill_count/10 == 0)
        {
            killerCnt = 0;
        }
        else if (info.all_kill_count/10 == 1)
        {
            killerCnt = 30;
        }
        else if (info.all_kill_count/10 == 2)
        {
            killerCnt = 40;
        }
        else
        {
            killerCnt = 50;
        }

        if (myRoomDetailInfo.rule.IsSubjugation() || myRoomDetailInfo.rule == FieldVsRule.Scramble_27)
        {
            int ruleScore = 0;
            if (myRoomDetailInfo.rule == FieldVsRule.Scramble_5)
            {
                // For example, 12 kills with score 4 gives 8*10 + 4*20 = 160; with the 30 kill
                // bonus that is 190, or 380 on a win.
                ruleScore = (info.all_kill_count - info.score) * 10 + info.score * 20;
            }
            else if (myRoomDetailInfo.rule == FieldVsRule.Scramble_14)
            {
                // For example, 5 kills with score 2 gives 50 + 80 = 130 before the kill bonus.
                ruleScore = info.all_kill_count * 10 + info.score * 40;
            }
            else
            {
                ruleScore = info.all_kill_count * 10;
            }

            // 勝利ならばスコアを2倍
            if (result == 0)
            {
                score = (killerCnt + ruleScore) * 2;
            }
            else
            {
                score = killerCnt + ruleScore;
            }
        }
        else
        {
            int fireScore = info.all_kill_count*10;
            // Integer division truncates: 5 kills with score 125 gives 50 + 12 = 62, doubled to
            // 124 on a win.
            int windScore = (info.score - info.all_kill_count)/10;

            int addScore    = killerCnt + fireScore + windScore;

            // 勝利ならばスコアを2倍
            if (result == 0)
            {
                // Only a win (resultType 0) doubles; a loss and a draw score the same.
                score = addScore * 2;
            }
            else
            {
                score = addScore;
            }
        }

        return score;
    }

    public void WindowOnOff(bool in_switchFlag)
    {
        gameObject.SetActive(in_switchFlag);
    }

    public override void OnChildClick(GameObject component)
    {
        // OnClickTask finishes in the same frame, since its only yield is the final yield break.
        StartCoroutine(OnClickTask(component));
    }

    private IEnumerator OnClickTask(GameObject component)
    {
        var name = component.name;
        if (name == "DetailButton")
        {
            WindowOnOff(false);
            // The detail window's result value is ignored; any callback re-shows this window.
            PvResultDetail.Create((GameConstants.WindowResult res) =>
            {
                WindowOnOff(true);
            }, myRoomDetailInfo);
        }
        else if (name == "CloseButton")
        {
            DestroyImmediate(gameObject);
        }

        yield break;
    }

    public override void OnBackKey()
    {
        DestroyImmediate(gameObject);
    }

    private void SetFocus()
    {
        List<GameObject> obj_list = new List<GameObject>();

        // These child names must match the names checked in OnClickTask; a missing child makes
        // Find return null and the .gameObject access throw.
        obj_list.Add(transform.Find("DetailButton").gameObject);
        obj_list.Add(transform.Find("CloseButton").gameObject);

        UIFocusableComponent.CreateAndSetFocus(obj_list.ToArray(), UIFocusableComponent.OperationMode.COMBINE, gameObject);
    }
}
