/*
 * Specializes the shared guild room harvest window for fishing. The title comes from the seed
 * entry of the selected frame, and the message and button label come from the fishing string table
 * once the base start has run.
 */
namespace GuildRoomFishing
{
  using MiniJSON;

  /// <summary>
  /// HarvestWindow
  /// </summary>
  public class HarvestWindow : GuildRoomField.HarvestWindow
  {
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public HarvestWindow() {}

    /// <summary>
    /// フレームの状態を設定
    /// </summary>
    /// <param name="situation">フレームの状態</param>
    public override void SetFrameSituation(GuildRoomField.FrameSituation situation)
    {
      var seed = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(situation.seed_id);
      
      // When no seed entry matches situation.seed_id, title_text is left unchanged.
      if (seed != null)
      {
        title_text = seed.name;
      }
    }

    /// <summary>
    /// 開始時に実行
    /// </summary>
    protected override void Start()
    {
      // The base start runs first, and the fishing message and button label are set after it.
      base.Start();
      message_text     = StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_025	);
      harvest_button_label.SetText(StringTable.GetStringTable(StringTable.TableData.FISHING_STRING_001));
    }

    /// <summary>
    /// フォーカスを設定するオブジェクトを取得する
    /// </summary>
    /// <returns>フォーカスを設定するオブジェクトの配列</returns>
    public override UnityEngine.GameObject[] GetFocusObjects()
    {
      // Focus goes to a single object, the parent of the harvest button label.
      return new UnityEngine.GameObject[]
      {
        harvest_button_label.transform.parent.gameObject
      };
    }
  }
}
