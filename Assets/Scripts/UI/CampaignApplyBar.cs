using UnityEngine;

/// <summary>
/// A bar of the campaign apply list: shows a campaign's name and whether the player has applied to
/// it, lights up while selected, and reports a click with its campaign.
/// </summary>
public class CampaignApplyBar : MonoBehaviour
{
	// The colour of a selected bar, as the other apply lists light theirs.
	static readonly Color32 SELECT_COLOR = new Color32(153, 255, 51, 255);

	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UISprite _backSprite;
	[SerializeField] private GameObject _appliedMark;

	private CampaignApplyControl.CampaignApplyBarData _data;
	private readonly CampaignApplyWindow.BarClickEvent _onClick = new CampaignApplyWindow.BarClickEvent();

	public CampaignApplyWindow.BarClickEvent onClick
	{
		get { return _onClick; }
	}

	/// <summary>The campaign shown (null: an empty bar).</summary>
	public CampaignApplyControl.CampaignApplyBarData data
	{
		get { return _data; }
		set
		{
			_data = value;
			if (_nameLabel != null)
			{
				_nameLabel.text = value != null ? value.element.name : string.Empty;
			}
			if (_appliedMark != null)
			{
				_appliedMark.SetActive(value != null && value.isApplied);
			}
		}
	}

	public void Select()
	{
		if (_backSprite != null)
		{
			_backSprite.color = SELECT_COLOR;
		}
	}

	public void NonSelect()
	{
		if (_backSprite != null)
		{
			_backSprite.color = Color.white;
		}
	}

	// NGUI sends OnClick to the bar's collider; an empty bar reports nothing.
	void OnClick()
	{
		if (_data != null)
		{
			_onClick.Invoke(_data);
		}
	}
}
