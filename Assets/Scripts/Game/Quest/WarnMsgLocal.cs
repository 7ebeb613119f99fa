using System.Collections.Generic;

/// <summary>Maps whose master data (their warning texts among it) is to be let go when the player leaves them.</summary>
public static class WarnMsgLocal
{
	private static readonly List<int> disposableMaps = new List<int>();

	/// <summary>The maps added, in order.</summary>
	public static IList<int> DisposableMaps
	{
		get { return disposableMaps.AsReadOnly(); }
	}

	/// <summary>Adds the map once.</summary>
	public static void AddMasterInfoToDisposables(int mapCode)
	{
		if (!disposableMaps.Contains(mapCode))
		{
			disposableMaps.Add(mapCode);
		}
	}
}
