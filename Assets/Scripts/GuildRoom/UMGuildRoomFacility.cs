using System;
using System.Collections.Generic;

namespace GuildRoom
{
	//--- GuildInfo ---------------------------------------
	/// <summary>
	/// ギルド情報
	/// </summary>
	public class GuildInfo
	{
		/// <summary>
		/// ギルドポイント
		/// </summary>
		public long gp = 0;
	}
	//--- Facility ---------------------------------------
	/// <summary>
	/// ギルドルーム施設情報
	/// </summary>
	public class Facility
	{
		/// <summary>
		/// 施設ID
		/// </summary>
		public int id = 0;
		
		/// <summary>
		/// 累積個使用量
		/// </summary>
		public int exp = 0;

		/// <summary>
		/// 施設IDでFacilityElementを取得
		/// </summary>
		public GuildRoomFacilityElement facility_element {
			get {
				// Looked up again on every read; returns whatever Find gives for an id not in the
				// table.
				return GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.Find(this.id);
			}
		}
	}
	
	//--- FacilityRentalInfo ---------------------------------------
	/// <summary>
	/// 借用情報
	/// </summary>
	public class FacilityRentalInfo
	{
		/// <summary>
		/// ギルドルーム施設情報
		/// </summary>
		public Facility facility;

		/// <summary>
		/// 使用フレームのINDEX
		/// </summary>
		public int frame_index = 0;
		
		/// <summary>
		/// 借用残り時間
		/// </summary>
		public TimeSpan rest_time;

		/// <summary>
		/// 開放中
		/// </summary>
		public bool is_open;

		public bool is_permanent_open
		{
			get {
				// Requires facility to be set; a missing master entry counts as not permanent.
				GuildRoomFacilityElement facility_element = this.facility.facility_element;
				if (facility_element != null) {
					return facility_element.is_permanent_open;
				}
				return false;
			}
		}

		/// <summary>
		/// 残り時間が24時間又はそれ以上
		/// </summary>
		public bool is_rest_time_more_one_day
		{
			get {
				// The cast truncates toward zero, so 23h59m gives 0 days and false, while exactly
				// 24h gives true.
				return (int)this.rest_time.TotalDays >= 1;
			}
		}

		/// <summary>
		/// 施設が無い
		/// </summary>
		public bool is_empty
		{
			get {
				// A slot counts as empty when its time has run out or no facility is set (id 0),
				// even if one of the two still looks valid.
				return this.rest_time.TotalSeconds <= 0 || this.facility.id == 0;
			}
		}
	}
	
	//-- MaterialInfo -----------------------------------------------
	/// <summary>
	/// 素材情報
	/// </summary>
	public class MaterialInfo
	{
		/// <summary>
		/// ギルド化石数
		/// </summary>
		public int stone_amount = 0;

		/// <summary>
		/// ギルド材木数
		/// </summary>
		public int wood_amount = 0;

		/// <summary>
		/// 手持ちのアイテム
		/// </summary>
		public Key[] bag_items;

		/// <summary>
		/// ギルド倉庫のアイテム
		/// </summary>
		public Key[] warehouse_items;

		/// <summary>
		/// 指定アイテムの手持ち個数を取得する
		/// </summary>
		public int GetItemAmountInBag(int item_id)
		{
			return this.GetItemAmount(this.bag_items, item_id);
		}
		
		/// <summary>
		/// 指定アイテムのギルド倉庫個数を取得する
		/// </summary>
		public int GetItemAmountInWarehouse(int item_id)
		{
			return this.GetItemAmount(this.warehouse_items, item_id);
		}

		public int GetItemAmountAll(int item_id)
		{
			// Total of carried plus stored, e.g. 3 in the bag and 5 in the warehouse gives 8.
			return this.GetItemAmountInBag(item_id) + this.GetItemAmountInWarehouse(item_id);
		}

		/// <summary>
		/// keyから指定アイテムの個数を取得する
		/// </summary>
		private int GetItemAmount(Key[] keys, int item_id)
		{
			int amount = 0;
			// Only the first Key with a matching id is counted. Array.FindIndex throws if the
			// array is null.
			int index = Array.FindIndex<Key>(keys, delegate(Key key) {
					return key.item_id == item_id;
				});
			// A missing item counts as 0.
			if (index >= 0) {
				amount = keys[index].amount;
			}
			return amount;
		}
	}
	
	/// <summary>
	/// アイテムが何個あるかの情報
	/// </summary>
	public class Key
	{
		/// <summary>
		/// アイテムID
		/// </summary>
		public int item_id = 0;
		
		/// <summary>
		/// 個数
		/// </summary>
		public int amount = 0;
	}
	
	/// <summary>
	/// 家具・アクセサリー
	/// </summary>
	public class Furniture
	{
		/// <summary>
		/// 家具・アクセサリーID
		/// </summary>
		public int id = 0;
		
		/// <summary>
		/// 家具のユニークナンバー
		/// </summary>
		public long uid = 0;
		
		/// <summary>
		/// アクセサリー情報
		/// </summary>
		public List<Accessory> accessorys = new List<Accessory>();

		/// <summary>
		/// ギルドルーム家具情報
		/// </summary>
		/// <value>The furniture element.</value>
		public FurnitureElement furniture_element {
			get {
				return GlobalResources.GLOBAL_RESOURCES.furnitureData.Find(this.id);
			}
		}

		/// <summary>
		/// アイテム情報
		/// </summary>
		/// <value>The item element.</value>
		public ItemElement item_element {
			get {
				return GlobalResources.GLOBAL_RESOURCES.itemData.find(this.id);
			}
		}

		/// <summary>
		/// アクセサリー数を取得
		/// </summary>
		public int GetAccessoryCount()
		{
			return this.accessorys.Count;
		}
	}
	
	/// <summary>
	/// アクセサリー情報
	/// </summary>
	public class Accessory
	{
		/// <summary>
		/// 家具情報
		/// </summary>
		public Furniture furniture;
		
		/// <summary>
		/// 配置位置の番号
		/// </summary>
		public int placement_no = 0;
		
		/// <summary>
		/// 配置先の家具のユニークNo
		/// </summary>
		public long parent_uid = 0;
		
		/// <summary>
		/// 回転の角度
		/// </summary>
		public int angle = 0;
	}
	
	/// <summary>
	/// 作成中情報
	/// </summary>
	public class ProductionSituation
	{
		/// <summary>
		/// 使用フレームのINDEX
		/// </summary>
		public int frame_index = 0;
		
		/// <summary>
		/// レシピのRCPID
		/// </summary>
		public int recipe_id = 0;

		/// <summary>
		/// 作成完了時間
		/// </summary>
		public DateTime finish_time;

		/// <summary>
		/// 開放中
		/// </summary>
		public bool is_open;
	}
}
