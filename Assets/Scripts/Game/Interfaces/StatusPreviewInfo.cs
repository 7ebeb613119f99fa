/// <summary>What a status preview panel shows: a title, a description and the model preview.</summary>
public interface StatusPreviewInfo
{
	string title_text { get; }
	string status_text { get; }
	IPreviewStarter preview_starter { get; }
}

namespace UGUI
{
	/// <summary>What a uGUI status preview shows: a title, a description and the furniture model preview.</summary>
	public interface StatusPreviewInfo
	{
		string title_text { get; }
		string status_text { get; }
		IPreviewStarter preview_starter { get; }
	}
}
