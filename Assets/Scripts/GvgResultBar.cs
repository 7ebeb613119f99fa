/*
 * Fills one row of a match result list with a rank, a team name and a mode-specific record.
 * Callers set the name and one of the info methods; the other calls only change the background
 * look and the label layout.
 */
using UnityEngine;

public class GvgResultBar : MonoBehaviour
{
    private const string SELECT_SPRITE = "windowFrameWhite";
    /// <summary>
    /// Alpha 0x50 (80 of 255) makes the green highlight translucent over the row.
    /// </summary>
    private readonly Color32 SELECT_COLOR = new Color32(0x54, 0xFF, 0x00, 0x50);

    [SerializeField]
    private UILabel rankLabel;

    [SerializeField]
    private UILabel nameLabel;

    [SerializeField]
    private UILabel recordLabel;

    [SerializeField]
    private UILabel rankingPointLabel;

    [SerializeField]
    private UISlicedSprite back;

    public void SetName(string name)
    {
        nameLabel.text = name;
    }

    public void SetSelectColor()
    {
        back.spriteName = SELECT_SPRITE;
        back.color = SELECT_COLOR;
    }

    public void SetInfo(PvpRoomTeamInfo info, int rank)
    {
        rankLabel.text = rank.ToString();
        // The record reads kills over deaths, so 12 kills and 3 deaths show "12/3".
        recordLabel.text = info.all_kill_count + "/" + info.all_dead_count;
    }

    public void SetBtlRoyalInfo(PvpRoomTeamInfo info, int rank)
    {
        rankLabel.text = rank.ToString();
        recordLabel.text = info.score + "Pt";
    }

    public void SetRankingGvGInfo(PvpRoomTeamInfo info, int rank)
    {
        rankLabel.text = rank.ToString();
        recordLabel.text = info.all_kill_count + "/" + info.all_dead_count;

        // rankingPointLabel is optional, and a negative rankingScore leaves its previous text
        // unchanged.
        if (rankingPointLabel != null)
        {
            if (info.rankingScore >= 0)
            {
                rankingPointLabel.text = info.rankingScore + "Pt";
            }
        }
    }

    /// <summary>
    /// バトルロワイヤル専用ウィンドウ化
    /// </summary>
    public void SetPvBtlRoyalWindow()
    {
        // The background is sized through its transform scale to 450 by 60, and z -1 keeps the
        // labels in front of it.
        this.back.transform.localScale = new Vector3(450.0f, 60.0f, 1.0f);
        this.rankLabel.transform.localPosition = new Vector3(-205f, 0f, -1f);
        this.nameLabel.transform.localPosition = new Vector3(-130f, 0f, -1f);
    }
}
