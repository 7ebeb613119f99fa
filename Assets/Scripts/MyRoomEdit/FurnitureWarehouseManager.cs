/*
 * Warehouse manager for the personal room that differs from the base only by reading stored
 * furniture through the personal room's GarageFurnitureManager.
 */
using GuildRoomEdit;

namespace MyRoomEdit
{
    //====================================================================
    /// <summary>
    /// 屋敷にて、倉庫の家具を操作するクラス
    /// </summary>
    public class FurnitureWarehouseManager : GuildRoomEdit.FurnitureWarehouseManager
    {
        public FurnitureWarehouseManager() : base(){
            this.garage_furniture_manager = new GarageFurnitureManager();
		}
    }
} // namespace MyRoomEdit
