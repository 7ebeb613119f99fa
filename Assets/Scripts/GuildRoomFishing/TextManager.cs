/*
 * Supplies the fishing text shown by the shared guild room field UI. Most members return a fixed
 * string table entry. The detail string formats in the level read from the status manager on each
 * access, and the two seed messages insert the name found by seed ID. Nothing is cached, so every
 * property read repeats the table lookup.
 */
namespace GuildRoomFishing
{
  /// <summary>
  /// テキストマネージャー
  /// </summary>
  public class TextManager : GuildRoomField.ITextManager
  {
    /// <summary>
    /// ステータスマネージャー
    /// </summary>
    private GuildRoomField.IStatusManager m_status_manager;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="status_manager">ステータスマネージャー</param>
    public TextManager(GuildRoomField.IStatusManager status_manager)
    {
      // The status manager is kept so that mightiness_info reads the current level each time it is
      // accessed.
      m_status_manager = status_manager;
    }

    /// <summary>
    /// 力の詳細文字列
    /// </summary>
    public override string mightiness_info { get {
      // In the format call, {0} receives the same name string that mightiness_name returns and {1}
      // receives the level. Which of these placeholders appears depends on the table entry.
      return string.Format(
        StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_008),
        StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_009),
        m_status_manager.level);
    }}

    /// <summary>
    /// 力の名称文字列
    /// </summary>
    public override string mightiness_name { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_009); }}

    /// <summary>
    /// 水槽選択時の問い合わせ文字列
    /// </summary>
    public override string item_select_text {
      get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_003); }
    }

    /// <summary>
    /// アイテム購入タイトル文字列
    /// </summary> 
    public override string item_buy_title { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_036	); } }

    /// <summary>
    /// アイテム詳細文字列
    /// </summary> 
    public override string item_detail { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_037	); } }

    /// <summary>
    /// アイテム選択確認メッセージを取得
    /// </summary>
    /// <returns>アイテム選択確認メッセージ</returns>
    /// <param name="seed_id">シードID</param>
    public override string GetItemCheckMessage(int seed_id)
    {
      // The message starts empty, so a seed ID with no entry returns string.Empty rather than a
      // formatted message without a name.
      string message = string.Empty;
      var seed = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(seed_id);

      if (seed != null)
      {
        message = string.Format(StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_004), seed.name);
      }

      return message;
    }

    /// <summary>
    /// アイテム選択成功メッセージを取得
    /// </summary>
    /// <returns>アイテム選択成功メッセージ</returns>
    /// <param name="seed_id">シードID</param>
    public override string GetItemSetSuceesMessage(int seed_id)
    {
      var seed = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(seed_id);
      var message = string.Empty;

      // This follows the same lookup-and-format pattern as GetItemCheckMessage with a different
      // template. A seed ID not found in the seed data returns string.Empty.
      if (seed != null)
      {
        message = string.Format(StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_006), seed.name);
      }

      return message;
    }

    /// <summary>
    /// アイテム選択失敗メッセージ
    /// </summary> 
    public override string item_set_filure_message { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_014); } }

    /// <summary>
    /// 釣具未所持時のメッセージ
    /// </summary> 
    public override string not_item_message { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_038); } }

    /// <summary>
    /// タイトルの短縮文字列
    /// </summary>
    public override string shortening_title { get { return StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_039); } }
  }
}
