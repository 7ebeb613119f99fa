/*
 * Gives the shared command-list loader its map settings: the name and dialog text from the string
 * table, chat type 11, and the prefix used to build the numbered command keys.
 */
using UnityEngine;

namespace WvWMenu {
	/// <summary>
	/// 簡易号令リスト取得
	/// </summary>
	public class InMapSimpleCommandListAcquisition: SimpleCommandListAcquisition {
		public InMapSimpleCommandListAcquisition() {
		}

		protected override string GetName() {
			return StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_K_4220);
		}

		protected override int GetChatType() {
			return 11;
		}

		protected override string GetWordingsID() {
			return Module.gwp<string>(660698855u);
		}

		protected override string GetDialogMessage() {
			return StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_K_4223);
		}
	}
}
