/// <summary>
/// State shared by the quest scenes.
/// </summary>
public static class CommonQuest
{
	/// <summary>
	/// Where the frame of the current quest stood when the frame started: mobs are placed
	/// relative to it. At the origin, unturned, until a quest sets it.
	/// </summary>
	public static Select.Transform FrameTransMother = Select.Transform.identity;
}
