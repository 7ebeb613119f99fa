/*
 * Opens the fishing room windows. The field window is loaded from a prefab and wired to the
 * client's managers, text and frame situations. A harvest request first refreshes accepted items,
 * then shows either the item selection windows or a message that leads back to the field. Any
 * other window type goes to the base factory.
 */
namespace GuildRoomFishing
{
  using UnityEngine;
  using MiniJSON;

  /// <summary>
  /// WindowFactory
  /// </summary>
  public class WindowFactory : GuildRoomField.WindowFactory
  { 
    /// <summary>
    /// クライアント
    /// </summary>
    private UIClient m_client;
    
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public WindowFactory() {}
    
    /// <summary>
    /// セッター用
    /// </summary>
    public UIClient client { set {
      // Both references are set here. The harvest branch reads harvest_manager through m_client,
      // while the other paths go through base.client.
      m_client = value;
      base.client = value;
    }}
    
    /// <summary>
    /// ウインドウ生成
    /// </summary>
    /// <param name="window_type">生成するウインドウのタイプ</param>
    public override void CreateWindow(int window_type)
    {
      if(window_type == (int)UIEnum.WindowNo.FIELD){
        var window = CommonApiBase.CreateUi(base.client.gameObject,GameConstants.UI_ROOT_PATH,"FishingRoomMainWindow",false).GetComponent<GuildRoomField.MainWindow>();
        window.SetWindowFactory(this);

        window.title_text = base.client.text_manager.mightiness_info;
        window.SetHelpBookElement(UiWindowNameEnum.GUILDROOM_FISHING);
        window.CloseRightWindow();

        window.SetPlantManager(base.client.plant_manager);
        window.SetFrameSelectManager(base.client.select_frame_manager);
        window.SetFrameSituations(base.client.frame_manager.situations);
        // Seeds arrive in a callback. If the window was destroyed before the callback ran, Unity's
        // overloaded == reports it as null and the update is skipped.
        base.client.seed_manager.GetSeeds((seeds) => {
          if(window == null){
            return;
          }
          window.SetPossessionSeeds(seeds);
        });
          
        window.SetText(base.client.text_manager);
      }else if(window_type == (int)UIEnum.WindowNo.HARVEST){
        m_client.harvest_manager.UpdateAcceptItems((result) => {
          // Any result other than SUCCESS shows an error dialog, and its OK callback reopens the
          // field window.
          if(result != ServerApiResult.SUCCESS)
          {
            CreateOKWindow(()=>{
              CreateWindow((int)UIEnum.WindowNo.FIELD);
            }, StringTable.GetStringTable(StringTable.TableData.ERROR_TITLE),StringTable.GetStringTable(StringTable.TableData.ERROR_GUILDROOM_FISHING_HARVEST));
            return;
          }

          // The selection windows are built only when the selected frame has at least one harvest
          // item. A null or empty list goes to the else branch.
          if(base.client.select_frame_manager.situation.harvest_items != null &&
            base.client.select_frame_manager.situation.harvest_items.Count > 0 ){
            var harvest_bag_window = CommonApiBase.CreateUi(base.client.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.HarvestItemSelectBagWindow.kResourcePath, false).GetComponent<GuildRoomField.HarvestItemSelectBagWindow>();
            var harvest_item_select_window = CommonApiBase.CreateUi(base.client.gameObject, GameConstants.UI_ROOT_PATH, GuildRoomField.HarvestItemSelectWindow.kResourcePath, false).GetComponent<GuildRoomField.HarvestItemSelectWindow>();
            // The bag window and the select window hold references to each other and share the
            // client's harvest manager.
            harvest_bag_window.harvest_item_select_window = harvest_item_select_window;
            harvest_bag_window.mightiness_name = base.client.text_manager.mightiness_name;

            harvest_bag_window.close_message   = StringTable.GetStringTable(StringTable.TableData.FISHING_CLOSE_WINDOW);
            harvest_bag_window.factory                  = this;
            harvest_bag_window.harvest_manager          = m_client.harvest_manager;
            harvest_item_select_window.harvest_item_select_bag_window = harvest_bag_window;
            harvest_item_select_window.harvest_manager = base.client.harvest_manager;
            harvest_bag_window.SetFocus();
          }else{
            CreateOKWindow(()=>{
              // When there is nothing to harvest, OK calls AllDestroy and reopens the field window
              // only after AllDestroy completes.
              base.client.harvest_manager.AllDestroy(()=>{
                CreateWindow((int)UIEnum.WindowNo.FIELD);
              });
            }, base.client.text_manager.mightiness_name,  base.client.text_manager.not_item_message);
          }
        });
      }else{
        base.CreateWindow(window_type);
      }
    }
  }
}
