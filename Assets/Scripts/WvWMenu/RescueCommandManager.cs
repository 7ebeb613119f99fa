/*
 * Sends a rescue call on chat type 10 by formatting a message with the stored field number. The
 * message comes from constant data if that entry exists, otherwise from a built-in fallback.
 */
namespace WvWMenu {
	public class RescueCommandManager: IRescueCommandManager {
		private int m_field_no = 0;

		public RescueCommandManager() {
		}

		public int field_no {
			set {
				m_field_no = value;
			}
		}

		/// <summary>
		/// 救援号令発行
		/// </summary>
		public void Remark() {
			string message = Module.gwp<string>(663868560u);

			ConstElement el = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.WVW_RESCUE_COMMAND_NO);

			if (el != null)
			{
				message = el.value[0];
			}

			CommonApi.ChatSay(10, string.Format(Module.gwm<string>(1001815507u), message, m_field_no));
		}
	}
}
