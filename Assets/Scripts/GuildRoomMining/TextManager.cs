/*
 * Supplies the mining screen's display strings from the string table. Only mightiness_info depends
 * on state; it formats the level of the status manager passed to the constructor, so it changes as
 * that level changes.
 */
namespace GuildRoomMining {
  //拡張テキスト管理クラス
  public class TextManager : ITextManager {
    //現在のステータスマネージャー
    private GuildRoomField.IStatusManager m_status_manager;

    public TextManager(GuildRoomField.IStatusManager status_manager) {
      m_status_manager = status_manager;
    }

    //いまはレベルのみ
    public override string mightiness_info {
      // The format string takes the level label as the first argument and the numeric level as the
      // second.
      get => string.Format(
          StringTable.GetStringTable(StringTable.TableData.kGUILD_ROOM_MIGHTINESS_FORMAT),
          StringTable.GetStringTable(StringTable.TableData.kGUILD_ROOM_LEVEL),
          m_status_manager.level);
    }

    public override string action_name {
      get => StringTable.GetStringTable(StringTable.TableData.kGUILD_ROOM_MINING_ACTION);
    }

    //所持GP取得
    public override string guild_room_material_get_message {
      get => StringTable.GetStringTable(StringTable.TableData.kGUILD_ROOM_MINING_MATERIAL_GET);
    }
  }
}
