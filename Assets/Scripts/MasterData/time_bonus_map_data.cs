namespace MasterData
{
	/// <summary>Named by CommonApi.GameCommandRequests.cs (an alias); no caller reads it.</summary>
	public class time_bonus_map_data
	{
	}
}
