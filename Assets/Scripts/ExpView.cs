/*
 * Queues floating experience texts and animates them one label at a time. AddExpDisp only records
 * a text and a world position. Update turns each pending entry into a UILabel, keeps it invisible
 * for 0.2 seconds, then for one second follows the world point on screen while rising 100 UI units
 * and fading, and finally destroys it.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 通過経験値表示.
/// </summary>
public class ExpView : MonoBehaviour
{
	/// <summary>
	/// 表示文字列.
	/// </summary>
	private class DispString
	{
		public UILabel m_Label = null;							//!< ラベル.
		public float m_Timer = 0.0f;							//!< タイマー.
		public Vector3 m_Pos = Vector3.zero;					//!< 位置.
		/// <summary>
		/// -1 means no label has been made yet, 0 is the hidden delay, and 1 is the rising phase;
		/// new entries start at -1 from this initializer.
		/// </summary>
		public int m_State = -1;								//!< 状態.
		public string m_Text = string.Empty;					//!< 表示テキスト.
	}

	public static ExpView Instance { get; private set; }				//!< インスタンス.

	private List<DispString> m_DispStringList = new List<DispString>();	//!< 表示文字列リスト.

	/// <summary>
	/// Start.
	/// </summary>
	void Start()
	{
		if( Instance == null ) Instance = this;
	}

	/// <summary>
	/// Update.
	/// </summary>
	void Update()
	{
		float delTime = Time.deltaTime;
		int startIndex = -1;

		// Walking backwards lets finished entries be removed with RemoveAt without skipping the
		// rest, and startIndex limits label creation to one entry per frame.
		for( int i = m_DispStringList.Count - 1; i >= 0; i-- ) {
			DispString disp = m_DispStringList[i];

			switch( disp.m_State ) {
			case -1://開始待ち.
				if( startIndex >= 0 ) break;

				UILabel label = UIUtil.CreateTextLabel( GameSystemBase.AnchorBottomLeft.gameObject );
				label.name = "ExpLabel";
				disp.m_Label = label;
				label.transform.localScale = new Vector3( 24.0f, 24.0f, 1.0f );
				label.text = disp.m_Text;
				label.effectStyle = UILabel.Effect.Outline;
				// Fully transparent, so the label stays hidden while the entry is in the delay
				// state.
				label.color = new Color( 0.0f, 0.0f, 0.0f, 0.0f );
				label.effectColor = new Color( 0.3f, 0.3f, 0.3f, 1.0f );

				disp.m_State = 0;
				startIndex = i;
				break;
			case 0:	//待機.
				disp.m_Timer += delTime;
				if( disp.m_Timer >= 0.2f ) {
					disp.m_Timer = 0.0f;
					disp.m_State = 1;
				}
				break;
			case 1:	//移動.
				Camera cam = Camera.main;

				Vector3 pos = ( cam != null ) ? cam.WorldToScreenPoint( disp.m_Pos ) : Vector3.zero;
				// With no main camera, or with the point behind the camera (z <= 0), the label is
				// hidden but its timer keeps running.
				if( pos.z <= 0.0f ) {
					disp.m_Label.gameObject.SetActive( false );
				} else {
					disp.m_Label.gameObject.SetActive( true );

					float rate = disp.m_Timer / 1.0f;

					//フェードアウト.
					Color col = Color.white;
					// Alpha stays at 1.0 until rate reaches 0.8, then falls linearly to 0.1 at
					// rate 1.0; at rate 0.9 it is (1 - 0.5) * 0.9 + 0.1 = 0.55.
					col.a = ( 1.0f - Mathf.Max( 0.0f, rate - 0.8f ) / ( 1.0f - 0.8f ) ) * 0.9f + 0.1f;

					disp.m_Label.color = col;

					//移動.
					pos = GameSystemBase.GetPositionOnUIRoot( pos );
					pos.y += rate * 100.0f;

					disp.m_Label.transform.localPosition = pos;
				}

				disp.m_Timer += delTime;
				if( disp.m_Timer >= 1.0f ) {
					Destroy( disp.m_Label.gameObject );
					m_DispStringList.RemoveAt( i );
				}
				break;
			}
		}
	}

	/// <summary>
	/// 経験値表示を追加.
	/// </summary>
	public void AddExpDisp( string _text, Vector3 _pos )
	{
		DispString disp = new DispString();
		disp.m_Label = null;
		disp.m_Timer = 0.0f;
		disp.m_Pos = _pos;
		disp.m_Text = _text;

		m_DispStringList.Add( disp );
	}
}
