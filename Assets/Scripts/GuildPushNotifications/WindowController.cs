/*
 * Runs the send-to-guild flow. CreateMainWindow refreshes alliance data and opens either the
 * own-guild window or the alliance selection window. That leads to a confirmation window and then
 * a transmission that ends in a result window. Target ids and message live in the push manager
 * between windows, so going back from confirmation keeps them. The flow ends when the controller
 * destroys its own GameObject. Back on a main window reports BACK first, and closing the result
 * window reports IGNORE first.
 */
using System;
using FriendPushNotifications;
using UnityEngine;

namespace GuildPushNotifications
{
    public class WindowController : MonoBehaviour
    {
        AllianceManager m_alliance_manager;
        IPushNotificationsManager m_push_notifications_manager;
        /// <summary>
        /// Set in Awake from a config entry. It stays false when the entry is missing, which keeps
        /// the flow on the own-guild window.
        /// </summary>
        bool m_send_push_notifications_alliance;
        Action<GameConstants.WindowResult> m_callback;

        public static WindowController Create()
        {
            return new GameObject(Module.g("39")).AddComponent<WindowController>();
        }

        public Action<GameConstants.WindowResult> callback
        {
            set
            {
                m_callback = value;
            }
        }

        void Awake()
        {
            m_alliance_manager = new AllianceManager(this);
            m_push_notifications_manager = new PushNotificationsManager(this);

            ConstElement r = GlobalResources.GLOBAL_RESOURCES.constData.Find(Module.g("3a"));
            if (r != null)
            {
                m_send_push_notifications_alliance = r.value[0] == Module.g("3b");
            }
        }

        public void CreateMainWindow()
        {
            // Alliance data is refreshed on every call, including each return from confirmation,
            // and the window is chosen only once the refresh completes.
            m_alliance_manager.Update(() =>
            {
                // Targets default to the player's own guild only when the list is empty. Otherwise
                // an earlier selection is kept. Example: an alliance send with zero guilds
                // selected leaves the list empty, so a return from confirmation resets it to the
                // own guild id.
                if (this.m_push_notifications_manager.target_ids.Length == 0)
                {
                    this.m_push_notifications_manager.target_ids = new int[] { this.m_alliance_manager.my_guild_info.id };
                }
                if (!this.m_alliance_manager.is_fromed_alliance
                    || !this.m_send_push_notifications_alliance)
                {
                    this.CreateGuildWindow();
                }
                else
                {
                    this.CreateAllianceWindow();
                }
            });
        }

        void CreateGuildWindow()
        {
            var window = GuildWindow.Create();
            window.SetGuildName(m_alliance_manager.my_guild_info.name);
            window.send_button_action = () =>
            {
                this.m_push_notifications_manager.target_ids = new int[] { this.m_alliance_manager.my_guild_info.id };
                this.m_push_notifications_manager.message = window.input_text;
                // The input window is destroyed before the confirmation opens, so only one window
                // of the flow exists at a time.
                Destroy(window.gameObject);
                CreateConfirmationWindow(new FriendPushNotifications.FriendBar.BarMetaData[] { this.m_alliance_manager.my_guild_info });
            };
            window.back_button_action = () =>
            {
                Destroy(window.gameObject);
                if (m_callback != null)
                {
                    m_callback(GameConstants.WindowResult.BACK);
                }
                // After reporting BACK the controller removes itself and no further window opens.
                Destroy(gameObject);
            };
        }

        void CreateAllianceWindow()
        {
            var window = FriendPushNotifications.MainWindow.Create(Module.g("3c"));
            window.send_button_action = () =>
            {
                int[] ids = new int[window.selected_friends.Length];
                FriendPushNotifications.FriendBar.BarMetaData[] selected_friends = window.selected_friends;
                // Copies ids index by index from the end, so ids[i] matches selected_friends[i].
                // An empty selection gives an empty array.
                int count = ids.Length - 1;
                for (; count >= 0; count--)
                {
                    ids[count] = selected_friends[count].id;
                }
                m_push_notifications_manager.target_ids = ids;
                m_push_notifications_manager.message = window.input_text;
                Destroy(window.gameObject);
                CreateConfirmationWindow(selected_friends);
            };
            // The stored message is put back, so a return from confirmation shows the text typed
            // before. The own-guild window does not do this.
            window.input_text = m_push_notifications_manager.message;
            window.SetFriendInfos(m_alliance_manager.guild_infos, m_push_notifications_manager.target_ids);
            window.back_button_action = () =>
            {
                Destroy(window.gameObject);
                if (m_callback != null)
                {
                    m_callback(GameConstants.WindowResult.BACK);
                }
                Destroy(gameObject);
            };
        }

        void CreateConfirmationWindow(FriendPushNotifications.FriendBar.BarMetaData[] selected_friends)
        {
            var window = ConfirmationWindow.Create();
            string[] names = new string[selected_friends.Length];
            // Names keep the order of selected_friends.
            int count = names.Length - 1;
            for (; count >= 0; count--)
            {
                names[count] = selected_friends[count].name;
            }

            window.SetTargetNames(names);
            window.SetInputText(m_push_notifications_manager.message);
            window.transmission_button_action = () => 
            {
                Destroy(window.gameObject);
                // The coroutine runs on this controller, which stays alive until the result window
                // is closed, so the flow itself never cuts the requests short.
                m_push_notifications_manager.Transmission(CreateTransmissionResultWindow);
            };
            window.back_button_action = () =>
            {
                Destroy(window.gameObject);
                // Returns to the main window. The push manager keeps the target ids and message
                // for it.
                CreateMainWindow();
            };
        }

        void CreateTransmissionResultWindow(ServerApiResult result)
        {
            TransmissionResultWindow.Create(
                () => 
                {
                    // Closing the result window reports IGNORE rather than BACK, then ends the
                    // flow by destroying the controller.
                    if (m_callback != null)
                    {
                        m_callback(GameConstants.WindowResult.IGNORE);
                    }
                    Destroy(gameObject);
                }, 
                result
            );
        }
    }
}
