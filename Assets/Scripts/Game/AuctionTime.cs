/// <summary>
/// How long an auction listing runs, as AuctionUploadRequest sends it (hours, as text).
/// </summary>
public static class AuctionTime
{
	public const string TWELVE = "12";
}
