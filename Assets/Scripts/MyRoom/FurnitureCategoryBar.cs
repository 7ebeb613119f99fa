/*
 * A category bar whose meta data carries only the furniture category ID, set by the constructor or
 * left zero.
 */
using UnityEngine;

namespace MyRoom
{
    public class FurnitureCategoryBar : HighlightBarBase
	{
		/**
		* @brief コンストラクタ.
		*/
		public FurnitureCategoryBar()
		{
		}

		public class BarMetaData
		{
			public int	category_id;  //!< 什器カテゴリID.

			public BarMetaData(){}
			public BarMetaData(int category_id)
			{
				this.category_id = category_id;
			}
		}
	}
}
