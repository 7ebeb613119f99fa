/*
 * Loads a numbered list of chat commands from the string table; each subclass supplies the name,
 * chat type, dialog text and key prefix. Call Initialize before reading the properties, which
 * until then are null, zero or an empty array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WvWMenu {
	/// <summary>
	/// 簡易号令リスト取得
	/// </summary>
	public abstract class SimpleCommandListAcquisition: ISimpleCommandListAcquisition {
		private SimpleCommandBar.BarMetaData[] m_commands = new SimpleCommandBar.BarMetaData[0];
		private string m_name;
		private int m_chat_type;
		private string m_dialog_message;

		protected SimpleCommandListAcquisition() {
		}

		abstract protected string GetName();

		abstract protected int GetChatType();

		abstract protected string GetWordingsID();

		abstract protected string GetDialogMessage();

		public string name {
			get {
				return m_name;
			}
		}

		public int chat_type {
			get {
				return m_chat_type;
			}
		}

		public string dialog_message {
			get {
				return m_dialog_message;
			}
		}

		public SimpleCommandBar.BarMetaData[] commands {
			get {
				return m_commands;
			}
		}

		public void Initialize() {
			int i;
			List<string> temp_commands = new List<string>();
			int size = 0;
			m_name = GetName();
			m_chat_type = GetChatType();
			m_dialog_message = GetDialogMessage();
			StringTable.TableData tdata;

			while(true) {
				// The keys are the prefix plus 1, 2, 3 and so on; the loop stops at the first key
				// that is not a table entry, so a gap ends the list. A prefix P with only P1 and
				// P2 defined gives two commands.
				tdata = System.Enum.TryParse(GetWordingsID() + (size + 1).ToString(), out StringTable.TableData defined) ? defined : StringTable.TableData.STRING_TABLE_UNKNOWN;
				if(tdata == StringTable.TableData.STRING_TABLE_UNKNOWN) {
					break;
				}
				temp_commands.Add(StringTable.GetStringTable(tdata));
				size++;
			}

			m_commands = new SimpleCommandBar.BarMetaData[size];

			i = 0;
			for(; i < size; i++) {
				// Command numbers start at 1, matching the key suffixes.
				m_commands[i] = new SimpleCommandBar.BarMetaData(i + 1, temp_commands[i]);
			}
		}
	}
}
