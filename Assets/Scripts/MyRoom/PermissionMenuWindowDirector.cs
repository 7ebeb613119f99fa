/*
 * Drives an IPermissionMenuWindowBuilder through a fixed order of steps: it creates the window,
 * attaches each button command and the permission characters, and then returns the finished window
 * from GetWindow.
 */
namespace MyRoom
{
    // ビルドディレクターのはず
    public class PermissionMenuWindowDirector
    {
        public PermissionMenuWindowDirector() { }

        public PermissionMenuWindow Create(IPermissionMenuWindowBuilder builder)
        {
            // ビルドの流れはここで管理する
            builder.CreateWindow();
            builder.SetHousingButtonCommand();
            builder.SetRoomChangeButtonCommand();
            builder.SetModelRoomButtonCommand();
            builder.SetCloseButtonCommand();
            builder.SetPermissionCharacters();
            builder.SetEditButtonCommand();
            builder.SetPublishSettingButtonCommand();

            return builder.GetWindow();
        }
    }
}
