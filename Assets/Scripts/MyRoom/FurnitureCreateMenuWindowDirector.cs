/*
 * Builds a furniture creation menu window through a builder. The window is created first, then the
 * accept manager is set, then the warehouse, level, production and button setup steps run in a
 * fixed order, and the finished window is returned from the builder.
 */
using MyRoom;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace MyRoom{
    public class FurnitureCreateMenuWindowDirector
    {
        public FurnitureCreateMenuWindow Create(IFurnitureCreateMenuWindowBuilder builder)
        {
            builder.CreateWindow();
            builder.SetCreateFurnitureAcceptManager();

            builder.SetWarehouseStack();
            builder.SetHousingLevel();
            builder.SetFurnitureListButtonCommand();
            builder.SetProductionSituation();
            builder.SetCloseButtonCommand();
            builder.SetFurnitureCreateButton_Material_Command();
            builder.SetFurnitureCreateButton_Gold_Command();

            return builder.GetWindow();
        }
    }
}
