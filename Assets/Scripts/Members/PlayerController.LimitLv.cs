public partial class PlayerController
{
	/// <summary>Base level under which a never-reincarnated player may not use the street stall (StreetStallManager sets it before checking the status).</summary>
	public static int LimitLv;
}
