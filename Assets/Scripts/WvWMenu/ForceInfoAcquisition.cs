/// <summary>
/// 国情報取得クラス
/// </summary>
using System;

namespace WvWMenu {
	/// <summary>
	/// 国情報取得 クラス
	/// </summary>
	public class ForceInfoAcquisition: IForceInfoAcquisition {
		/// <summary>
		/// Points are stored per force number 1, 2 and 3; other numbers are ignored and unsent
		/// forces keep their previous values.
		/// </summary>
		private int m_daily_red_point;
		private int m_daily_blue_point;
		private int m_daily_green_point;
		private int m_total_red_point;
		private int m_total_blue_point;
		private int m_total_green_point;

		public ForceInfoAcquisition() {	
			;
		}

		/// <summary>
		/// 赤国 本日獲得pt取得
		/// </summary>
		public int daily_red_point {
			get {
				return this.m_daily_red_point;
			}
		}

		/// <summary>
		/// 青国 本日獲得pt取得
		/// </summary>
		public int daily_blue_point {
			get {
				return this.m_daily_blue_point;
			}
		}

		/// <summary>
		/// 緑国 本日獲得pt取得
		/// </summary>
		public int daily_green_point {
			get {
				return this.m_daily_green_point;
			}
		}

		/// <summary>
		/// 赤国 累計獲得pt取得
		/// </summary>
		public int total_red_point {
			get {
				return this.m_total_red_point;
			}
		}

		/// <summary>
		/// 青国 累計獲得pt取得
		/// </summary>
		public int total_blue_point {
			get {
				return this.m_total_blue_point;
			}
		}

		/// <summary>
		/// 緑国 累計獲得pt取得
		/// </summary>
		public int total_green_point {
			get {
				return this.m_total_green_point;
			}
		}

		/// <summary>
		/// 更新開始
		/// </summary>
		public UnityEngine.Coroutine UpdateStart(Action dst) {
			// The count is decremented inside the callback, so it stays raised if the API never
			// calls back.
			ConnectCounter.GetInstance().PlusCount();

			// 国情報取得
			return CommonApi.WvWGetforceInfo((force_infos) => {
				ConnectCounter.GetInstance().MinusCount();

				WvWForceInfo force_info;
				int force_no = -1;
				// 国情報を回す
				for(int i = 0; i < force_infos.Length; i++) {
					force_info = force_infos[i];
					// Force numbers map to the same 1/2/3 order used by GetForcePcNum in field
					// info.
					force_no = force_info.force_no;

					// 赤国
					if(force_no == 1) {
						m_daily_red_point = force_info.today_score;
						m_total_red_point = force_info.total_score;
					}
					// 青国
					else if(force_no == 2) {
						m_daily_blue_point = force_info.today_score;
						m_total_blue_point = force_info.total_score;
					}
					// 緑国
					else if(force_no == 3) {
						m_daily_green_point = force_info.today_score;
						m_total_green_point = force_info.total_score;
					}
				}

				// 完了イベント発行
				dst();
			});
		}
	}
}
