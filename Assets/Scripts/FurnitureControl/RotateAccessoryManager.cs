/*
 * Turns an accessory by a fixed step around the vertical axis, stores the new angle on the
 * accessory and applies it to the accessory's scene object when one exists. edit_manager,
 * accessory and angle must be set before RotateAccessory is called, and with no accessory the call
 * does nothing.
 */
namespace FurnitureControl
{
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    public class RotateAccessoryManager : IRotateAccessoryManager
    {
        private IEditManager m_edit_manager = null;
        private Accessory m_accessory = null;
        private int m_angle;

        public GuildRoomEdit.IEditManager edit_manager
        {
            set
            {
                m_edit_manager = value;
            }
        }

        public GuildRoom.Accessory accessory
        {
            set
            {
                m_accessory = value;
            }
        }

        public int angle
        {
            set
            {
                m_angle = value;
            }
        }

        public void RotateAccessory()
        {
            if (null != m_accessory)
            {
                int angle = m_accessory.angle;
                // Wraps at 360 for non-negative values: an angle of 270 plus a step of 90 gives
                // 360 % 360 = 0.
                angle = (angle + m_angle) % 360;
                var furnitureObject = m_edit_manager.GetFurnitureObject(m_accessory.furniture.uid);
                if (null != furnitureObject)
                {
                    furnitureObject.transform.localRotation = UnityEngine.Quaternion.identity * UnityEngine.Quaternion.AngleAxis(angle, UnityEngine.Vector3.up);
                }
                // The angle is stored even when the edit manager finds no scene object.
                m_accessory.angle = angle;
            }
        }
    }
}
