/*
 * Declares Initialize, which takes a shop number, plus the category entries and the title text.
 */
namespace ItemExchange
{
	public interface ICategoryListAcquisition
	{
		void Initialize(int shop_no);
		CategoryBar.BarMetaData[] categories { get; }
		string title_text { get; }
	}
}
