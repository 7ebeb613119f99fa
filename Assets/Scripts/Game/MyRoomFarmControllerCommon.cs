
/// <summary>State shared by the farm screens: the number of gifts received with the last harvest (CommonApi sets it).</summary>
public static class MyRoomFarmControllerCommon
{
	public static int FarmGiftCount;
}
