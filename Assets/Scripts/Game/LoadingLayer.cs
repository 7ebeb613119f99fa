using UnityEngine;

/// <summary>
/// The loading layer shown over the screen while the game connects again.
/// </summary>
public static class LoadingLayer
{
	/// <summary>
	/// Opens NetManager's loading window (once) and returns it.
	/// </summary>
	public static GameObject Open()
	{
		NetManager.inst.ShowLoadingWindow();
		return NetManager.inst.loadingWindow;
	}
}
