/// <summary>
/// Home of the controller category a player plays with; the category travels to the server as its
/// underlying int (LeagueGvRankingRequest.client_category). No caller names a value, so none are
/// listed here: values arrive from the server or callers as ints and are cast.
/// </summary>
public abstract class PlayerControllerBase
{
	public enum ControllerCategory
	{
	}
}
