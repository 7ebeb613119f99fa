using UnityEngine;

public partial class GuildMemberBar
{
	private const string BUTTON_NAME_PREFIX = "Tw_Button_";

	/// <summary>How many buttons the bar holds; they are named Tw_Button_0 up to Tw_Button_(btnNo - 1).</summary>
	public int btnNo
	{
		get
		{
			int count = 0;
			foreach (Transform child in transform)
			{
				if (child.name.StartsWith(BUTTON_NAME_PREFIX))
				{
					count++;
				}
			}
			return count;
		}
	}
}
