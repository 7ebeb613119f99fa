namespace GuildRoomMining
{
  /// <summary>
  /// テキストマネージャインターフェース
  /// </summary>
  public class ITextManager
  {
    /// <summary>
    /// 力の詳細文字列
    /// </summary> 
    public virtual string mightiness_info { get { return string.Empty; } }

    /// <summary>
    /// アクション名
    /// </summary>
    public virtual string action_name { get { return string.Empty; } }
		
    /// <summary>
    /// 素材入手詳細文字列
    /// </summary>
    public virtual string guild_room_material_get_message { get { return string.Empty; } }
  }
}
