/*
 * Steps an integer up or down while an up or down button is held. OnChildPress records which
 * button is held. Update fires steps on a timer that speeds up after a few steps, and it
 * multiplies the step size as the hold goes on. CountUp and CountDown apply each step. Every
 * change to the value or the limits passes through CheckNowValue, which enables or greys the
 * buttons, and then the registered callback receives the value.
 */
using System;
using UnityEngine;

/// <summary>
/// 中身を増減させるパネル
/// </summary>
public class CountUpDown : UiPanelControl {
	/// <summary>
	/// 増加ボタンオブジェクト
	/// </summary>
	[SerializeField]
	private UIButton m_up_button = null;
	/// <summary>
	/// 減少ボタンオブジェクト
	/// </summary>
	[SerializeField]
	private UIButton m_down_button = null;

	/// <summary>
	/// 増減処理を行う際、 1回で加算する量
	/// </summary>
	[SerializeField]
	private int m_interval = 1;
	/// <summary>
	/// 最小値
	/// </summary>
	[SerializeField]
	private int m_min = 0;
	/// <summary>
	/// 最大値
	/// </summary>
	[SerializeField]
	private int m_max = 9;
	/// <summary>
	/// 現在設定されている値
	/// </summary>
	[SerializeField]
	private int m_now_value = 0;

	/// <summary>
	/// 増減処理を行う時間間隔で使用する変数(通常用)
	/// </summary>
	[SerializeField]
	private float m_normal_interval_time = 0.2f;
	/// <summary>
	/// 増減処理を行う時間間隔で使用する変数(高速用)
	/// </summary>
	[SerializeField]
	private float m_quick_interval_time = 0.1f;
	/// <summary>
	/// 連続入力回数が何回の時に、高速処理にするのか
	/// </summary>
	[SerializeField]
	private int m_normal_interval_count = 3;

	/// <summary>
	/// 連続入力回数がこの回数を超えると m_interval所定の回数分、 UPする
	/// </summary>
	[SerializeField]
	private int[] m_vary_up_interval_counts = new int[] { 1 };
	/// <summary>
	/// UP時に、　現在のUP回数　 × この値で、 UP回数を増やす
	/// </summary>
	[SerializeField]
	private int m_vary_up_magnification = 10;
	/// <summary>
	/// m_vary_up_intervalで指定した連続入力回数を指定した回数と見て、 UP回数をm_vary_up_magnification倍して行っているが、 この値以上の時、行わない
	/// </summary>
	[SerializeField]
	private int m_vary_up_max_count;

	// 加算時の値をUP回数によって変化させている(加減速処理のイメージ)
	private int m_vary_count = 1;
	//　現在入力中かどうか
	private int m_input;
	/// <summary>
	/// 入力が途切れたか判断するための変数
	/// </summary>
	private float m_rest_time;
	/// <summary>
	/// 何回入力が連続して行われたか
	/// </summary>
	private int m_continuity_input_count;
	/// <summary>
	/// 入力　になったら増加する回数
	/// </summary>
	private int m_vary_up_count;
	/// <summary>
	/// 加算量が増加する連続入力回数
	/// </summary>
	private int m_vary_up_interval_count;
	/// <summary>
	/// 外部から受け取る情報を渡すためのコールバック
	/// </summary>
	private Action<int> m_call_back = null;

	/// <summary>
	///  増減変更値を設定
	/// </summary>
	public int interval {
		// Only stores the step. Start, and Update while nothing is held, copy it into
		// m_vary_count, and button states are not refreshed until the value or a limit next
		// changes.
		set {
			m_interval = value;
		}
	}

	/// <summary>
	/// 最小値を設定
	/// </summary>
	public int min {
		set {
			m_min = value;
			// Refreshes the buttons against the new limit without moving the current value, then
			// reports that unchanged value to the callback.
			CheckNowValue();
			if (m_call_back != null) {
				m_call_back(m_now_value);
			}
		}
	}

	/// <summary>
	/// 最大値を設定
	/// </summary>
	public int max {
		set {
			m_max = value;
			CheckNowValue();
			if (m_call_back != null) {
				m_call_back(m_now_value);
			}
		}
	}

	/// <summary>
	/// 現在の値を表す
	/// </summary>
	public int now_value {
		get {
			return m_now_value;
		}
		set {
			// The value is stored as given. CheckNowValue only disables whichever button would
			// move it further.
			m_now_value = value;
			CheckNowValue();
			if (m_call_back != null) {
				m_call_back(m_now_value);
			}
		}
	}

	/// <summary>
	/// コールバック登録
	/// </summary>
	public Action<int> call_back {
		set {
			m_call_back = value;
		}
	}

	private void Start() {
		// 最初の状態は増加値は初期設定の固定値にしておく
		m_vary_count = m_interval;

		// 初めは少ない時間で連続入力が出来るようにしておく
		m_rest_time = 0.0001f;

		// An unset or empty threshold list becomes {1}, so index 0 can always be read here and in
		// Update's reset.
		if (m_vary_up_interval_counts == null || m_vary_up_interval_counts.Length == 0) {
			m_vary_up_interval_counts = new int[] { 1 };
		}
		m_vary_up_interval_count = m_vary_up_interval_counts[0];
		// 現在の値確認
		CheckNowValue();
	}

	private void Update() {

		// 入力を検知している時は、 次の処理までの残り時間を減らす
		if (m_input != 0) {
			m_rest_time -= Time.deltaTime;

			// The tiny starting wait makes the first step land on the first frame after a press.
			// With the defaults, the wait after steps 1 and 2 is 0.2 s, and from step 3 on it is
			// 0.1 s.
			if (m_rest_time <= 0f) {
				++m_continuity_input_count;

				// 入力方向に応じて処理を行う
				if (m_input < 0) {
					CountDown();
				} else if (m_input > 0) {
					CountUp();
				}

				// ある程度連続して押された場合は、 カウントアップ数を上げる
				if (m_vary_up_count < m_vary_up_max_count) {
					if (m_continuity_input_count >= m_vary_up_interval_count) {
						++m_vary_up_count;
						if (m_vary_up_interval_counts.Length > m_vary_up_count) {
							m_vary_up_interval_count += m_vary_up_interval_counts[m_vary_up_count];
						} else {
							// Past the end of the list, the last increment repeats.
							m_vary_up_interval_count += m_vary_up_interval_counts[m_vary_up_interval_counts.Length - 1];
						}
						if (m_vary_up_interval_counts.Length > m_vary_up_count) {
							m_vary_count *= m_vary_up_magnification;
						}
					}
				}

				// 連続入力回数に応じて、 次の処理までの時間を設定
				if (m_continuity_input_count < m_normal_interval_count) {
					m_rest_time = m_normal_interval_time;
				} else {
					m_rest_time = m_quick_interval_time;
				}
			}
		} else {
			// 入力がなくなったら各値を戻しておく
			m_vary_count = m_interval;
			// While nothing is held, every frame resets the step size, step count, acceleration
			// level and threshold, and it restores the near-zero wait.
			m_continuity_input_count = 0;
			m_vary_up_count = 0;
			m_vary_up_interval_count = m_vary_up_interval_counts[0];
			m_rest_time = 0.0001f;
		}
	}

	/// <summary>
	/// UI入力検知
	/// </summary>
	public override void OnChildPress(GameObject component, bool isPressed) {
		// Only the first pressed button is latched. Pressing the other one is ignored, and
		// releasing either button clears the input.
		if (m_input == 0) {
			if (isPressed) {
				if (component == m_up_button.gameObject) {
					m_input = 1;
				} else if (component == m_down_button.gameObject) {
					m_input = -1;
				}
			}
		} else {
			if (!isPressed) {
				if (component == m_up_button.gameObject) {
					m_input = 0;
				} else if (component == m_down_button.gameObject) {
					m_input = 0;
				}
			}
		}
	}

	/// <summary>
	/// フォーカスしたボタンを登録する
	/// </summary>
	public GameObject[] GetFocusObjects() {
		GameObject[] ret_objs = new GameObject[] { m_up_button.gameObject, m_down_button.gameObject };
		return ret_objs;
	}

	/// <summary>
	/// フォーカスしたボタンの倍率を下げ、 増加させる
	/// </summary>
	private void CountUp() {
		// max を超える場合は加算させない
		if (m_now_value + m_vary_count <= m_max) {
			m_now_value += m_vary_count;
			CheckNowValue();

			if (m_call_back != null) {
				m_call_back(m_now_value);
			}
		} else if (m_now_value + m_interval <= m_max) {
			// 増加量が大きすぎる場合は、 増加量を倍率分下げてやり直す
			if (m_vary_count > m_interval && m_vary_up_magnification > 1) {
				// Example: value 95, max 99, step 10 and interval 1 give 105, which is too high,
				// while 96 fits. The step drops to 1 and the retry gives 96. The smaller step is
				// kept for later steps.
				m_vary_count /= m_vary_up_magnification;
				CountUp();
			}
		}
	}

	/// <summary>
	/// フォーカスしたボタンの倍率を下げ、 減少させる
	/// </summary>
	private void CountDown() {
		// min を超える場合は減算させない
		if (m_now_value - m_vary_count >= m_min) {
			m_now_value -= m_vary_count;
			CheckNowValue();

			if (m_call_back != null) {
				m_call_back(m_now_value);
			}
		} else if (m_now_value - m_interval >= m_min) {
			// 減少量が大きすぎる場合は、 減少量を倍率分下げてやり直す
			if (m_vary_count > m_interval && m_vary_up_magnification > 1) {
				// Mirrors CountUp, checking against m_min.
				m_vary_count /= m_vary_up_magnification;
				CountDown();
			}
		}
	}

	/// <summary>
	/// 現在の値に応じて、 ボタンの有効無効を切り替える
	/// </summary>
	private void CheckNowValue() {
		bool up_button_flag = true;
		bool down_button_flag = false;

		// Up is disabled when one interval would pass max. Down is enabled only when one interval
		// stays at or above min.
		if (m_now_value + m_interval > m_max) {
			up_button_flag = false;
		}
		if (m_now_value - m_interval >= m_min) {
			down_button_flag = true;
		}

		// 上ボタンframe対応
		m_up_button.isEnabled = up_button_flag;
		var up_label = m_up_button.GetComponentInChildren<UILabel>();
		if (up_label != null) {
			up_label.color = up_button_flag ? Color.white : Color.gray;
		}

		// 下ボタンframe対応
		m_down_button.isEnabled = down_button_flag;
		var down_label = m_down_button.GetComponentInChildren<UILabel>();
		if (down_label != null) {
			down_label.color = down_button_flag ? Color.white : Color.gray;
		}
	}
}
