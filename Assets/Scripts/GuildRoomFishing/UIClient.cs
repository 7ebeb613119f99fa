/*
 * Configures the shared guild room UI client for the fishing field type. Awake builds a fishing
 * frame manager, sets the status kind and attaches the fishing text manager. CreateWindow then
 * adds a fishing window factory that opens the field window.
 */
namespace GuildRoomFishing
{
  using UnityEngine;
  using MiniJSON;
  using GuildRoomField;

  /// <summary>
  /// UIClient
  /// </summary>
  public class UIClient : GuildRoomField.UIClient
  { 
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public UIClient() { }
    
    /// <summary>
    /// Awake
    /// </summary>
    protected override void Awake()
    {
      base.Awake();
      frame_manager = new GuildRoomField.FrameManager((int)VariableData.GuildRoomFieldType.FISHING);
      status_manager.kind = (int)VariableData.GuildRoomFieldType.FISHING;
      // The text manager is created after the kind is set, and it keeps this status manager so it
      // can read the level.
      text_manager  = new TextManager(status_manager);
    }
    
    /// <summary>
    /// ウインドウ生成
    /// </summary>
    public override void CreateWindow()
    {
      var factory = gameObject.AddComponent<WindowFactory>();
      factory.client = this;
      factory.CreateWindow((int)UIEnum.WindowNo.FIELD);
    }
  }
}
