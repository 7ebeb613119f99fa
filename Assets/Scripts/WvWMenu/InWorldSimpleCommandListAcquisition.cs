/*
 * Gives the shared command-list loader its world settings: the name and dialog text from the
 * string table, chat type 10, and the prefix used to build the numbered command keys.
 */
using UnityEngine;

namespace WvWMenu {
	/// <summary>
	/// 簡易号令リスト取得
	/// </summary>
	public class InWorldSimpleCommandListAcquisition: SimpleCommandListAcquisition {
		public InWorldSimpleCommandListAcquisition() {
		}

		protected override string GetName() {
			return StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_K_4221);
		}

		protected override int GetChatType() {
			return 10;
		}

		protected override string GetWordingsID() {
			return Module.gwm<string>(2102497464u);
		}

		protected override string GetDialogMessage() {
			return StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_K_4218);
		}
	}
}
