/*
 * Loads the player's alliance membership and the guilds in that alliance for the guild
 * push-notification settings, running as a coroutine on the MonoBehaviour given to the
 * constructor. UpdateTask first resets all cached state. It then waits in turn for the own-guild
 * request, the alliance request and, only when an alliance number above zero came back, the
 * alliance guild list request. The own guild is always placed first in that list and marked as
 * required. The caller's callback runs after the connection counter is decremented.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GuildPushNotifications
{
	// アライアンスプッシュ設定のマネージャー
	public class AllianceManager
	{
		// メンバー変数
		private int m_alliance_no;
		private MonoBehaviour m_behaviour;
		private FriendPushNotifications.FriendBar.BarMetaData m_my_guild_info = new FriendPushNotifications.FriendBar.BarMetaData();
		private List<GuildBar.BarMetaData> m_guild_infos = new List<GuildBar.BarMetaData>();

		// コンストラクタ
		public AllianceManager(MonoBehaviour behaviour)
		{
			m_behaviour = behaviour;
		}

		// プロパティ
		public FriendPushNotifications.FriendBar.BarMetaData my_guild_info { get { return m_my_guild_info; } }
		/// <summary>
		/// True only after an update has received an alliance number above zero; before the first
		/// update it is false.
		/// </summary>
		public bool is_fromed_alliance { get { return m_alliance_no > 0; } }
		/// <summary>
		/// Returns a new array on each call, so callers cannot change the cached list through it.
		/// </summary>
		public GuildBar.BarMetaData[] guild_infos { get { return m_guild_infos.ToArray(); } }

		/// <summary>
		/// アライアンス参加状態＆所属ギルド一覧を更新
		/// </summary>
		public Coroutine Update(Action dst)
		{
			return m_behaviour.StartCoroutine(UpdateTask(dst));
		}
		public IEnumerator UpdateTask(Action dst)
		{
			object waitKey = null;
			// 通信中カウント＋
			ConnectCounter.GetInstance().PlusCount();
			// アライアンス参加情報初期化
			m_alliance_no = 0;
			// State is reset before any request so values from an earlier update never survive
			// when a request callback does not run.
			m_my_guild_info = new FriendPushNotifications.FriendBar.BarMetaData();
			// リセット
			m_guild_infos.Clear();
			// 自身のギルド情報を取得
			waitKey = CommonApi.GetGuildInfoStart(delegate (GuildInfo guild_info, GuildMemberInfo[] member_infos)
			{
				m_my_guild_info = new FriendPushNotifications.FriendBar.BarMetaData() { id = guild_info.guild_no, name = guild_info.name };
			}, 0, false);
			yield return waitKey;
			// アライアンス参加状態取得
			waitKey = CommonApi.SiegeGetAllianceInfo((AllianceData alliance) =>
			{
				m_alliance_no = alliance.alli_no;
			}, 0);
			yield return waitKey;
			// アライアンス参加状態ならば
			if (m_alliance_no > 0)
			{
				// 所属ギルド一覧を取得
				waitKey = CommonApi.SiegeGetAllianceGuild((AllianceData[] alliance_infos) =>
				{
					// 自身のギルド情報を登録
					m_guild_infos.Add(new GuildBar.BarMetaData()
					{
						id = m_my_guild_info.id,
						name = m_my_guild_info.name,
						is_must_select = true
					});
					// The own guild is skipped here because it was already added first; e.g.
					// alliance guilds 5 and 7 with own guild 5 give the list 5 (required), 7.
					foreach (var alli_info in alliance_infos)
					{
						// 自身のギルド情報は除外
						if (alli_info.guild_no == m_my_guild_info.id)
						{
							continue;
						}
						// 外部ギルド情報を登録
						var new_data = new GuildBar.BarMetaData();
						new_data.id = alli_info.guild_no;
						new_data.name = alli_info.guild_name;
						new_data.is_must_select = false;
						m_guild_infos.Add(new_data);
					}
				}, m_alliance_no);
				yield return waitKey;
			}
			// 通信中カウント－
			ConnectCounter.GetInstance().MinusCount();
			// コールバック
			dst();
			yield break;
		}
	}
}
