/// <summary>
/// Where the player is in the auction lists: the page of its own listings shown (from 1).
/// </summary>
public class User_Inf
{
	public int User_Exhibition = 1;
}
