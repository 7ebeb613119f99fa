using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the windows drawn over everything else (yes/no, OK, count dialogs). While one is alive
/// isExist is true, and the other windows ignore the back key.
/// </summary>
public class OverlayUiPanelControl : UiPanelControl
{
	static readonly HashSet<OverlayUiPanelControl> live = new HashSet<OverlayUiPanelControl>();

	public static bool isExist
	{
		get { return live.Count > 0; }
	}

	/// <summary>
	/// Forgets every overlay, for when all UI is wiped at once; the ones being destroyed then do not
	/// count again.
	/// </summary>
	public static void Reset()
	{
		live.Clear();
	}

	protected override void Awake()
	{
		base.Awake();
		live.Add(this);
	}

	protected virtual void OnDestroy()
	{
		live.Remove(this);
	}
}
