/*
 * A furniture selection window whose bar command remembers the furniture from the bar it last
 * executed and shows that item's status preview. The window's select_furniture returns that
 * remembered choice.
 */
using GuildRoom;

namespace MyRoomEdit
{
    public class SelectFurnitureWindow : GuildRoomEdit.SelectFurnitureWindow
    {
        public class BarCommand : IBarCommand
        {
            StatusPreviewUI m_status_preview;
            public BarCommand(StatusPreviewUI status_preview)
            {
                m_status_preview = status_preview;
            }

            GuildRoom.Furniture m_select_furniture;
            public GuildRoom.Furniture select_furniture
            {
                // Null until Execute has run at least once.
                get { return m_select_furniture; }
            }

            MyRoom.IStatusPreviewInfoFactory m_furniture_status_preview_info_factory;
            public MyRoom.IStatusPreviewInfoFactory furniture_status_preview_info_factory
            {
                set { m_furniture_status_preview_info_factory = value; }
            }

            /// <summary>
            /// The cast requires each bar's MetaData to be a FurnitureBar.BarMetaData. The factory
            /// must be set through SetFurnitureStatusPreviewInfoFactory before the first Execute.
            /// The preview is updated before the selection is stored.
            /// </summary>
            public virtual void Execute(BarBase bar)
            {
                GuildRoom.FurnitureBar.BarMetaData metadata = (GuildRoom.FurnitureBar.BarMetaData)bar.MetaData;
				m_status_preview.SetInfo(m_furniture_status_preview_info_factory.CreateStatusPreviewInfo(metadata.furniture.id));
                m_select_furniture = metadata.furniture;
            }
        }

        BarCommand m_pattern_bar_command;
        public override GuildRoom.Furniture select_furniture { get { return m_pattern_bar_command.select_furniture; } }

        public static readonly string kResourcePath = "GuildRoom/GuildRoomEdit/SelectFurnitureWindow(Emulator)";

        protected override void Awake()
        {
            base.Awake();
            // The command is created only in Awake, so select_furniture and
            // SetFurnitureStatusPreviewInfoFactory depend on Awake having run.
            m_pattern_bar_command = new BarCommand(status_preview);
            SetBarCommand(m_pattern_bar_command);
        }

        public void SetFurnitureStatusPreviewInfoFactory(MyRoom.IStatusPreviewInfoFactory factory)
        {
            m_pattern_bar_command.furniture_status_preview_info_factory = factory;
        }
    }
}
