/// <summary>Data of the collection book screens.</summary>
public class CollectBookUI
{
	/// <summary>One item of the collection book and how far it has been analysed.</summary>
	public struct CollectBookItemInfo
	{
		public int itemNo;
		/// <summary>Analysis progress in percent; 100 or more is a finished analysis.</summary>
		public int analysisVal;
	}
}
