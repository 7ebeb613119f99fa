/*
 * MonoBehaviour at the root of the furniture editing UI, holding the managers that its windows
 * share. The managers are assigned through the properties before Start runs, because Start and the
 * windows read them. SetFurnitureObject records the selected piece and makes it the pedestal for
 * accessory placement. Start wires up the rotate manager and waits for the housing status update.
 * It then adds a WindowFactory to the same GameObject and opens window 0, from which the other
 * windows chain. OnDestroy re-enables the furniture sensor if one was given and resets the
 * connection counter.
 */
namespace FurnitureControl
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    public class UIClient : MonoBehaviour
    {
        private ISelectFurnitureObjectManager m_select_furniture_manager = null;
        private IRemovalManager m_removal_manager = null;
        private IEditManager m_edit_manager = null;
        private IFurnitureMoveManager m_move_manager = null;
        private IFurnitureWarehouseManager m_warehouse_manager = null;
        private IPlacementAccessoryManager m_placement_accessory_manager = null;
        private FurnitureSensor m_furniture_sensor = null;
        private IHousingStatusManager m_status_manager = null;
        private IRotateAccessoryManager m_rotate_accessory_manager = null;

        /// <summary>
        /// Instantiates the UI root prefab at the GameConstants path and returns its UIClient
        /// component, so the prefab must carry one.
        /// </summary>
        public static UIClient Create()
        {
            var ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, StringTable.GetStringTable(StringTable.TableData.UI_ROOT), false);
            return ui.GetComponent<UIClient>();
        }

        public ISelectFurnitureObjectManager select_furniture_manager
        {
            get
            {
                return m_select_furniture_manager;
            }
            
            set
            {
                m_select_furniture_manager = value;
            }
        }

        public IRemovalManager removal_manager
        {
            get
            {
                return m_removal_manager;
            }
            set
            {
                m_removal_manager = value;
            }
        }

        public IEditManager edit_manager
        {
            get
            {
                return m_edit_manager;
            }
            set
            {
                m_edit_manager = value;
            }
        }
        
        public IFurnitureMoveManager move_manager
        {
            get
            {
                return m_move_manager;
            }
            set
            {
                m_move_manager = value;
            }
        }

        public IFurnitureWarehouseManager warehouse_manager
        {
            get
            {
                return m_warehouse_manager;
            }
            set
            {
                m_warehouse_manager = value;
            }
        }

        public IPlacementAccessoryManager placement_accessory_manager
        {
            get
            {
                return m_placement_accessory_manager;
            }
            set
            {
                m_placement_accessory_manager = value;
            }
        }

        public IHousingStatusManager status_manager
        {
            get
            {
                return m_status_manager;
            }
            set
            {
                m_status_manager = value;
            }
        }

        public IRotateAccessoryManager rotate_accessory_manager
        {
            get
            {
                return m_rotate_accessory_manager;
            }
            set
            {
                m_rotate_accessory_manager = value;
            }
        }

        public FurnitureSensor furniture_sensor
        {
            set
            {
                m_furniture_sensor = value;
            }
        }

        public void SetFurnitureObject(FurnitureObject furniture_object)
        {
            // Both managers must already be assigned; the selected piece also becomes the pedestal
            // whose accessory slots PlacementAccessory edits.
            m_select_furniture_manager.furniture_object = furniture_object;
            m_placement_accessory_manager.pedestal = furniture_object.furniture;
        }

        // Use this for initialization
        IEnumerator Start()
        {
            ConnectCounter.GetInstance().ResetCount();
            m_rotate_accessory_manager.edit_manager = m_edit_manager;
            // Each RotateAccessory call then turns an accessory by a quarter turn.
            m_rotate_accessory_manager.angle = 90;

            // Yielding the returned enumerator holds back the first window until the status update
            // ends; window 4 later reads status.floor_obj_max.
            yield return m_status_manager.UpdateHousingStatus(() =>
            {
            });

            // The factory sits on this same GameObject and receives this client, from which the
            // windows read the shared managers.
            WindowFactory fact = gameObject.AddComponent<WindowFactory>();
            fact.client = this;
            fact.CreateWindow(0);
        }
        
        private void OnDestroy()
        {
            // The sensor is re-enabled when the editor closes, but only if one was assigned.
            if (null != m_furniture_sensor)
            {
                m_furniture_sensor.enabled = true;
            }

            ConnectCounter.GetInstance().ResetCount();
        }
    }
}
