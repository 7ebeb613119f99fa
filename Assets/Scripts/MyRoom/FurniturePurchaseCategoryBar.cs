/*
 * A shop category bar whose MetaData setter stores the category metadata and labels the bar with
 * the matching shop category name.
 */
using UnityEngine;

namespace MyRoom
{
	public class FurniturePurchaseCategoryBar : FurnitureCategoryBar
	{
		[SerializeField]
		private UILabel m_name_label;

		private FurnitureCategoryBar.BarMetaData m_meta_data;

		public FurniturePurchaseCategoryBar()
		{
		}

		public override object MetaData
		{
			get
			{
				return this.m_meta_data;
			}
			set
			{
				// An unknown category_id leaves the label text as it was.
				this.m_meta_data = (FurnitureCategoryBar.BarMetaData)value;
				MyRoomShopItemCategoryElement myRoomShopItemCategoryElement = GlobalResources.GLOBAL_RESOURCES.myRoomShopItemCategoryData.Find(this.m_meta_data.category_id);
				if (myRoomShopItemCategoryElement != null)
				{
					this.m_name_label.text = myRoomShopItemCategoryElement.name;
				}
			}
		}
	}
}
