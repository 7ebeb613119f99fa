/*
 * Keeps the scene objects of a room being edited in step with placement data. Ceiling and wall
 * items live in numbered slots, floor items are keyed by furniture uid together with their place
 * info, and accessories are keyed by their own uid and parented to a location on their host
 * object. Loading goes through SetFurnitureStart, whose coroutine loads a prefab from an asset
 * bundle, instantiates it under this object, registers it with SceneManager.objectManager and
 * hands the new FurnitureObject to a callback that swaps it in, destroying what was there before.
 * One floor overload instead registers an object the caller already has, and every destruction
 * goes through DestroyFurnitureObject, which undoes the registration. The getters turn the
 * dictionaries back into CeilingWallPlaceInfo and FloorPlaceInfo arrays, and the count members
 * read the same dictionaries to report floor placement usage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GuildRoom;
using UnityEngine.Events;

namespace GuildRoomEdit
{

    public partial class EditManager : MonoBehaviour, IEditManager
    {
        /// <summary>
        /// Set only through the write-only converter property; every floor position in this class
        /// is computed with it through info.GetPosition.
        /// </summary>
        private Grid3DConverter m_converter;
        /// <summary>
        /// Room-wide pattern objects; each may briefly be a bare placeholder holding only furniture
        /// data while its prefab loads, see ceiling_pattern.
        /// </summary>
        private FurnitureObject m_ceiling_pattern;
        private FurnitureObject m_wall_pattern;
        private FurnitureObject m_floor_pattern;

        /// <summary>
        /// Read-only views for derived classes; floors have none, since their entries pair place
        /// info with an object.
        /// </summary>
        protected CompactDictionary<int, FurnitureObject> ceilings { get { return m_ceilings; } }
        protected CompactDictionary<int, FurnitureObject> walls { get { return m_walls; } }
        protected CompactDictionary<long, FurnitureObject> accessorys { get { return m_accessorys; } }

        /// <summary>
        /// Keyed by placement number, from 1 upward as Awake creates them; a null value marks an
        /// empty slot, and keys stay after removal.
        /// </summary>
        private CompactDictionary<int, FurnitureObject> m_ceilings = new CompactDictionary<int, FurnitureObject>();
        private CompactDictionary<int, FurnitureObject> m_walls = new CompactDictionary<int, FurnitureObject>();
        /// <summary>
        /// Keyed by furniture uid. An entry is added before its model loads, so game_object can be
        /// null while loading or after a failed load.
        /// </summary>
        private CompactDictionary<long, FloorObject> m_floors = new CompactDictionary<long, FloorObject>();
        /// <summary>
        /// Keyed by the accessory's own furniture uid; values are the loaded objects parented to a
        /// location on their host.
        /// </summary>
        private CompactDictionary<long, FurnitureObject> m_accessorys = new CompactDictionary<long, FurnitureObject>();

        /// <summary>
        /// Awake runs during AddComponent on the freshly created, active object, so the ceiling and
        /// wall slots exist by the time Create returns.
        /// </summary>
        public static EditManager Create()
        {
            GameObject gameObject = new GameObject("EditManager");
            return gameObject.AddComponent<EditManager>();
        }

        protected virtual void Awake()
        {
            // Pre-creates an empty slot for every placement number of category 1 (the category
            // ceiling lookups use) and category 2 (walls); a count of 4 gives keys 1, 2, 3, 4, all
            // null. The array getters rely on this 1..Count numbering.
            FurniturePlacementData furniturePlacementData = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData;
            int slotCount = furniturePlacementData.GetNumberPlaced(1);
            for (int i = 1; i <= slotCount; i++)
            {
                m_ceilings.Add(i, null);
            }
            slotCount = furniturePlacementData.GetNumberPlaced(2);
            for (int j = 1; j <= slotCount; j++)
            {
                m_walls.Add(j, null);
            }
        }

        public Grid3DConverter converter { set { m_converter = value; } }
        /// <summary>
        /// Counts one per floor entry plus one per accessory of a floor item whose furniture id is
        /// above zero; ceiling and wall accessories are not counted here, unlike
        /// GetRestFloorFurniturePlacementCount. Example: 3 floor entries whose accessories have ids
        /// 5, 0 and 7 give 3 + 2 = 5.
        /// </summary>
        public int placement_floor_count
        {
            get
            {
                int count = m_floors.Count; foreach (FloorObject floor in m_floors.Values)
                {
                    foreach (Accessory accessory in floor.place_info.furniture.accessorys)
                    {
                        if (accessory.furniture.id > 0)
                        {
                            count++;
                        }
                    }
                }
                return count;
            }
        }
        /// <summary>
        /// Returns an empty Furniture rather than null when no pattern is set, so callers can read
        /// its fields without a check.
        /// </summary>
        public GuildRoom.Furniture ceiling_pattern
        {
            get
            {
                if (m_ceiling_pattern != null)
                {
                    return m_ceiling_pattern.furniture;
                }
                return new GuildRoom.Furniture();
            }
            set
            {
                // A placeholder holding the new data is installed at once so the getter reports
                // the new value while the prefab loads; it has no model of its own.
                GameObject placeholderObject = new GameObject();
                FurnitureObject old_pattern = m_ceiling_pattern;
                m_ceiling_pattern = placeholderObject.AddComponent<FurnitureObject>();
                m_ceiling_pattern.furniture = value;
                // On completion both the previous pattern and whatever m_ceiling_pattern holds at
                // that moment (normally the placeholder) are destroyed before the loaded object
                // takes its place. If the load fails, result is null and the getter falls back to
                // an empty Furniture. Because the current field value is destroyed, a load that
                // finishes later replaces one that finished earlier.
                SetFurnitureStart(delegate (FurnitureObject result)
                    {
                        if (old_pattern != null)
                        {
                            DestroyFurnitureObject(old_pattern.gameObject);
                        }
                        if (m_ceiling_pattern != null)
                        {
                            DestroyFurnitureObject(m_ceiling_pattern.gameObject);
                        }
                        m_ceiling_pattern = result;
                    }, value, Vector3.zero, 0f);
            }
        }
        /// <summary>
        /// Same placeholder-then-swap sequence as ceiling_pattern, applied to the wall pattern.
        /// </summary>
        public GuildRoom.Furniture wall_pattern
        {
            get
            {
                if (m_wall_pattern != null)
                {
                    return m_wall_pattern.furniture;
                }
                return new GuildRoom.Furniture();
            }
            set
            {
                GameObject placeholderObject = new GameObject();
                FurnitureObject old_pattern = m_wall_pattern;
                m_wall_pattern = placeholderObject.AddComponent<FurnitureObject>();
                m_wall_pattern.furniture = value;
                SetFurnitureStart(delegate (FurnitureObject result)
                    {
                        if (old_pattern != null)
                        {
                            DestroyFurnitureObject(old_pattern.gameObject);
                        }
                        if (m_wall_pattern != null)
                        {
                            DestroyFurnitureObject(m_wall_pattern.gameObject);
                        }
                        m_wall_pattern = result;
                    }, value, Vector3.zero, 0f);
            }
        }
        /// <summary>
        /// Same placeholder-then-swap sequence as ceiling_pattern, applied to the floor pattern;
        /// like the others it is loaded at the origin with no rotation.
        /// </summary>
        public GuildRoom.Furniture floor_pattern
        {
            get
            {
                if (m_floor_pattern != null)
                {
                    return m_floor_pattern.furniture;
                }
                return new GuildRoom.Furniture();
            }
            set
            {
                GameObject placeholderObject = new GameObject();
                FurnitureObject old_pattern = m_floor_pattern;
                m_floor_pattern = placeholderObject.AddComponent<FurnitureObject>();
                m_floor_pattern.furniture = value;
                SetFurnitureStart(delegate (FurnitureObject result)
                    {
                        if (old_pattern != null)
                        {
                            DestroyFurnitureObject(old_pattern.gameObject);
                        }
                        if (m_floor_pattern != null)
                        {
                            DestroyFurnitureObject(m_floor_pattern.gameObject);
                        }
                        m_floor_pattern = result;
                    }, value, Vector3.zero, 0f);
            }
        }
        public CeilingWallPlaceInfo[] ceiling_furnitures
        {
            get
            {
                // Builds one entry per slot with placement_no = i + 1, which assumes the keys run
                // 1..Count as Awake creates them. Empty slots get an empty Furniture, so with 3
                // slots and only slot 2 filled the result is {1: empty, 2: its furniture, 3:
                // empty}.
                CeilingWallPlaceInfo[] placeInfos = new CeilingWallPlaceInfo[m_ceilings.Count];
                for (int i = 0; i < m_ceilings.Count; i++)
                {
                    placeInfos[i] = new CeilingWallPlaceInfo
                    {
                        placement_no = i + 1
                    };
                    if (m_ceilings[i + 1] != null)
                    {
                        placeInfos[i].furniture = m_ceilings[i + 1].furniture;
                    }
                    else
                    {
                        placeInfos[i].furniture = new GuildRoom.Furniture();
                    }
                }
                return placeInfos;
            }
        }
        public CeilingWallPlaceInfo[] wall_furnitures
        {
            get
            {
                // Same slot walk as ceiling_furnitures, over the wall slots.
                CeilingWallPlaceInfo[] placeInfos = new CeilingWallPlaceInfo[m_walls.Count];
                for (int i = 0; i < m_walls.Count; i++)
                {
                    placeInfos[i] = new CeilingWallPlaceInfo
                    {
                        placement_no = i + 1
                    };
                    if (m_walls[i + 1] != null)
                    {
                        placeInfos[i].furniture = m_walls[i + 1].furniture;
                    }
                    else
                    {
                        placeInfos[i].furniture = new GuildRoom.Furniture();
                    }
                }
                return placeInfos;
            }
        }
        public FloorPlaceInfo[] floor_furnitures
        {
            get
            {
                // Returns the stored FloorPlaceInfo objects themselves, in dictionary enumeration
                // order, including entries whose model has not loaded.
                FloorPlaceInfo[] placeInfos = new FloorPlaceInfo[m_floors.Count]; int index = 0; foreach (FloorObject floor in m_floors.Values)
                {
                    placeInfos[index] = floor.place_info;
                    index++;
                }
                return placeInfos;
            }
        }

        /// <summary>
        /// Returns null both for an unknown placement number and for an empty slot.
        /// </summary>
        public GuildRoom.Furniture GetCeilingFurniture(int placement_no)
        {
            if (m_ceilings.ContainsKey(placement_no))
            {
                if (m_ceilings[placement_no] != null)
                {
                    return m_ceilings[placement_no].furniture;
                }
                return null;
            }
            return null;
        }
        public GuildRoom.Furniture GetWallFurniture(int placement_no)
        {
            if (m_walls.ContainsKey(placement_no))
            {
                if (m_walls[placement_no] != null)
                {
                    return m_walls[placement_no].furniture;
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// Lookup by uid; the info is available even while the model is still loading.
        /// </summary>
        public FloorPlaceInfo GetFloorFurniture(long uid)
        {
            if (m_floors.ContainsKey(uid))
            {
                return m_floors[uid].place_info;
            }
            return null;
        }
        /// <summary>
        /// Linear scan comparing each entry's object; null when the object is not a registered
        /// floor model.
        /// </summary>
        public FloorPlaceInfo GetFloorFurniture(GameObject game_object)
        {
            foreach (FloorObject floor in m_floors.Values)
            {
                if (floor.game_object == game_object)
                {
                    return floor.place_info;
                }
            }
            return null;
        }
        /// <summary>
        /// Null for an unknown uid and also while the entry's model is still loading.
        /// </summary>
        public GameObject GetFloorFurnitureObject(long uid)
        {
            if (m_floors.ContainsKey(uid))
            {
                return m_floors[uid].game_object;
            }
            return null;
        }
        /// <summary>
        /// Searches ceilings, then walls, then floors, then accessories and returns the first
        /// match. Ceilings and walls are scanned by furniture uid, while floors and accessories are
        /// looked up by key. A floor entry whose model has not loaded yields null without checking
        /// accessories.
        /// </summary>
        public FurnitureObject GetFurnitureObject(long uid)
        {
            foreach (FurnitureObject ceiling in m_ceilings.Values)
            {
                if (ceiling != null && ceiling.furniture.uid == uid)
                {
                    return ceiling;
                }
            }
            foreach (FurnitureObject wall in m_walls.Values)
            {
                if (wall != null && wall.furniture.uid == uid)
                {
                    return wall;
                }
            }
            if (m_floors.ContainsKey(uid))
            {
                if (m_floors[uid] != null && m_floors[uid].game_object != null)
                {
                    return m_floors[uid].game_object.GetComponent<FurnitureObject>();
                }
                return null;
            }
            if (m_accessorys.ContainsKey(uid))
            {
                return m_accessorys[uid];
            }
            return null;
        }
        public virtual void PlacementCeilingFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture)
        {
            // The placement element supplies the fixed position and angle for this ceiling slot;
            // category 1 matches the ceiling slots made in Awake.
            FurniturePlacementElement furniturePlacementElement = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.Find(placement_no, 1);
            // Creates a slot for a placement number that Awake did not create.
            if (!m_ceilings.ContainsKey(placement_no))
            {
                m_ceilings.Add(placement_no, null);
            }
            // A furniture id of zero or less means empty: the current object is destroyed and dst
            // is called at once.
            if (furniture.id <= 0)
            {
                if (m_ceilings[placement_no] != null)
                {
                    DestroyFurnitureObject(m_ceilings[placement_no].gameObject);
                }
                dst.Invoke();
            }
            else if (furniturePlacementElement != null)
            {
                // When no placement element exists for a real furniture id, nothing is loaded and
                // dst is not called. The previous object is destroyed only after the new one has
                // loaded, so a failed load (null result) leaves the slot as it was; dst runs in
                // both cases.
                SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (!m_ceilings.ContainsKey(placement_no))
                        {
                            m_ceilings.Add(placement_no, null);
                        }
                        if (m_ceilings[placement_no] != null)
                        {
                            DestroyFurnitureObject(m_ceilings[placement_no].gameObject);
                        }
                        result.gameObject.GetComponent<FurnitureObject>().SetCollider();
                        m_ceilings[placement_no] = result;
                    }
                    dst.Invoke();
                }, furniture, furniturePlacementElement.position, furniturePlacementElement.angle);
            }
        }
        /// <summary>
        /// Same sequence as PlacementCeilingFurniture but without a completion callback; once the
        /// ceiling object is in its slot, each accessory is placed at the transform the new object
        /// returns from GetLocation for that accessory's placement number. When furniture.id is
        /// zero or less, the existing object is destroyed and no accessories are placed.
        /// </summary>
        public virtual void PlacementStartCeilingAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture)
        {
            FurniturePlacementElement furniturePlacementElement = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.Find(placement_no, 1);
            if (!m_ceilings.ContainsKey(placement_no))
            {
                m_ceilings.Add(placement_no, null);
            }
            if (furniture.id <= 0)
            {
                if (m_ceilings[placement_no] != null)
                {
                    DestroyFurnitureObject(m_ceilings[placement_no].gameObject);
                }
            }
            else if (furniturePlacementElement != null)
            {
                SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (!m_ceilings.ContainsKey(placement_no))
                        {
                            m_ceilings.Add(placement_no, null);
                        }
                        if (m_ceilings[placement_no] != null)
                        {
                            DestroyFurnitureObject(m_ceilings[placement_no].gameObject);
                        }
                        result.gameObject.GetComponent<FurnitureObject>().SetCollider();
                        m_ceilings[placement_no] = result;
                        // Accessories are placed only after the host exists, since their locations
                        // come from the loaded object; each loads on its own with a no-op
                        // callback.
                        foreach (Accessory accessory in furniture.accessorys)
                        {
                            PlacementAccessory(delegate
                            { }, result.GetLocation(accessory.placement_no), accessory);
                        }
                    }
                }, furniture, furniturePlacementElement.position, furniturePlacementElement.angle);
            }
        }
        /// <summary>
        /// Wall counterpart of PlacementCeilingFurniture, using placement category 2; the same
        /// rules for empty ids, missing placement elements and failed loads apply.
        /// </summary>
        public virtual void PlacementWallFurniture(System.Action dst, int placement_no, GuildRoom.Furniture furniture)
        {
            FurniturePlacementElement furniturePlacementElement = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.Find(placement_no, 2);
            if (!m_walls.ContainsKey(placement_no))
            {
                m_walls.Add(placement_no, null);
            }
            if (furniture.id <= 0)
            {
                if (m_walls[placement_no] != null)
                {
                    DestroyFurnitureObject(m_walls[placement_no].gameObject);
                }
                dst.Invoke();
            }
            else if (furniturePlacementElement != null)
            {
                SetFurnitureStart(delegate(FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (!m_walls.ContainsKey(placement_no))
                        {
                            m_walls.Add(placement_no, null);
                        }
                        if (m_walls[placement_no] != null)
                        {
                            DestroyFurnitureObject(m_walls[placement_no].gameObject);
                        }
                        result.gameObject.GetComponent<FurnitureObject>().SetCollider();
                        m_walls[placement_no] = result;
                    }
                    dst.Invoke();
                }, furniture, furniturePlacementElement.position, furniturePlacementElement.angle);
            }
        }
        /// <summary>
        /// Wall counterpart of PlacementStartCeilingAndAccessoryFurniture, using placement category
        /// 2.
        /// </summary>
        public virtual void PlacementStartWallAndAccessoryFurniture(int placement_no, GuildRoom.Furniture furniture)
        {
            FurniturePlacementElement furniturePlacementElement = GlobalResources.GLOBAL_RESOURCES.furniturePlacementData.Find(placement_no, 2);
            if (!m_walls.ContainsKey(placement_no))
            {
                m_walls.Add(placement_no, null);
            }
            if (furniture.id <= 0)
            {
                if (m_walls[placement_no] != null)
                {
                    DestroyFurnitureObject(m_walls[placement_no].gameObject);
                }
            }
            else if (furniturePlacementElement != null)
            {
                SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (!m_walls.ContainsKey(placement_no))
                        {
                            m_walls.Add(placement_no, null);
                        }
                        if (m_walls[placement_no] != null)
                        {
                            DestroyFurnitureObject(m_walls[placement_no].gameObject);
                        }
                        result.gameObject.GetComponent<FurnitureObject>().SetCollider();
                        m_walls[placement_no] = result;
                        foreach (Accessory accessory in furniture.accessorys)
                        {
                            PlacementAccessory(delegate
                            { }, result.GetLocation(accessory.placement_no), accessory);
                        }
                    }
                }, furniture, furniturePlacementElement.position, furniturePlacementElement.angle);
            }
        }
        /// <summary>
        /// Places or moves a floor item keyed by info.furniture.uid. The entry is stored or updated
        /// before any loading, so the place info is visible at once; an entry that already has a
        /// model is just moved and dst runs synchronously, otherwise the prefab is loaded and dst
        /// runs from the callback.
        /// </summary>
        public void PlacementFloorFurniture(System.Action dst, FloorPlaceInfo info)
        {
            GameObject existingModel = null;
            if (m_floors.ContainsKey(info.furniture.uid))
            {
                existingModel = m_floors[info.furniture.uid].game_object;
                m_floors[info.furniture.uid].place_info = info;
            }
            else
            {
                GenericDictionaryExtention.Add(m_floors, info.furniture.uid, new FloorObject
                {
                    place_info = info,
                    game_object = null
                });
            }
            if (existingModel != null)
            {
                // The existing model is repositioned in local space from the converted grid
                // position and turned about the Y axis by info.angle.
                existingModel.transform.localPosition = info.GetPosition(m_converter);
                existingModel.transform.eulerAngles = new Vector3(0f, info.angle, 0f);
                dst.Invoke();
                return;
            }
            // On success, any model that reached the entry in the meantime is destroyed and
            // replaced. If RemovalFloorFurniture removed the entry during the load, the else
            // branch adds it again with the new model. On failure the entry stays with a null
            // game_object, so it is still reported and counted.
            SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (m_floors.ContainsKey(info.furniture.uid))
                        {
                            if (m_floors[info.furniture.uid].game_object != null)
                            {
                                DestroyFurnitureObject(m_floors[info.furniture.uid].game_object);
                            }
                            m_floors[info.furniture.uid].place_info = info;
                            m_floors[info.furniture.uid].game_object = result.gameObject;
                        }
                        else
                        {
                            GenericDictionaryExtention.Add(m_floors, info.furniture.uid, new FloorObject
                            {
                                place_info = info,
                                game_object = result.gameObject
                            });
                        }
                        result.SetCollider();
                    }
                    dst.Invoke();
                }, info.furniture, info.GetPosition(m_converter), info.angle);
        }
        /// <summary>
        /// Registers a model the caller already has instead of loading one, and finishes
        /// synchronously. The object is parented under this manager, placed and rotated from info,
        /// given a FurnitureObject if it lacks one, and gets the info's furniture and a collider.
        /// </summary>
        public void PlacementFloorFurniture(FloorPlaceInfo info, GameObject furniture_object)
        {
            GameObject registeredObject = null;
            if (m_floors.ContainsKey(info.furniture.uid))
            {
                registeredObject = m_floors[info.furniture.uid].game_object;
                // When a different model is registered for this uid it is destroyed and the new
                // one is registered with the object manager; passing the already registered object
                // skips both, so it is not registered twice.
                if (registeredObject != furniture_object)
                {
                    DestroyFurnitureObject(registeredObject);
                    SceneManager.objectManager.AddObject(furniture_object);
                }
                // The entry is replaced with a new FloorObject rather than updated in place.
                m_floors[info.furniture.uid] = new FloorObject
                {
                    place_info = info,
                    game_object = furniture_object
                };
            }
            else
            {
                GenericDictionaryExtention.Add(m_floors, info.furniture.uid, new FloorObject
                {
                    place_info = info,
                    game_object = furniture_object
                });
                SceneManager.objectManager.AddObject(furniture_object);
            }
            furniture_object.transform.parent = transform;
            furniture_object.transform.localPosition = info.GetPosition(m_converter);
            furniture_object.transform.eulerAngles = new Vector3(0f, info.angle, 0f);
            FurnitureObject furnitureObject = furniture_object.GetComponent<FurnitureObject>();
            if (furnitureObject == null)
            {
                furnitureObject = furniture_object.AddComponent<FurnitureObject>();
            }
            furnitureObject.furniture = info.furniture;
            furnitureObject.SetCollider();
        }
        /// <summary>
        /// Floor counterpart of PlacementStartCeilingAndAccessoryFurniture with the entry handling
        /// of PlacementFloorFurniture: the place info is stored first, an existing model is moved,
        /// and a missing one is loaded. Accessories already registered under the same uid are
        /// replaced, since PlacementAccessory removes them before loading.
        /// </summary>
        public void PlacementStartFloorAndAccessoryFurniture(FloorPlaceInfo info)
        {
            GameObject existingModel = null;
            if (m_floors.ContainsKey(info.furniture.uid))
            {
                existingModel = m_floors[info.furniture.uid].game_object;
                m_floors[info.furniture.uid].place_info = info;
            }
            else
            {
                GenericDictionaryExtention.Add(m_floors, info.furniture.uid, new FloorObject
                {
                    place_info = info,
                    game_object = null
                });
            }
            // Whether the model already exists or is freshly loaded, accessories are attached to
            // GetLocation(placement_no).
            if (existingModel != null)
            {
                existingModel.transform.localPosition = info.GetPosition(m_converter);
                existingModel.transform.eulerAngles = new Vector3(0f, info.angle, 0f);
                // The host's FurnitureObject supplies the accessory locations.
                var furniture_object = existingModel.GetComponent<FurnitureObject>();
                foreach (Accessory accessory in info.furniture.accessorys)
                {
                    PlacementAccessory(delegate
                    { }, furniture_object.GetLocation(accessory.placement_no), accessory);
                }
            }
            else
            {
                // Same entry swap as in PlacementFloorFurniture; accessories are placed only when
                // the model has loaded.
                SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        if (m_floors.ContainsKey(info.furniture.uid))
                        {
                            if (m_floors[info.furniture.uid].game_object != null)
                            {
                                DestroyFurnitureObject(m_floors[info.furniture.uid].game_object);
                            }
                            m_floors[info.furniture.uid].place_info = info;
                            m_floors[info.furniture.uid].game_object = result.gameObject;
                        }
                        else
                        {
                            GenericDictionaryExtention.Add(m_floors, info.furniture.uid, new FloorObject
                            {
                                place_info = info,
                                game_object = result.gameObject
                            });
                        }
                        result.SetCollider();
                        foreach (Accessory accessoryRhs in info.furniture.accessorys)
                        {
                            PlacementAccessory(delegate
                            { }, result.GetLocation(accessoryRhs.placement_no), accessoryRhs);
                        }
                    }
                }, info.furniture, info.GetPosition(m_converter), info.angle);
            }
        }
        /// <summary>
        /// An accessory already registered under this uid is destroyed first, so it is gone while
        /// the new one loads. The loaded object is parented to location with zero local offset,
        /// unit scale and a Y rotation of accessory.angle relative to the location; an angle of 90
        /// turns it a quarter turn about the location's up axis. A failed load registers nothing
        /// but still calls dst.
        /// </summary>
        public void PlacementAccessory(System.Action dst, Transform location, Accessory accessory)
        {
            if (m_accessorys.ContainsKey(accessory.furniture.uid))
            {
                RemovalAccessoryFurniture(accessory.furniture.uid);
            }
            SetFurnitureStart(delegate (FurnitureObject result)
                {
                    if (result != null)
                    {
                        result.SetCollider();
                        // The world pose set during loading is discarded: after parenting, the
                        // local position and rotation are reset relative to location.
                        result.gameObject.transform.parent = location;
                        result.gameObject.transform.localPosition = Vector3.zero;
                        result.gameObject.transform.localRotation = Quaternion.identity * Quaternion.AngleAxis(accessory.angle, Vector3.up);
                        result.gameObject.transform.localScale = Vector3.one;
                        GenericDictionaryExtention.Add(m_accessorys, accessory.furniture.uid, result);
                    }
                    dst.Invoke();
                }, accessory.furniture, Vector3.zero, 0f);
        }

        /// <summary>
        /// Destroys the object and empties the slot but keeps the key, so the slot still appears in
        /// ceiling_furnitures.
        /// </summary>
        public void RemovalCeilingFurniture(int placement_no)
        {
            if (m_ceilings.ContainsKey(placement_no))
            {
                if (m_ceilings[placement_no] != null)
                {
                    DestroyFurnitureObject(m_ceilings[placement_no].gameObject);
                    m_ceilings[placement_no] = null;
                }

            }
        }
        /// <summary>
        /// Empty or unknown slots are left alone. Otherwise the wall object is destroyed and every
        /// accessory listed on its furniture is removed from the accessory registry by uid before
        /// the slot is emptied; the key stays.
        /// </summary>
        public void RemovalWallFurniture(int placement_no)
        {
            if (m_walls.ContainsKey(placement_no))
            {
                if (m_walls[placement_no] != null)
                {
                    DestroyFurnitureObject(m_walls[placement_no].gameObject);
                }
                else
                {
                    return;
                }
                // Unity defers Destroy, so the component's furniture data can still be read after
                // the call above.
                foreach (Accessory accessory in m_walls[placement_no].furniture.accessorys)
                {
                    RemovalAccessoryFurniture(accessory.furniture.uid);
                }
                m_walls[placement_no] = null;
            }
        }
        /// <summary>
        /// Unlike ceiling and wall slots, the floor entry is removed entirely: its model is
        /// destroyed, its accessories are removed by uid, and the key goes. A load still pending
        /// for this uid adds the entry back when it completes.
        /// </summary>
        public void RemovalFloorFurniture(long uid)
        {
            if (m_floors.ContainsKey(uid))
            {
                DestroyFurnitureObject(m_floors[uid].game_object);
                foreach (Accessory accessory in m_floors[uid].place_info.furniture.accessorys)
                {
                    RemovalAccessoryFurniture(accessory.furniture.uid);
                }
                GenericDictionaryExtention.Remove(m_floors, uid);
            }
        }
        /// <summary>
        /// Removes the registry entry even if its object is already gone; an unknown uid does
        /// nothing.
        /// </summary>
        public void RemovalAccessoryFurniture(long uid)
        {
            if (m_accessorys.ContainsKey(uid))
            {
                if (m_accessorys[uid] != null)
                {
                    DestroyFurnitureObject(m_accessorys[uid].gameObject);
                }
                GenericDictionaryExtention.Remove(m_accessorys, uid);
            }
        }
        /// <summary>
        /// Finds which collection holds the object, checking ceilings, walls, floors and
        /// accessories in that order, and removes only the first match. Each loop stops right after
        /// the removal call, so enumeration does not continue over the collection the removal has
        /// just changed.
        /// </summary>
        public void RemovalFurniture(GameObject furniture_object)
        {
            foreach (int placementNo in m_ceilings.Keys)
            {
                if (m_ceilings[placementNo] != null && m_ceilings[placementNo].gameObject == furniture_object)
                {
                    RemovalCeilingFurniture(placementNo);
                    return;
                }
            }
            foreach (int placementNo in m_walls.Keys)
            {
                if (m_walls[placementNo] != null && m_walls[placementNo].gameObject == furniture_object)
                {
                    RemovalWallFurniture(placementNo);
                    return;
                }
            }
            foreach (long floorUid in m_floors.Keys)
            {
                if (m_floors[floorUid].game_object != null && m_floors[floorUid].game_object == furniture_object)
                {
                    RemovalFloorFurniture(floorUid);
                    return;
                }
            }
            foreach (long accessoryUid in m_accessorys.Keys)
            {
                if (m_accessorys[accessoryUid] != null && m_accessorys[accessoryUid].gameObject == furniture_object)
                {
                    RemovalAccessoryFurniture(accessoryUid);
                    break;
                }
            }
        }
        /// <summary>
        /// Ceiling and wall slots are matched by their furniture uid; if neither matches, the uid
        /// is tried as both a floor key and an accessory key, and each call does nothing when the
        /// key is absent.
        /// </summary>
        public void RemovalFurniture(long uid)
        {
            foreach (int placementNo in m_ceilings.Keys)
            {
                if (m_ceilings[placementNo] != null && m_ceilings[placementNo].furniture.uid == uid)
                {
                    RemovalCeilingFurniture(placementNo);
                    return;
                }
            }
            foreach (int placementNo in m_walls.Keys)
            {
                if (m_walls[placementNo] != null && m_walls[placementNo].furniture.uid == uid)
                {
                    RemovalWallFurniture(placementNo);
                    return;
                }
            }
            RemovalFloorFurniture(uid);
            RemovalAccessoryFurniture(uid);
        }
        /// <summary>
        /// Empties every ceiling slot while keeping the keys.
        /// </summary>
        public void ClearCeilingFurniture()
        {
            foreach (int placementNo in m_ceilings.Keys)
            {
                RemovalCeilingFurniture(placementNo);
            }
        }
        /// <summary>
        /// Empties every wall slot, removing their accessories too, while keeping the keys.
        /// </summary>
        public void ClearWallFurniture()
        {
            foreach (int placementNo in m_walls.Keys)
            {
                RemovalWallFurniture(placementNo);
            }
        }
        /// <summary>
        /// Removes every floor entry with its accessories; unlike the ceiling and wall clears, the
        /// keys are removed as well.
        /// </summary>
        public void ClearFloorFurniture()
        {
            foreach (long uid in m_floors.Keys)
            {
                RemovalFloorFurniture(uid);
            }
        }
        /// <summary>
        /// Used placements are the floor entries plus the accessory counts of every ceiling, wall
        /// and floor item; the rest is floor_furniture_max minus that, clamped at zero. Example:
        /// max 50 with 10 floor entries and accessory counts 3, 2 and 5 gives 50 - 20 = 30; a max
        /// of 15 would give -5, returned as 0.
        /// </summary>
        public int GetRestFloorFurniturePlacementCount(int floor_furniture_max)
        {
            int usedCount = m_floors.Count; foreach (FurnitureObject ceiling in m_ceilings.Values)
            {
                if (ceiling != null)
                {
                    usedCount += ceiling.furniture.GetAccessoryCount();
                }
            }
            foreach (FurnitureObject wall in m_walls.Values)
            {
                if (wall != null)
                {
                    usedCount += wall.furniture.GetAccessoryCount();
                }
            }
            foreach (FloorObject floor in m_floors.Values)
            {
                usedCount += floor.place_info.furniture.GetAccessoryCount();
            }
            int restCount = floor_furniture_max - usedCount;
            if (restCount < 0)
            {
                restCount = 0;
            }
            return restCount;
        }

        /// <summary>
        /// Every load in this class runs through this coroutine on the manager itself, so callbacks
        /// arrive later, after other calls may have changed the dictionaries. Unity stops the
        /// coroutine if this object is destroyed or deactivated, and then the callback is never
        /// called.
        /// </summary>
        protected void SetFurnitureStart(System.Action<FurnitureObject> dst, GuildRoom.Furniture furniture, Vector3 position, float angle)
        {
            StartCoroutine(SetFurnitureTask(dst, furniture, position, angle));
        }
        /// <summary>
        /// The callback receives either the new FurnitureObject or null. When the furniture has no
        /// element, it is called with null before any yield, so it runs synchronously inside
        /// StartCoroutine.
        /// </summary>
        protected virtual IEnumerator SetFurnitureTask(System.Action<FurnitureObject> dst, GuildRoom.Furniture furniture, Vector3 position, float angle)
        {
            FurnitureElement furniture_element = furniture.furniture_element;
            if (furniture_element != null)
            {
                string resource_path = furniture_element.resource_path;

                UnityEngine.Object prefab = null;
                yield return AssetBundleManager.LoadResourceStart(delegate (string arg1, UnityEngine.Object asset)
                {
                    prefab = asset;
                }, resource_path, AssetBundleManager.UnloadTiming.SceneLoad, AssetBundleManager.LOAD_PRIORITY.NORMAL);
                // The implicit conversion of gameObject is false once this manager's object has
                // been destroyed, so no model is created in that case.
                if (prefab != null && gameObject)
                {
                    // The model is placed in world space at position with a Y rotation of angle,
                    // parented under this manager and registered with the object manager; a fresh
                    // FurnitureObject is added to carry the furniture data.
                    GameObject game_object = Instantiate(prefab) as GameObject;
                    game_object.transform.parent = transform;
                    game_object.transform.position = position;
                    game_object.transform.eulerAngles = new Vector3(0f, angle, 0f);
                    FurnitureObject _result = game_object.AddComponent<FurnitureObject>();
                    _result.furniture = furniture;
                    SceneManager.objectManager.AddObject(game_object);
                    dst.Invoke(_result);
                }
                else
                {
                    dst.Invoke(null);
                }
            }
            else
            {
                dst.Invoke(null);
            }
        }

        /// <summary>
        /// Counterpart of the registration done when objects are created: unregisters from the
        /// object manager first, then destroys the object.
        /// </summary>
        protected void DestroyFurnitureObject(GameObject game_object)
        {
            SceneManager.objectManager.Remove(game_object);
            Destroy(game_object);
        }
    }

}
