/*
 * Loads the recipe list for one category. It asks the server, one call after another, for the
 * room's housing level, the player's item stacks and the current delivery progress, then filters
 * the recipe table with them. Each matching recipe becomes a bar entry whose material rows pair
 * the required amount with the amount already delivered. Callers set category, call UpdateStart,
 * and read recipes once the callback runs. Until then recipes holds the previous result, or an
 * empty array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace MyRoom
{

	public class RecipeListAcquisition:IRecipeListAcquisition
	{
		int m_category = 0;
		RecipeBar.BarMetaData[] m_recipes = new RecipeBar.BarMetaData[0];

		public int category
		{
			get{ return m_category; }

			set{ m_category = value; }
		}

		public RecipeBar.BarMetaData[] recipes
		{
			get{ return m_recipes; }
		}

		//注意 BarMetaDataの中に、BarMetaData配列あり

		public Coroutine UpdateStart( Action dst)
		{
			return CommonUtilBase.StartCoroutine( UpdateTask( dst));
		}

		public IEnumerator UpdateTask( Action dst)
		{
			//ここから開始~~~~~~~~~~~~~~~~~~~~~~~~

			int housing_level = 1;
			CompactDictionary<int,int> item_stacks = new CompactDictionary<int, int>(); //nullレースを避ける為空を入れておく
			MyRoomDeliveryInfo[] delivery_infos = null;

			ConnectCounter.GetInstance().PlusCount();

			yield return CommonApi.GetMyRoomBaseInfo(
				(result, info)=>{
					if( result == ServerApiResult.OK)
					{
						housing_level = info.HousingLevel;
					}	
				},
				PlayerController.inst.fieldPlayer.playerNo
			);

			yield return CommonApi.GetItemStacksStart(
				(result)=>{ 
					item_stacks = result;

					} );

			yield return CommonApi.GetMyRoomDeliveryInfo(
				(response)=>{
					delivery_infos = response.DeliveryInfoArray;
				});

			// A missing response leaves the array null; an empty array keeps the loops below
			// valid.
			if( delivery_infos == null)
			{
				delivery_infos = new MyRoomDeliveryInfo[0];
			}

			// Holds the recipe ID of each delivery record and is passed to the table search.
			int[] simple_amounts = new int[delivery_infos.Length];
			for( int i = 0; i < delivery_infos.Length; ++i)
			{
				simple_amounts[i] = delivery_infos[i].RecipeId;
			}

			List<MyRoomRecipeElement.MaterialInfo> stack_list = new List<MyRoomRecipeElement.MaterialInfo>( item_stacks.Count);
			foreach( KeyValuePair<int,int> pair in item_stacks.GetEnumerable())
			{
				stack_list.Add( new MyRoomRecipeElement.MaterialInfo( pair.Key, pair.Value));
			}

			MyRoomRecipeElement[] all_recipe_elements = GlobalResources.GLOBAL_RESOURCES.myRoomRecipeData.FindAll(
				m_category,
				housing_level,
				stack_list.ToArray(),
				simple_amounts);

			m_recipes = new RecipeBar.BarMetaData[ all_recipe_elements.Length];

			for( int i = 0; i < all_recipe_elements.Length; ++i)
			{
				MyRoomRecipeElement element = all_recipe_elements[i];
				MyRoomRecipeElement.MaterialInfo[] elements = element.material_items;

				int delivering_count = element.material_item_count;
				RecipeMaterialBar.BarMetaData[] bar_array = new RecipeMaterialBar.BarMetaData[delivering_count];

				// Default for a recipe with no delivery record: one delivered amount per material,
				// all zero.
				MyRoomDeliveryInfo delivery_info = new MyRoomDeliveryInfo( element.id, new int[delivering_count]);

				int find_index = System.Array.FindIndex<MyRoomDeliveryInfo>(
					delivery_infos,
					(info)=>{ return info.RecipeId == element.id; });

				if( find_index >= 0)
				{
					//同じIDが見つかった場合
					delivery_info = delivery_infos[ find_index];
				}

				//それぞれの要素にデリバリーの数を入れる
				for( int j = 0; j < delivering_count; ++j)
				{
					MyRoomRecipeElement.MaterialInfo info = elements[j];
					bar_array[j] = new RecipeMaterialBar.BarMetaData(
						info.item_id,
						info.item_amount,
						delivery_info.AmountArray[j]);
				}

				m_recipes[i] = new RecipeBar.BarMetaData( all_recipe_elements[i].id, bar_array);
			}

			// Released before the callback so that it balances the PlusCount above.
			ConnectCounter.GetInstance().MinusCount();
			dst();
		}
	}

}
