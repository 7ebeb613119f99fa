/*
 * Builds the category bars for one shop from the global category table and takes the title from
 * the first matching category; Initialize fills both properties without waiting on the server.
 */
namespace ItemExchange
{
	public class CategoryListAcquisition : ICategoryListAcquisition
	{
		private string m_title_text = string.Empty;
		private CategoryBar.BarMetaData[] m_categories = new CategoryBar.BarMetaData[0];

		public string title_text
		{
			get { return this.m_title_text; }
		}

		public CategoryBar.BarMetaData[] categories
		{
			get { return this.m_categories; }
		}

		public void Initialize(int shop_no)
		{
			ItemExchangeCategoryElement[] category_element = GlobalResources.GLOBAL_RESOURCES
				.itemExchangeCategoryData
				.FindAll(shop_no);

			int count = category_element.Length;
			this.m_categories = new CategoryBar.BarMetaData[count];
			for (int i = 0; i < count; i++)
			{
				this.m_categories[i] = new CategoryBar.BarMetaData(category_element[i]);
			}

			// With no categories for the shop, the title keeps its earlier value.
			if (count > 0)
			{
				this.m_title_text = category_element[0].ui_title_name;
			}
		}
	}
}
