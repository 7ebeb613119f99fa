/*
 * Places furniture into the ceiling and wall slots of a personal room while it is being edited, on
 * top of the guild room edit manager. SetRoomSize must run first: it stores the room size id,
 * fills the ceiling (kind 1) and wall (kind 2) slot dictionaries with null entries, and caches the
 * size element that SetFurnitureTask uses to resolve prefab paths. Each placement method looks up
 * the slot's position and angle, starts an asynchronous load through the inherited
 * SetFurnitureStart, and swaps the loaded object into the slot. The AccessoryFurniture variants
 * also place the furniture's accessories, while the others report completion through a callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace MyRoomEdit
{
	public class EditManager : GuildRoomEdit.EditManager
	{
		int m_room_size_id;
		MyRoomSizeElement m_room_size_element;

		public EditManager()
		{
		}

		/// <summary>
		/// Creates a new GameObject and attaches the manager to it, so the manager's lifetime
		/// follows that object.
		/// </summary>
		public static EditManager Create()
		{
			GameObject managerObj = new GameObject("MyRoomEditManager");
			return managerObj.AddComponent<EditManager>();
		}

		/// <summary>
		/// Empty override, so whatever the base class does in Awake is not run for this manager.
		/// </summary>
		protected override void Awake()
		{
		}

		/// <summary>
		/// Must be called before any placement, because m_room_size_id selects the placement data
		/// and m_room_size_element is used when loading prefabs.
		/// </summary>
		public void SetRoomSize(int room_size_id)
		{
			m_room_size_id = room_size_id;
			int ceiling_count = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.GetNumberPlaced(m_room_size_id, 1);
			int wall_count = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.GetNumberPlaced(m_room_size_id, 2);
			int n;
			// Slot keys start at 1. For example, a ceiling_count of 3 adds keys 1, 2 and 3, each
			// with a null value meaning empty.
			for (n = 1; n <= ceiling_count; n++)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(ceilings, n, null);
			}
			for (n = 1; n <= wall_count; n++)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(walls, n, null);
			}
			m_room_size_element = GlobalResources.GLOBAL_RESOURCES.myRoomSizeData.Find(m_room_size_id);
		}

		public override void PlacementCeilingFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture)
		{
			// If the room has no ceiling slot with this number, the method returns without calling
			// dst.
			MyRoomFurniturePlacementElement placement_data = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.Find(m_room_size_id, placement_no, 1);
			if (placement_data == null)
			{
				return;
			}
			// Numbers that SetRoomSize did not pre-fill get a null entry, so the indexing below
			// cannot fail on a missing key.
			if (ceilings.ContainsKey(placement_no) == false)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(ceilings, placement_no, null);
			}
			System.Action dst_save = dst;
			int placement_no_save = placement_no;
			// An id of 0 or less clears the slot instead of loading furniture.
			if (furniture.id > 0)
			{
				SetFurnitureStart((GuildRoomEdit.FurnitureObject result) =>
				{
					if (result != null)
					{
						result.SetCollider();
						// The old object is destroyed only once a replacement has loaded. If
						// loading returns null, the old object stays in place, but dst is still
						// called.
						if (ceilings[placement_no_save] != null)
						{
							DestroyFurnitureObject(ceilings[placement_no_save].gameObject);
						}
						ceilings[placement_no_save] = result;
					}
					dst_save();
				}, furniture, placement_data.position, placement_data.angle);
			}
			else
			{
				if (ceilings[placement_no] != null)
				{
					DestroyFurnitureObject(ceilings[placement_no].gameObject);
				}
				dst_save();
			}
		}

		/// <summary>
		/// Works like PlacementCeilingFurniture but takes no completion callback. After a
		/// successful load it also places every accessory.
		/// </summary>
		public override void PlacementStartCeilingAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture)
		{
			MyRoomFurniturePlacementElement placement_data = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.Find(m_room_size_id, placement_no, 1);
			if (placement_data == null)
			{
				return;
			}
			if (ceilings.ContainsKey(placement_no) == false)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(ceilings, placement_no, null);
			}
			int placement_no_save = placement_no;
			GuildRoom.Furniture furniture_save = furniture;
			if (furniture_save.id > 0)
			{
				SetFurnitureStart((GuildRoomEdit.FurnitureObject result) =>
				{
					if (result != null)
					{
						result.SetCollider();
						if (ceilings[placement_no_save] != null)
						{
							DestroyFurnitureObject(ceilings[placement_no_save].gameObject);
						}
						ceilings[placement_no_save] = result;
						foreach (GuildRoom.Accessory accessory in furniture_save.accessorys)
						{
							// Each accessory is placed at the location that the new furniture
							// object returns for the accessory's placement_no. An empty action is
							// passed because nothing waits on it.
							PlacementAccessory(() => { }, result.GetLocation(accessory.placement_no), accessory);
						}
					}
				}, furniture_save, placement_data.position, placement_data.angle);
			}
			else
			{
				if (ceilings[placement_no] != null)
				{
					DestroyFurnitureObject(ceilings[placement_no].gameObject);
				}
			}
		}

		/// <summary>
		/// Works the same as PlacementCeilingFurniture, but uses wall slots, which are kind 2 in
		/// the placement data.
		/// </summary>
		public override void PlacementWallFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture)
		{
			MyRoomFurniturePlacementElement placement_data = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.Find(m_room_size_id, placement_no, 2);
			if (placement_data == null)
			{
				return;
			}
			if (walls.ContainsKey(placement_no) == false)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(walls, placement_no, null);
			}
			System.Action dst_save = dst;
			int placement_no_save = placement_no;
			if (furniture.id > 0)
			{
				SetFurnitureStart((GuildRoomEdit.FurnitureObject result) =>
				{
					if (result != null)
					{
						result.SetCollider();
						if (walls[placement_no_save] != null)
						{
							DestroyFurnitureObject(walls[placement_no_save].gameObject);
						}
						walls[placement_no_save] = result;
					}
					dst_save();
				}, furniture, placement_data.position, placement_data.angle);
			}
			else
			{
				if (walls[placement_no] != null)
				{
					DestroyFurnitureObject(walls[placement_no].gameObject);
				}
				dst_save();
			}
		}

		/// <summary>
		/// The wall counterpart of PlacementStartCeilingAndAccessoryFurniture.
		/// </summary>
		public override void PlacementStartWallAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture)
		{
			MyRoomFurniturePlacementElement placement_data = GlobalResources.GLOBAL_RESOURCES.myRoomFurniturePlacementData.Find(m_room_size_id, placement_no, 2);
			if (placement_data == null)
			{
				return;
			}
			if (walls.ContainsKey(placement_no) == false)
			{
				GenericDictionaryExtention.Add<int, GuildRoomEdit.FurnitureObject>(walls, placement_no, null);
			}
			int placement_no_save = placement_no;
			GuildRoom.Furniture furniture_save = furniture;
			if (furniture_save.id > 0)
			{
				SetFurnitureStart((GuildRoomEdit.FurnitureObject result) =>
				{
					if (result != null)
					{
						result.SetCollider();
						if (walls[placement_no_save] != null)
						{
							DestroyFurnitureObject(walls[placement_no_save].gameObject);
						}
						walls[placement_no_save] = result;
						foreach (GuildRoom.Accessory accessory in furniture_save.accessorys)
						{
							PlacementAccessory(() => { }, result.GetLocation(accessory.placement_no), accessory);
						}
					}
				}, furniture_save, placement_data.position, placement_data.angle);
			}
			else
			{
				if (walls[placement_no] != null)
				{
					DestroyFurnitureObject(walls[placement_no].gameObject);
				}
			}
		}

		/// <summary>
		/// A coroutine that loads the prefab at the path given by the cached room size element. It
		/// instantiates the prefab under this manager at the given position, rotated only around
		/// the Y axis, then attaches a FurnitureObject, registers the object and passes it to dst.
		/// </summary>
		protected override IEnumerator SetFurnitureTask(System.Action<GuildRoomEdit.FurnitureObject> dst, GuildRoom.Furniture furniture, Vector3 position, float angle)
		{
			FurnitureElement furniture_element = furniture.furniture_element;
			if (furniture_element != null)
			{
				Object prefab = null;
				yield return AssetBundleManager.LoadResourceStart((string errorText, Object asset) =>
				{
					prefab = asset;
					// If the manager has been destroyed by the time the load finishes, the asset
					// is discarded, so the null check below reports failure.
					if (!gameObject)
					{
						prefab = null;
					}
				}, m_room_size_element.GetResourcePath(furniture_element), AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL);
				if(prefab == null)
				{
					dst(null);
					yield break;
				}
				// Stops without calling dst if the manager was destroyed before the coroutine
				// resumed.
				if (!gameObject)
				{
					yield break;
				}
				GameObject furnitureObj = Object.Instantiate(prefab) as GameObject;
				furnitureObj.transform.parent = transform;
				furnitureObj.transform.position = position;
				furnitureObj.transform.eulerAngles = new Vector3(0, angle, 0);
				GuildRoomEdit.FurnitureObject result = furnitureObj.AddComponent<GuildRoomEdit.FurnitureObject>();
				result.furniture = furniture;
				SceneManager.objectManager.AddObject(furnitureObj);
				dst(result);
				yield break;
			}
			// Furniture with no furniture element is reported as a failed load.
			dst(null);
			yield break;
		}
	}
}
