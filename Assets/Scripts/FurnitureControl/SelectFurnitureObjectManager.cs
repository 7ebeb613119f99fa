/*
 * Holds the currently selected furniture object, so windows created later read the same selection
 * that UIClient.SetFurnitureObject stores.
 */
namespace FurnitureControl
{
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    public class SelectFurnitureObjectManager : ISelectFurnitureObjectManager
    {
        private FurnitureObject m_furniture_object = null;

        public FurnitureObject furniture_object
        {
            get
            {
                return m_furniture_object;
            }
            set
            {
                m_furniture_object = value;
            }
        }
    }
}
