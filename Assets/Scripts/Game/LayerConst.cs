/// <summary>Layer numbers by name (the same layers as AvabelLayerMask).</summary>
public static class LayerConst
{
	/// <summary>
	/// Every property here reads AvabelLayerMask.inst at each access and keeps no copy, so it
	/// returns whatever that instance holds at that moment.
	/// </summary>
	public static int UI
	{
		get { return AvabelLayerMask.inst.UI; }
	}

	public static int WORK
	{
		get { return AvabelLayerMask.inst.WORK; }
	}

	public static int PREVIEW
	{
		get { return AvabelLayerMask.inst.PREVIEW; }
	}

	public static int FULLSCREEN_UI
	{
		get { return AvabelLayerMask.inst.FULLSCREEN_UI; }
	}

	public static int OVERLAY_UI
	{
		get { return AvabelLayerMask.inst.OVERLAY_UI; }
	}
}
