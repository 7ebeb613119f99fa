/*
 * Shows a mining progress bar. Assigning MetaData sets the name label. Each Update recomputes the
 * time left until the situation's finish time and hides the time label once that time has passed.
 */
namespace GuildRoomMining
{
  using GuildRoomField;
  using UnityEngine;

  /// <summary>
  /// 採取バー
  /// </summary>
  public class MiningBar : BarBase
  {
    /// <summary>
    /// 採取名ラベル
    /// </summary>
    [SerializeField]
    private UILabel m_name_label;

    /// <summary>
    /// 残り時間のラベル
    /// </summary>
    [SerializeField]
    private UILabel m_time_label;

    /// <summary>
    /// バーのメタデータ
    /// </summary>
    public class BarMetaData
    {
      public string action_name;
      public FrameSituation situation;
    }

    /// <summary>
    /// メタデータ
    /// </summary>
    private BarMetaData m_meta_data;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MiningBar(){}

    /// <summary>
    /// MetaData
    /// </summary>
    public override object MetaData {
      get { return m_meta_data; }
      set { 
        // The cast throws if the value is not a BarMetaData. A null value passes the cast but
        // fails when action_name is read.
        m_meta_data = (BarMetaData)value;
        m_name_label.text = m_meta_data.action_name;
      }
    }

    /// <summary>
    /// Update
    /// </summary>
    public void Update()
    {
      if(m_meta_data != null){
        var span = m_meta_data.situation.finish_time - System.DateTime.Now;

        // The span is measured against local DateTime.Now. For example, a finish at 10:00:00
        // checked at 10:00:05 gives -5 seconds, which hides the label.
        if (span.TotalSeconds < 0)
        {
          m_time_label.gameObject.SetActive(false);
        }
        else
        {
          m_time_label.text = CommonApi.GetRestTimeText(span, false);
        }
      }
    }
  }
}
