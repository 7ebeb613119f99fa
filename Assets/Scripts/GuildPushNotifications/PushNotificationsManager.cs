/*
 * Holds the target ids and message chosen in the windows and sends one guild push notification per
 * id, one request at a time, in a coroutine run on the constructor's MonoBehaviour. When the loop
 * ends, the callback gets SUCCESS; responses are not read.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GuildPushNotifications
{
    public class PushNotificationsManager : FriendPushNotifications.IPushNotificationsManager
    {
        public PushNotificationsManager(MonoBehaviour behaviour)
        {
            m_behaviour = behaviour;
        }

        public int[] target_ids
        {
            get
            {
                return m_target_ids;
            }
            set
            {
                m_target_ids = value;
            }
        }

        public string message
        {
            get
            {
                return m_message;
            }
            set
            {
                m_message = value;
            }
        }

        /// <summary>
        /// The coroutine belongs to m_behaviour, so it stops if that object is destroyed before
        /// every request is done.
        /// </summary>
        public Coroutine Transmission(Action<ServerApiResult> dst)
        {
            return m_behaviour.StartCoroutine(TransmissionTask(dst));
        }

        public IEnumerator TransmissionTask(Action<ServerApiResult> dst)
        {
            foreach (int id in m_target_ids)
            {
                // The same text is built for every target: the table string filled with the
                // player's guild name and the stored message.
                string message = string.Format(
                    StringTable.GetStringTable(StringTable.TableData.GUILD_PUSH_NOTIFICATION_MESSAGE1),
                    PlayerController.inst.guildName,
                    m_message
                );

                ConnectCounter.GetInstance().PlusCount();
                yield return CommonApi.SendPushNotificationsToGuilds(
                    (PushNotificationGuildMessageResponsePacket response) => { /* nothing to do */ },
                    message,
                    id,
                    StringTable.GetStringTable(StringTable.TableData.GUILD_PUSH_NOTIFICATION_TITLE)
                );
                ConnectCounter.GetInstance().MinusCount();
            }

            // With no target ids the loop is skipped and SUCCESS is reported at once.
            dst(ServerApiResult.SUCCESS);
        }

        /// <summary>
        /// These start empty so a caller can test target_ids.Length before anything is set.
        /// </summary>
        int[] m_target_ids = new int[] { };
        string m_message = string.Empty;
        MonoBehaviour m_behaviour;
    }
}
