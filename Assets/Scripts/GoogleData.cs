/*
 * Serializable records pair a game achievement with its Google achievement data and state codes;
 * the pair class writes progress to the Google and game copies together, and reaching the step
 * total marks both unlocked.
 */
using System;

[Serializable]
public class GoogleAchievement
{
	public static readonly int STATE_HIDDEN = 2;
	public static readonly int STATE_REVEALED = 1;
	public static readonly int STATE_UNLOCKED = 0;
	public static readonly int TYPE_INCREMENTAL = 1;
	public static readonly int TYPE_STANDARD = 0;
}

[Serializable]
public class GoogleAchieveInfo
{
	public string id;
	public int type;
	public int state;
	public int current_steps;
	public int total_steps;
}

[Serializable]
public class AchieveInfoGoogleAndGame
{
	// Get achieve from game.
	public AchievementElement achieveElement;
	// Google achieve.
	public GoogleAchieveInfo googleAchive;
	// IsUnlocked from game.
	public bool isUnlockedGameAchieve = false;
	public long currentStepsGameAchive = 0;

	/// <summary>
	/// googleAchive must be assigned before calling.
	/// </summary>
	public void SetStateUnlocked()
	{
		googleAchive.state = GoogleAchievement.STATE_UNLOCKED;
		isUnlockedGameAchieve = true;
		googleAchive.current_steps = googleAchive.total_steps;
		currentStepsGameAchive = googleAchive.total_steps;
	}

	/// <summary>
	/// Steps at or past the total unlock and clamp both counters, e.g. 12 of 10 becomes 10.
	/// </summary>
	public void SetStateSteps(int steps)
	{
		googleAchive.current_steps = steps;
		currentStepsGameAchive = steps;
		if (googleAchive.current_steps >= googleAchive.total_steps)
		{
			SetStateUnlocked();
		}
	}
}
