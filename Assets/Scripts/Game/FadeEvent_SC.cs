/// <summary>The screen fade of scene changes (FadeView), as the shortcut code waits on it.</summary>
public static class FadeEvent_SC
{
	/// <summary>True while the screen is fading in or out.</summary>
	public static bool IsProcessing
	{
		get { return FadeView.inst != null && FadeView.inst.GetState() != FadeView.FadeState.Ready; }
	}
}
