public partial class OfficialPvEndMenuWindow
{
	// The clicked buttons are the ones holding the labels (as in GetFocusObjList).
	private string m_RankButtonName
	{
		get { return PreliminaryRankButtonLabel.transform.parent.name; }
	}

	private string m_RankDetailsButtonName
	{
		get { return FinalRankButtonLabel.transform.parent.name; }
	}

	private string m_UnderCloseButtonName
	{
		get { return CloseButtonLabel.transform.parent.name; }
	}
}
