/*
 * Handles a tap on a mining bar. Execute reads the mining window, frame selection manager and
 * mining manager, so those setters must be called before it runs. Execute marks the window busy
 * and selects the bar's frame situation. If the finish time has passed, it accepts the items and
 * material, opens the harvest window and destroys the current window object.
 */
namespace GuildRoomMining
{
  using GuildRoomField;
  using UnityEngine;

  /// <summary>
  /// 採掘バーのコマンド
  /// </summary>
  public class MiningBarCommand : IBarCommand
  {
    /// <summary>
    /// ウインドウファクトリ
    /// </summary>
    private IWindowFactory m_factory;

    /// <summary>
    /// ウインドウオブジェクト
    /// </summary>
    private GameObject m_window_object;
    
    /// <summary>
    /// 鉱山ウインドウ
    /// </summary>
    private MiningWindow m_mining_window;

    /// <summary>
    /// 選択中の状態を管理するマネージャ
    /// </summary>
    private GuildRoomField.ISelectFrameManager m_select_frame_manager;
    
    /// <summary>
    /// 採取マネージャ
    /// </summary>
    private IMiningManager m_mining_manager;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MiningBarCommand(){}

    /// <summary>
    /// Factory
    /// </summary>
    public IWindowFactory factory
    {
      set
      {
        m_factory = value;
      }
    }

    /// <summary>
    /// WindowObject
    /// </summary>
    public GameObject window_object
    {
      set
      {
        m_window_object = value;
      }
    }

    /// <summary>
    /// MiningWindow
    /// </summary>
    public MiningWindow mining_window
    {
      set
      {
        m_mining_window = value;
      }
    }

    /// <summary>
    /// SelectFrameManager
    /// </summary>
    public GuildRoomField.ISelectFrameManager select_frame_manager
    {
      set
      {
        m_select_frame_manager = value;
      }
    }

    /// <summary>
    /// MiningManager
    /// </summary>
    public IMiningManager mining_manager
    {
      set
      {
        m_mining_manager = value;
      }
    }

    /// <summary>
    /// Execute
    /// </summary>
    /// <param name="bar">バー</param>
    public void Execute(BarBase bar)
    {
      // isProcessing is cleared here only in the unfinished branch. In the finished branch it
      // stays true while the server calls run.
      m_mining_window.isProcessing = true;
      var meta = (MiningBar.BarMetaData)bar.MetaData;
      m_select_frame_manager.situation = meta.situation;

      // A zero or negative span counts as finished. For example, a finish at 12:00:00 checked at
      // 12:00:03 gives -3 seconds and takes the accept path.
      var span = meta.situation.finish_time - System.DateTime.Now;

      //ここで完了してたらアイテム受け取り
      if (span.TotalSeconds <= 0)
      {
        // AcceptGuildRoomMaterial runs from the UpdateAcceptItems callback. Only after it
        // completes is the harvest window opened, and then the current window object is destroyed.
        m_mining_manager.UpdateAcceptItems((result) => {
          m_mining_manager.AcceptGuildRoomMaterial(()=>{
            m_factory.CreateWindow((int)UIEnum.WindowNo.HARVEST);
            GameObject.DestroyImmediate(m_window_object);
          });
        });
      }
      else
      {
        m_mining_window.isProcessing = false;
      }
    }
  }
}
