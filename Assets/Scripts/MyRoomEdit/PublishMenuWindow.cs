/*
 * A publish menu window with its own resource path that, after the base Awake, sets the main
 * message from a string-table entry.
 */
namespace MyRoomEdit
{
    public class PublishMenuWindow : GuildRoomEdit.PublishMenuWindow
    {
        public static readonly string kResourcePath = "GuildRoom/GuildRoomEdit/PublishMenuWindow(Emulator)";

        protected override void Awake()
        {
            base.Awake();

            //--- デバッグ文言を書き換え
            main_message_label_text = StringTable.GetStringTable(StringTable.TableData.kDremakeBuildingSetPublish);
        }
    }
}
