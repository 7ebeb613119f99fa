/*
 * Keeps a local copy of the furniture stored in the warehouse and answers searches over it by
 * predicate. UpdateFurnitures reloads the list from the garage manager, and Add and Remove change
 * only the local copy. Callers receive arrays copied from the list, so changing those arrays does
 * not alter the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GuildRoom;
using UnityEngine;
using Random = UnityEngine.Random;

namespace  GuildRoomEdit
{
	public class FurnitureWarehouseManager : IFurnitureWarehouseManager
	{
		// 家具のリスト
		private List<Furniture> m_furnitures	= new List<Furniture>();
		// 保管庫管理のさらに大本
		private IGarageFurnitureManager m_garage_furniture_manager = new GarageFurnitureManager();
		// ゲッター
		public Furniture[] furnitures { get { return m_furnitures.ToArray(); } }
		// 本体参照
		protected IGarageFurnitureManager garage_furniture_manager
		{
			// Derived classes can swap in a different garage source through this setter.
			get { return m_garage_furniture_manager; }
			set { m_garage_furniture_manager = value; }
		}

		public void Add(Furniture furniture)
		{
			m_furnitures.Add(furniture);
		}

		public void Remove(Furniture furniture)
		{
			if (furniture == null)
			{
				return;
			}
			// A match needs both uid and id to be equal. Only the first match is removed, and a
			// null or unmatched argument does nothing.
			int  index = m_furnitures.FindIndex(temp => temp.uid == furniture.uid && temp.id == furniture.id);
			if (index < 0)
			{
				return;
			}
			m_furnitures.RemoveAt(index);
		}

		public Coroutine UpdateFurnitures(Action<Furniture[]> dst)
		{
			// The local list is replaced only when the garage update calls back, and dst then gets
			// a copy.
			return m_garage_furniture_manager.UpdateFurniture(() =>
			{
				m_furnitures.Clear();
				m_furnitures.AddRange(m_garage_furniture_manager.furnitures);
				dst.Invoke(m_furnitures.ToArray());
			});
		}

		public Furniture Find(Predicate<Furniture> dst)
		{
			Furniture all_result = null;
			foreach (var fourniture in m_furnitures)
			{
				if (dst.Invoke(fourniture))
				{
					all_result = fourniture;
					break;
				}
			}
			return all_result;
		}

		public Furniture[] FindAll(Predicate<FurnitureElement> dst)
		{
			List<Furniture> result = new List<Furniture>();
			foreach (var fourniture in m_furnitures)
			{
				// Furniture without an element is skipped and never reaches the predicate.
				var furniture_element = fourniture.furniture_element;
				if (ReferenceEquals(furniture_element, null))
				{
					continue;
				}
				if (!dst.Invoke(furniture_element))
				{
					continue;
				}
				result.Add(fourniture);
			}

			return result.ToArray();
		}
	}
}
