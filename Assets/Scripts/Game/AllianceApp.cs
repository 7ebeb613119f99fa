/// <summary>Answer to an alliance application in the guild base war: the result and the alliance's name.</summary>
public class AllianceApp
{
	/// <summary>How the reply was received (the packet's receive info).</summary>
	public object receiveInfo;
	public ServerApiResult result;
	public string alli_name;

	public AllianceApp()
	{
	}

	public AllianceApp(object in_receiveInfo, ServerApiResult in_result, string in_alli_name)
	{
		receiveInfo = in_receiveInfo;
		result = in_result;
		alli_name = in_alli_name;
	}
}
