/*
 * Fills three UI labels with one team's defense ranking row; assigning element writes rank, leader
 * name and score, and SetBestLabel can later overwrite the name and score labels.
 */
using UnityEngine;

public class DefenseRewardTeamScoreBar : MonoBehaviour
{
	[SerializeField]
	private UILabel _rankingLabel;

	[SerializeField]
	private UILabel _leaderNameLabel;

	[SerializeField]
	private UILabel _scoreLabel;

	private DefenseRanking _element;

	private UILabel rankingLabel => _rankingLabel;

	private UILabel leaderNameLabel => _leaderNameLabel;

	private UILabel scoreLabel => _scoreLabel;

public DefenseRanking element
	{
		get
		{
			return _element;
		}
		set
		{
			_element = value;
			// A dataNo of zero or less counts as an empty row: rank and score get fixed Module
			// text and the name is blanked.
			if (_element.dataNo > 0)
			{
				rankingLabel.text = _element.rankingRank.ToString();
				leaderNameLabel.text = _element.firstCharaInfo.name;
				scoreLabel.text = _element.score.ToString();
			}
			else
			{
				rankingLabel.text = Module.gwp<string>(72501877u);
				leaderNameLabel.text = string.Empty;
				scoreLabel.text = Module.gwl<string>(3683428675u);
			}
		}
	}

	public void SetBestLabel(int score)
	{
		leaderNameLabel.text = StringTable.GetStringTable(StringTable.TableData.STAR_RARELITY_COUNT_5680);
		// A score of 0 or below shows fixed text instead of the number.
		if (score <= 0)
		{
			scoreLabel.text = Module.gwn<string>(2177035117u);
		}
		else
		{
			scoreLabel.text = score.ToString();
		}
	}
}
