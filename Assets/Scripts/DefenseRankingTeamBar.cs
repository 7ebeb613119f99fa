/*
 * Displays one ranking entry as a row of rank, leader level, leader name and score, or as
 * placeholders when the entry is an empty slot. Clicking the row passes the current entry to
 * listeners of the onClick event. ChangeColor switches the background between its selected and
 * normal looks. SetBestLabel overwrites the name label with a fixed string and sets the score, or
 * shows dashes when the score is not positive.
 */
using UnityEngine;

public class DefenseRankingTeamBar : MonoBehaviour
{
	[SerializeField]
	private UILabel _rankingLabel;

	[SerializeField]
	private UILabel _levelLabel;

	[SerializeField]
	private UILabel _leaderNameLabel;

	[SerializeField]
	private UILabel _scoreLabel;

	[SerializeField]
	private UISprite m_Background;

	private DefenseRanking _element;

	/// <summary>
	/// The event exists from construction, so listeners can subscribe through onClick before any
	/// entry is assigned.
	/// </summary>
	private DefenseRankingDetailWindow.TeamBarClickEvent _onClick = new DefenseRankingDetailWindow.TeamBarClickEvent();

	private UILabel rankingLabel => _rankingLabel;

	private UILabel levelLabel => _levelLabel;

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
			// A dataNo of zero or less marks an empty slot, which shows a dash and a dashed score
			// with blank name and level.
			if (_element.dataNo > 0)
			{
				rankingLabel.text = _element.rankingRank.ToString();
				leaderNameLabel.text = _element.firstCharaInfo.name;
				levelLabel.text = "Lv." + _element.firstCharaInfo.level;
				scoreLabel.text = _element.score.ToString();
			}
			else
			{
				rankingLabel.text = "-";
				leaderNameLabel.text = string.Empty;
				levelLabel.text = string.Empty;
				scoreLabel.text = "－－－";
			}
		}
	}

	public DefenseRankingDetailWindow.TeamBarClickEvent onClick => _onClick;

	private void OnClick()
	{
		// The current element is passed even when it is an empty slot.
		onClick.Invoke(element);
	}

	public void ChangeColor(bool isSelect)
	{
		if (isSelect)
		{
			m_Background.spriteName = "btn_2_S_a_select";
			// Selected rows get a green tint at alpha 80 of 255. Normal rows use opaque white,
			// which leaves the sprite untinted.
			m_Background.color = new Color32(84, byte.MaxValue, 0, 80);
		}
		else
		{
			m_Background.spriteName = "btn_2_S_a_base";
			m_Background.color = new Color32(255, 255, 255, byte.MaxValue);
		}
	}

	public void SetBestLabel(int score)
	{
		leaderNameLabel.text = StringTable.GetStringTable(StringTable.TableData.EndlessBattleWindow_8);
		// A non-positive score clears the level. A positive score leaves the level as the element
		// setter left it.
		if (score <= 0)
		{
			scoreLabel.text = "－－－";
			levelLabel.text = string.Empty;
		}
		else
		{
			scoreLabel.text = score.ToString();
		}
	}
}
