using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomEdit
{
	public partial class EditManager
	{
		/// <summary>
		/// The placed accessories as PlacementAccessory put them: each hangs under a location of its
		/// pedestal (placement_no counts the pedestal's locations from 1) and is turned by angle
		/// about the location's up axis.
		/// </summary>
		GuildRoom.Accessory[] IEditManager.accessorys
		{
			get
			{
				var result = new List<GuildRoom.Accessory>();
				foreach (FurnitureObject accessory_object in m_accessorys.Values)
				{
					if (accessory_object == null)
					{
						continue;
					}
					Transform location = accessory_object.transform.parent;
					FurnitureObject pedestal = location != null ? location.GetComponentInParent<FurnitureObject>() : null;
					if (pedestal == null)
					{
						continue;
					}
					result.Add(new GuildRoom.Accessory
					{
						furniture = accessory_object.furniture,
						parent_uid = pedestal.furniture.uid,
						placement_no = Array.IndexOf(pedestal.locations, location) + 1,
						angle = Mathf.RoundToInt(accessory_object.transform.localEulerAngles.y),
					});
				}
				return result.ToArray();
			}
		}
	}
}
