/*
 * Asks the player on start whether to reset their character, and on confirmation calls the server
 * reset, then refreshes shortcuts and the player avatar before reporting completion. A refusal
 * closes the UI at once, and a server error or success closes it once the OK window is dismissed,
 * all through the shared window manager.
 */
using UnityEngine;

public class CharacterResetWindow : UiPanelControl
{
  [SerializeField]
  private WindowManager m_window_manager;

  // Use this for initialization
  private void Start()
  {
    this.m_window_manager.ShowYesNoWindow(this.gameObject, StringTable.GetStringTable(StringTable.TableData.RESET_CHARACTER), StringTable.GetStringTable(StringTable.TableData.RESET_CHARACTER_LIST),-9,
        (res) =>
        {
          if (res)
          {
            // The connect dialog shown here stays up across the asynchronous server call and is
            // removed on both the error path and the success path before either OK window opens.
            CommonUtilBase.CreateConnectDialog();
            CommonApi.EventCharacterReset((server_api_result) =>
            {
              if (server_api_result != ServerApiResult.SUCCEED)
              {
                CommonUtilBase.DeleteConnectDialog();
                this.m_window_manager.ShowOKWindow(this.gameObject, StringTable.GetStringTable(StringTable.TableData.NETWORK_ERROR_TITLE), server_api_result.ToString(), -9.0f, () =>
                {
                  this.m_window_manager.CloseUI();
                });
                return;
              }

              // Shortcut data is reset only if the manager instance exists, while the avatar
              // update runs as a coroutine on this component either way.
              if (ShortCutManager.m_inst != null)
              {
                ShortCutManager.m_inst.SetDefaultShortcutData(null);
                ShortCutManager.m_inst.ShortCutButtonUpdate();
              }

              this.StartCoroutine(CommonApi.UpdatePlayerAvater(() =>
              {
                CommonUtilBase.DeleteConnectDialog();
                this.m_window_manager.ShowOKWindow(this.gameObject, StringTable.GetStringTable(StringTable.TableData.RESET_CHARACTER_END), StringTable.GetStringTable(StringTable.TableData.RESET_CHARACTER_END_SUB), -9.0f, () =>
                {
                  this.m_window_manager.CloseUI();
                });
              }
              ));
            }
            );
            return;
          }
          this.m_window_manager.CloseUI();
        }, StringTable.GetStringTable(StringTable.TableData.OK), StringTable.GetStringTable(StringTable.TableData.CANCEL));
  }
}
