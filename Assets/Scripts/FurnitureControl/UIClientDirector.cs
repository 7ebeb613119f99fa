/*
 * Builds a UIClient by calling the builder steps in a fixed order: creation first, then one setter
 * per manager, and finally it returns the finished client.
 */
namespace FurnitureControl
{
    using UnityEngine;
    using GuildRoom;
    using GuildRoomEdit;

    //! UIClient 生成
    public class UIClientDirector
    {
        public UIClient Create(UIClientBuilder builder)
        {
            builder.CreateUIClient();
            builder.SetSelectFurnitureManager();
            builder.SetRemovalManager();
            builder.SetEditManager();
            builder.SetMoveManager();
            builder.SetWarehouseManager();
            builder.SetPlacementAccessoryManager();
            builder.SetStatusManager();
            builder.SetRotateAccessoryManager();

            return builder.GetUIClient();
        }
    }
}
