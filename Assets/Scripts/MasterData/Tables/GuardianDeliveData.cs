using System;
using System.Collections.Generic;

/// <summary>Amount of an item the guild has delivered toward hiring a guardian (GuildGuardianGetDelive).</summary>
public struct GuardianDeliveData
{
	public int guardian;
	public int item_no;
	public int amout;

	public static GuardianDeliveData[] Create(GuardianDeliveData[] list)
	{
		return (list != null) ? (GuardianDeliveData[])list.Clone() : new GuardianDeliveData[0];
	}
}
