/*
 * Drives the mining screen panel by passing data and clicks to a shared MiningBarCommand. Awake
 * creates the command and binds it to this GameObject and component. The Set methods then fill in
 * the command's factory, select-frame manager and mining manager, so they must run after Awake.
 * Start gives the same command object to the bar list, so setters called later still reach the
 * bars. Clicks on children run that object's ButtonCommandComponent unless processing is flagged.
 */
using UnityEngine;
using GuildRoomField;

namespace GuildRoomMining {
  //掘削画面全体
  public class MiningWindow : UiPanelControl {
    public static readonly string kResourcePath = "Prefabs/GuildRoom/MiningUi";

    [SerializeField] private UILabel m_title_label;

    [SerializeField] private UILabel m_close_button_label;

    [SerializeField] private BarListManager m_bar_list;

    [SerializeField] private GameObject m_helpBookButton;

    //BarへのExec経由でのみ、情報を受け取る
    private MiningBarCommand m_bar_command;

    //说明书
    private HelpBookElement m_helpBookElement;
    /// <summary>
    /// While true, OnChildClick drops every child click; only the isProcessing setter changes it
    /// after Awake.
    /// </summary>
    private bool m_isProcessing;

    public MiningWindow() {
    }

    public string title_text {
      set { m_title_label.text = value; }
    }

    public bool isProcessing {
      set => m_isProcessing = value;
    }

    protected override void Awake() {
      base.Awake();
      m_bar_command = new MiningBarCommand();
      m_bar_command.window_object = gameObject;
      m_bar_command.mining_window = gameObject.GetComponent<MiningWindow>();

      m_isProcessing = false;
    }

    public void SetWindowFactory(IWindowFactory factory) {
      m_bar_command.factory = factory;
    }

    public void SetSelectFrameManager(ISelectFrameManager select_frame_manager) =>
        m_bar_command.select_frame_manager = select_frame_manager;

    public void SetMiningManager(IMiningManager mining_manager) => m_bar_command.mining_manager = mining_manager;

    //说明书
    public void SetHelpBookElement(GuildRoomFarmKind kind) {
      ContentInviteElement? _temp = null;

      //kindによってcontent_idの参照元を定める。
      UiWindowNameEnum content_id = UiWindowNameEnum.GUILD_ROOM_LAND_HELP;

      switch (kind) {
        case GuildRoomFarmKind.Hatchery:
          content_id = UiWindowNameEnum.GUILD_ROOM_POND_HELP;
          break;
      }

      _temp = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(content_id);

      //_tempのis_enableで説明書を操作するかどうか決める
      if (_temp.HasValue) {
        ContentInviteElement _ele = _temp.Value;
        //機能解放されてるかどうか
        if (_ele.isEnable) {
          m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(_ele.help_book_id);
        }
      }

      // The help button is hidden when the content entry is missing, not enabled, or its help book
      // lookup gives null.
      if (m_helpBookElement == null) {
        m_helpBookButton.SetActive(false);
      }
    }

    // コンポーネント初期化 
    private void Start() {
      // The close button is the label's parent; its added component destroys this window's parent
      // object, not just this panel.
      m_close_button_label.transform.parent.gameObject.AddComponent<CloseWindowComponent>().destroy_object =
          transform.parent.gameObject;
      m_close_button_label.text = StringTable.GetStringTable(StringTable.TableData.kS09_CLOSE);
      m_helpBookButton.AddComponent<ActionCommandComponent>().action = OnClickHelpBook;

      // The command reference is shared, so later SetWindowFactory and similar calls still reach
      // the bars.
      m_bar_list.bar_command = m_bar_command;
    }

    //これから配置する場所とアクション名を受け取る
    public void SetSituations(string action_name, FrameSituation[] situations) {
      MiningBar.BarMetaData[] datas = new MiningBar.BarMetaData[situations.Length];
      // Each entry pairs the single action name with the situation at the same index, so datas
      // matches situations in length and order.
      for (int i = situations.Length - 1; i >= 0; i--) {
        datas[i] = new MiningBar.BarMetaData {action_name = action_name, situation = situations[i]};
      }

      m_bar_list.meta_datas = datas;
    }

    //アクションの大元
    public override void OnChildClick(GameObject component) {
      if (m_isProcessing) {
        return;
      }

      ButtonCommandComponent _cmd = component.GetComponent<ButtonCommandComponent>();

      if (_cmd != null) {
        _cmd.Execute();
      }
    }

    //ESC押したときの挙動
    public override void OnBackKey() {
      // The close button's command runs directly, so the back key is not blocked by the processing
      // flag.
      m_close_button_label.transform.parent.gameObject.GetComponent<ButtonCommandComponent>().Execute();
    }

    private void OnClickHelpBook() {
      if (m_helpBookElement == null) {
        return;
      }

      // The panel hides while help is shown, and the completion callback makes it active again.
      gameObject.SetActive(false);

      HelpContentExec exec = HelpContentExec.Create((res) => { gameObject.SetActive(true); }, m_helpBookElement);
    }
  }
}
