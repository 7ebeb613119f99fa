/// <summary>
/// 最近のログ取得クラス
/// </summary>
using System;
using System.Collections.Generic;

namespace WvWMenu {
	/// <summary>
	/// Turns the current log lines into bar data all at once; UpdateStart finishes its work before
	/// it returns.
	/// </summary>
	public class RacentLogListAcquisition: IRacentLogListAcquisition {
		private RacentLogBar.BarMetaData[] m_logs = new RacentLogBar.BarMetaData[0];
	
		public RacentLogListAcquisition() {
		}

		public RacentLogBar.BarMetaData[] logs {
			get {
				return this.m_logs;
			}
		}

		/// <summary>
		/// 更新開始
		/// </summary>
		public UnityEngine.Coroutine UpdateStart(Action dst) {
			int i;
			List<string> _logs = WvWLog.Instance.Log;
			int log_size = _logs.Count;
			// An empty log still gives one bar, holding a string-table message, so after an update
			// the array is never empty.
			if(log_size > 0) {
				m_logs = new RacentLogBar.BarMetaData[log_size];

				for(i = 0; i < log_size; i++) {
					m_logs[i] = new RacentLogBar.BarMetaData(_logs[i]);
				}
			} else {
				m_logs = new RacentLogBar.BarMetaData[1];

				m_logs[0] = new RacentLogBar.BarMetaData(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_K_4222));
			}

			dst();

			// dst has already run by the time this returns; no coroutine is started.
			return null;
		}
	}
}
