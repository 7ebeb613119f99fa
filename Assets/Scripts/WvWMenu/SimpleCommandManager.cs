/*
 * Sends a command number as a chat message. Set the index and chat type before calling Remark,
 * because both default to zero.
 */
namespace WvWMenu {
	public class SimpleCommandManager: ISimpleCommandManager {
		private int m_command_index;
		private int m_chat_type;

		public SimpleCommandManager() {
		}

		public int command_index {
			set {
				m_command_index = value;
			}
		}

		public int chat_type {
			set {
				m_chat_type = value;
			}
		}

		/// <summary>
		/// 簡易号令発行
		/// </summary>
		public void Remark() {
			CommonApi.ChatSay(m_chat_type, m_command_index.ToString());
		}
	}
}
