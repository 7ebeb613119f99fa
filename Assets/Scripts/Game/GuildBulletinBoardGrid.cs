/// <summary>
/// The grid that lays out the bars of the guild bulletin board (GuildBulletinBoardWindow.Grid); it
/// arranges them as UIGrid does.
/// </summary>
public class GuildBulletinBoardGrid : UIGrid
{
}
