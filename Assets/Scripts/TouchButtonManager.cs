/*
 * Holds static touch-button and analog-stick state shared by all callers. During a frame SetNow
 * accumulates held buttons; ButtonRefresh then compares them with the previous frame to derive on,
 * off and press bits and clears now, so On, Off and Press report the last refresh.
 */
using UnityEngine;

public class TouchButtonManager : MonoBehaviour {

	/// <summary>
	/// Bit n marks the button whose enum value is n.
	/// </summary>
	private static uint[] button_bitmasks = new uint[] {
		(uint)1 << (int)ButtonType.ShortCutChange,
		(uint)1 << (int)ButtonType.ShortCut1,
		(uint)1 << (int)ButtonType.ShortCut2,
		(uint)1 << (int)ButtonType.ShortCut3,
		(uint)1 << (int)ButtonType.ShortCut4,
		(uint)1 << (int)ButtonType.ShortCut5,
		(uint)1 << (int)ButtonType.ShortCut6
	};
	public enum ButtonType {
		ShortCutChange,
		ShortCut1,
		ShortCut2,
		ShortCut3,
		ShortCut4,
		ShortCut5,
		ShortCut6,
	}

	public enum StyckTipe {
		Styck0,
		Styck1,
		Styck2,
		MAX
	}

	private struct ButtonSwitch
	{
		public uint on;    //　ボタンが押された
		public uint off;   //　ボタンが離された
		public uint press; //　ボタンが押されている間
		public uint now;   //　今フレームのボタン入力状態
		public uint before; //　前フレームのボタン入力状態
	}

	private static ButtonSwitch m_Button;
	//ボタンが操作中かを調べる
	public static bool On(ButtonType inNo) {
		return ((m_Button.on & button_bitmasks[(int)inNo]) != 0);
	}

	//ボタンが操作中かを調べる
	public static bool Off(ButtonType inNo) {
		return ((m_Button.off & button_bitmasks[(int)inNo]) != 0);
	}

	//ボタンが操作中かを調べる
	public static bool Press(ButtonType inNo) {
		return ((m_Button.press & button_bitmasks[(int)inNo]) != 0);
	}
	/// <summary>
	/// OR keeps earlier buttons set this frame.
	/// </summary>
	public static void SetNow(ButtonType inNo) {
		m_Button.now |= button_bitmasks[(int)inNo];
	}

	static Vector2[] m_analog = new Vector2[(int)StyckTipe.MAX];
	public static void SetAnalogData(int index,Vector2 v2)
	{
		// Indices at MAX or above are ignored; GetAnalogData returns zero for them.
		if (index < (int)StyckTipe.MAX)
		{
			m_analog[index] = v2;
		}
	}
	public static Vector2 GetAnalogData(int index)
	{
		Vector2 rc = Vector2.zero;
		if (index < (int)StyckTipe.MAX)
		{
			rc = m_analog[index];
		}
		return rc;
	}

	public static void Reset () {
		m_Button.on = 0;
		m_Button.off = 0;
		m_Button.press = 0;
		m_Button.now = 0;
		m_Button.before = 0;
		for (int i = 0; i < (int)StyckTipe.MAX ; i++)
		{
			m_analog[i] = Vector2.zero;
		}		
	}
		
	public static void ButtonRefresh () {
		// Example: before 011 and now 110 give press 010, off 001 (released) and on 100 (newly
		// pressed).
		m_Button.press = m_Button.before & m_Button .now;
		m_Button.off = m_Button.before ^ m_Button.press;
		m_Button.on = m_Button.now ^ m_Button.press;
		m_Button.before = m_Button.now;
		// A button must be set again each frame to stay pressed.
		m_Button.now = 0;
	}
	public static void AnalogRefresh(int index)
	{
		if (index < (int)StyckTipe.MAX)
		{
			m_analog [index] = Vector2.zero;
		}
	}
}
