/*
 * A single reward score row with a name label and a value label; SetLabel writes both texts at
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DefenseRewardScoreBar : MonoBehaviour
{
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private UILabel _valueLabel;

	private UILabel nameLabel
	{
		get
		{
			return _nameLabel;
		}
	}

	private UILabel valueLabel
	{
		get
		{
			return _valueLabel;
		}
	}

	public void SetLabel(string name, string value)
	{
		nameLabel.text	= name;
		valueLabel.text	= value;
	}
}
