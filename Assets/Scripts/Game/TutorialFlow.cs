/// <summary>Steps of the tutorial flow (the numbers TutorialFlowManager.Call runs).</summary>
public static class TutorialFlow
{
	public static class FlowType
	{
		/// <summary>Step 8: the equipment screen, opened by the recommend-equipment guide, was closed.</summary>
		public const int AudioUpdate = 8;
	}
}
