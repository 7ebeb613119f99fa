/*
 * Builds the list of furniture recipe categories the player can use. As a coroutine, it waits on
 * four requests in sequence: housing level, server time, item stacks and delivery recipe ids. It
 * then filters the recipe category data by level, time, the owned item ids and m_category,
 * producing one bar per category before calling dst. m_category is read only at that final filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace MyRoom
{
	public class CreateCategoryListAcquisition : IFurnitureCategoryListAcquisition, ICreateCategoryListAcquisition
	{
		private MyRoomRecipeCategoryElement.CATEGORY m_category;
		private FurnitureCategoryBar.BarMetaData[] m_categories = new FurnitureCategoryBar.BarMetaData[0];
		/// <summary>
		/// Stays 1 until the base info response overwrites it.
		/// </summary>
		private int m_housing_level = 1;
		private MyRoomRecipeElement.MaterialInfo[] m_items = new MyRoomRecipeElement.MaterialInfo[0];
		private int[] m_delivery_recipes = new int[0];

		public FurnitureCategoryBar.BarMetaData[] categories { get { return m_categories; } }

		public int housing_level { get { return m_housing_level; } }
		public MyRoomRecipeElement.MaterialInfo[] items { get { return m_items; } }
		public int[] delivery_recipes { get { return m_delivery_recipes; } }
		public MyRoomRecipeCategoryElement.CATEGORY category { set { m_category = value; } }
		public UnityEngine.Coroutine UpdateStart( System.Action dst )
		{
			return CommonUtilBase.StartCoroutine(UpdateTask(dst));
		}
		public IEnumerator UpdateTask( Action dst )
		{
			ConnectCounter.GetInstance().PlusCount();
			// Local time is the starting value; the server time callback replaces it.
			DateTime now_time = DateTime.Now;
			CompactDictionary<int, int> item_stacks = new CompactDictionary<int, int>( );
			object task = CommonApi.GetMyRoomBaseInfo((result, info) =>
			{
				m_housing_level = info.HousingLevel;
			}, PlayerController.inst.fieldPlayer.playerNo);

			yield return task;

			task = CommonApi.GetServerTime((server_time) =>
			{
				now_time = server_time;
			});
			yield return task;

			task = CommonApi.GetItemStacksStart((result) =>
			{
				item_stacks = result;
			});

			yield return task;

			// ids and items come from the same dictionary. ids feed the category filter, while
			// items expose each id with its stack count as material info.
			List<int> ids = new List<int>(item_stacks.Count);
			foreach (var it in GenericDictionaryExtention.GetEnumerable(item_stacks))
			{
				ids.Add(it.Key);
			}

			List<MyRoomRecipeElement.MaterialInfo> items = new List<MyRoomRecipeElement.MaterialInfo>(item_stacks.Count);
			foreach (var it in GenericDictionaryExtention.GetEnumerable(item_stacks))
			{
				items.Add(new MyRoomRecipeElement.MaterialInfo(it.Key, it.Value));
			}
			m_items = items.ToArray();

			// Only each delivery's RecipeId is kept.
			task = CommonApi.GetMyRoomDeliveryInfo((response) =>
			{
				MyRoomDeliveryInfo[] delivery_infos = response.DeliveryInfoArray;
				int length = delivery_infos.Length;
				m_delivery_recipes = new int[length];
				for (int i = 0; i < length; ++i)
				{
					m_delivery_recipes[i] = delivery_infos[i].RecipeId;
				}
			});

			yield return task;

			// Level and time come from the earlier responses, so this filter must run after every
			// yield above.
			MyRoomRecipeCategoryElement[] recipe_categories = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeCategoryData.FindAll(m_housing_level, now_time, ids.ToArray(), m_category);
			int recipe_categories_num = recipe_categories.Length;
			m_categories = new FurnitureCategoryBar.BarMetaData[recipe_categories_num];
			for (int i = 0; i < recipe_categories_num; ++i)
			{
				m_categories[i] = new FurnitureCategoryBar.BarMetaData(recipe_categories[i].id);
			}

			// This pairs with the PlusCount at the start, and only runs once the whole sequence
			// has finished.
			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}
}
