/*
 * Builds a publish-setting window through a builder: it creates the window, sets its settings
 * manager, wires every menu, close and back command in fixed order, then returns it.
 */
using UnityEngine;

namespace MyRoom
{
    public class PublishSettingWindowDirector
    {
        public PublishSettingWindow Create(IPublishSettingWindowBuilder builder)
        {
            builder.CreateWindow();
            builder.SetPublishSettingManager();
            builder.SetHousingButtonCommand();
            builder.SetPermissionButtonCommand();
            builder.SetRoomChangeButtonCommand();
            builder.SetModelRoomButtonCommand();
            builder.SetCloseButtonCommand();
            builder.SetBackButtonCommand();

            return builder.GetWindow();
        }
    }
}
