/// <summary>
/// Contents a server can run (ServerInfo.playingContents lists the numbers it plays).
/// </summary>
public static class Contents
{
	public enum CONTENTS_TYPE
	{
		CONTENTS_TYPE_BOSSHUNT_FIELD = 1,
	}
}
