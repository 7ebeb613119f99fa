/*
 * Keeps a cursor into a fixed four-entry table of receive types with localized labels, so callers
 * can select an entry by its type value, read the current entry, and cycle forward with
 * wraparound.
 */
using UnityEngine;

public class UserPushNotifyReceiveSetting {

	/// <summary>
	/// The entries are listed as 3, 2, 1, 0, so SelectNext from type 0 (index 3) wraps back to type
	/// 3 (index 0).
	/// </summary>
	private ReceiveTypeInfo[] m_receive_types = new UserPushNotifyReceiveSetting.ReceiveTypeInfo[] {
		new ReceiveTypeInfo() { receive_type = 3, name = StringTable.GetStringTable(StringTable.TableData.PUSH_NOTIFY_120)},
		new ReceiveTypeInfo() { receive_type = 2, name = StringTable.GetStringTable(StringTable.TableData.PUSH_NOTIFY_125)},
		new ReceiveTypeInfo() { receive_type = 1, name = StringTable.GetStringTable(StringTable.TableData.PUSH_NOTIFY_126)},
		new ReceiveTypeInfo() { receive_type = 0, name = StringTable.GetStringTable(StringTable.TableData.PUSH_NOTIFY_121)},
	};

    public class ReceiveTypeInfo{
		public int receive_type;
		public string name;
	}

	public enum ReceiveCategoryBit {
		kFriend = 0x1,
		kGuild = 0x2,
	}

	private int m_select_index = 0;

	public UserPushNotifyReceiveSetting()
	{
		m_select_index = 0;
	}

	public void SetSelectReceiveType(int receive_type){
		int idx = System.Array.FindIndex(m_receive_types, element => element.receive_type == receive_type);
		// An unmatched type falls back to index 0, which is type 3.
		m_select_index = idx >= 0 ? idx : 0;
	}

	public ReceiveTypeInfo GetSelectReceiveType() {
		return m_receive_types[m_select_index];
	}

	public void SelectNext()
	{
		m_select_index = (m_select_index + 1) % m_receive_types.Length;
	}

}
