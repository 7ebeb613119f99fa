/// <summary>
/// System-wide UI state: the lock that keeps touch input away from the windows while the game
/// waits on something.
/// </summary>
public static class SystemUI
{
	private static bool inputLocked;

	/// <summary>True while touch input to the windows is locked.</summary>
	public static bool IsInputLocked
	{
		get { return inputLocked; }
	}

	/// <summary>
	/// Locks (true) or unlocks (false) touch input. Returns true when input ends up in the
	/// requested state, false when it is already held in the other state by a lock.
	/// </summary>
	public static bool InputLock(bool isLock)
	{
		if (isLock && inputLocked)
		{
			return false;
		}
		inputLocked = isLock;
		return true;
	}
}
