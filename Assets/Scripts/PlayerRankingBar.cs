/*
 * Fills one PvP ranking row from a PvpTotalRanking record and recolors its labels. Assigning
 * RankInfo writes the player number, name, level and points to the labels, and for league rows it
 * swaps in league point text and a rank sprite. SetLabelColor works separately, switching the
 * labels between green and white.
 */
using UnityEngine;

/// <summary>
/// PvPランキングの一行分の表示
/// </summary>
public class PlayerRankingBar : MonoBehaviour
{
	// 定数
	readonly Color32 MY_RANK_COLOR = new Color32(0, 255, 0, 255);

	// UI変数
	[SerializeField]
	private UILabel rankLabel;
	[SerializeField]
	private UILabel nameLabel;
	[SerializeField]
	private UILabel levelLabel;
	[SerializeField]
	private UILabel pointLabel;
	[SerializeField]
	private UILabel levelTextLabel;
	[SerializeField]
	private UISlicedSprite BackSprite;
	[SerializeField]
	private UISprite LeagueRankSprite;

	private PvpTotalRanking m_RankInfo = default;	// ランキング情報
	private int m_PlayerNo;

	// Property --------------------------------

	public PvpTotalRanking RankInfo{
		get{
			return m_RankInfo;
		}
		set{
			m_RankInfo = value;

			// Assigning RankInfo overwrites PlayerNo, so set PlayerNo afterwards to use a
			// different number.
			m_PlayerNo = m_RankInfo.character_no;
			nameLabel.text = m_RankInfo.name;
			Level = m_RankInfo.level;
			Point = m_RankInfo.pvp_point;

			//大会時しかランクが無いため
			LeagueRankSprite.enabled = m_RankInfo.league_response;
			// Point has already written pointLabel above, and for league rows LeaguePoint
			// overwrites it here. Non-league rows keep the Point text and a hidden sprite.
			if (m_RankInfo.league_response)
			{
				levelTextLabel.text = string.Empty;
				levelLabel.text = "";
				LeaguePoint = m_RankInfo.pvp_point;
				LeagueUtil.SetRankSprite(LeagueRankSprite, m_RankInfo.league_rank);
			}
		}
	}
	public int PlayerNo{
		get{
			return m_PlayerNo;
		}
		set{
			m_PlayerNo = value;
		}
	}
	
	public string Name{
		set{
			nameLabel.text = value;
		}
	}
	public int Rank{
		set{
			rankLabel.text = value.ToString();
		}
	}
	public int Level{
		set{
			levelLabel.text = value.ToString();
		}
	}
	public int Point{
		set{
			pointLabel.text = value.ToString() + StringTable.Get(StringTable.ID.SYS, 79536787);
		}
	}
	public int LeaguePoint
	{
		set
		{
			// The point value is passed as the first format argument of a table string.
			pointLabel.text = string.Format(StringTable.GetStringTable((StringTable.TableData)4931), value.ToString());
		}
	}

	public void SetLabelColor(bool IsOwn)
	{
		if (IsOwn)
		{
			// Only rankLabel is null-checked; the other labels must be assigned.
			if (rankLabel != null)
			{
				rankLabel.color = MY_RANK_COLOR;
			}
			nameLabel.color = levelLabel.color 
				= pointLabel.color = levelTextLabel.color = MY_RANK_COLOR;
		}
		else
		{
			if (rankLabel != null)
			{
				rankLabel.color = Color.white;
			}
			nameLabel.color = levelLabel.color 
				= pointLabel.color = levelTextLabel.color = Color.white;
		}
	}
}
