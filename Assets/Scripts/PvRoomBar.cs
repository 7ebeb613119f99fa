using UnityEngine;

/// <summary>
/// PVPルームバー.
/// </summary>
public class PvRoomBar : MonoBehaviour {

	/// <summary>
	/// バー画像の色.
	/// </summary>
	public enum BarColor{
		NORMAL,
		SELECT,
	}

	/// <summary>
	/// 選択バーのスプライト.
	/// </summary>
	private readonly string SELECT_SPRITE = "commonWindow2_2353";
	
	/// <summary>
	/// 通常バーのスプライト.
	/// </summary>
	private readonly string NORMAL_SPRITE = "btn_01_2261";

	/// <summary>
	/// 選択バーの色
	/// </summary>
	private readonly Color32 SELECT_COLOR = new Color32( 0x54, 0xff, 0x00, 0x50 );
	
	/// <summary>
	/// 未選択の色
	/// </summary>
	private readonly Color32 NORMAL_COLOR = Color.white;

	/// <summary>
	/// ルーム名表示用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_Label = null;

	/// <summary>
	/// ルーム名表示用のラベル.
	/// </summary>
	public UILabel Label{
		get{ return m_Label; }
		set{ m_Label = value; }
	}
	
	/// <summary>
	/// バーの背景画像.
	/// </summary>
	[SerializeField]
	private UISlicedSprite m_BackSprite = null;

	/// <summary>
	/// バーの当たり判定用コライダ.
	/// </summary>
	[SerializeField]
	private BoxCollider m_Collision = null;

	/// <summary>
	/// パスワードありの状態を表す画像.
	/// </summary>
	[SerializeField]
	private UISlicedSprite m_KeySprite = null;

	/// <summary>
	/// バーのインデックス.
	/// </summary>
	private int m_BarNo = 0;
	
	/// <summary>
	/// バーのインデックス.
	/// </summary>
	public int BarNo
	{
		get{ return m_BarNo; }
		set{ m_BarNo = value; }
	}

	/// <summary>
	/// バーのインスタンスが対象としているRoomID
	/// </summary>
	private long m_RoomID = -1;

	/// <summary>
	/// バーのインスタンスが対象としているRoomID
	/// </summary>
	public long RoomID
	{
		get{ return m_RoomID; }
		set{ m_RoomID = value; }
	}

	/// <summary>
	/// コライダ位置のオフセット.
	/// </summary>
	private Vector2 m_ColOffPos = Vector2.zero;

	/// <summary>
	/// コライダ位置のオフセット.
	/// </summary>
	public Vector2 ColOffPos
	{
		get{ return m_ColOffPos; }
		set{ m_ColOffPos = value; }
	}

	/// <summary>
	/// 特設ルールありのルームかどうか.
	/// </summary>
	private bool m_IsNonRuleBar = false;

	/// <summary>
	/// 特設ルールありのルームかどうか.
	/// </summary>
	public bool IsNonRuleBar
	{
		get{ return m_IsNonRuleBar; }
		set
		{
			m_IsNonRuleBar = value;
			if( m_IsNonRuleBar )
			{
				// Setting true replaces the room name with fixed text from the manager's
				// dictionary. Setting false leaves the label as it is, so the caller must write
				// the name back itself.
				m_Label.text = PvRoomWindowManager.inst.m_TextDict[22];
			}
		}
	}

	/// <summary>
	/// ドラッグパネル.
	/// </summary>
	private UIDraggablePanel m_DragPanel = null;

	/// <summary>
	/// 鍵ありのルームかどうか.
	/// </summary>
	private bool m_IsSetKey = false;

	/// <summary>
	/// 鍵ありのルームかどうか.
	/// </summary>
	public bool IsSetKey
	{
		get{ return m_IsSetKey; }
		set
		{
			m_IsSetKey = value;
			// The key icon follows the flag at once, even while the bar is inactive.
			m_KeySprite.gameObject.SetActive( value );
		}
	}

	/// <summary>
	/// Awake.
	/// </summary>
	void Awake()
	{
		// 鍵はなし表示.
		m_IsSetKey = false;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// バーの色切り替え.
	/// </summary>
	public void ColorChange( BarColor color )
	{
		// A value outside the enum leaves both the sprite and the colour unchanged.
		switch( color )
		{
		case BarColor.NORMAL:
			m_BackSprite.color = NORMAL_COLOR;
			m_BackSprite.spriteName = NORMAL_SPRITE;
			break;
		case BarColor.SELECT:
			// SELECT swaps in another sprite and tints it translucent green (alpha 0x50 of 0xff).
			// NORMAL uses white, which shows the sprite's own colours.
			m_BackSprite.color = SELECT_COLOR;
			m_BackSprite.spriteName = SELECT_SPRITE;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		// 鍵表示切り替え.
		if( m_IsSetKey )
		{
			// Awake clears only the field, so the icon keeps its scene state until the IsSetKey
			// setter or this enable step applies the flag.
			m_KeySprite.gameObject.SetActive( true );
		}
		else
		{
			m_KeySprite.gameObject.SetActive( false );
		}
	}
}
