/*
 * Picks a minimap icon's sprite, atlas, colour, draw depth and scale from an icon kind. Awake
 * caches the sprite and the starting scale and sets the kind to NONE. ChangeSprite then applies a
 * kind only when it differs from the stored one. The string-based methods change the sprite by
 * name instead, and ConvertIconKind maps a monster's byte icon type to a kind.
 */
using UnityEngine;

/**
<summary>
- 미니맵 아이콘 종류 enum에 /TD/기획 문서/미니맵 아이콘 종류 명세 참고
</summary>
*/
public class MiniMapIcon : MonoBehaviour
{
	static readonly Color WHITE_COLOR = new Color(255f, 255f, 255f, 255f);
	static readonly Color MOB_SECOND_COLOR = new Color32(255, 192, 192, 255);
	static readonly Color PV_RED_COLOR = new Color32(255, 0, 0, 255);
	static readonly Color PV_BLUE_COLOR = new Color32(0, 0, 255, 255);
	static readonly Color FRIEND_COLOR = new Color32(255, 118, 229, 255);
	static readonly Color GUILD_MEMEBER_COLOR = new Color32(76, 154, 255, 255);

	/// <summary>
	/// These are assigned straight to localScale, so each Vector2 becomes a Vector3 with z set to
	/// 0.
	/// </summary>
	public static readonly Vector2 BIG_SCALE = new Vector2(30, 30);
	public static readonly Vector2 NORMAL_SCALE = new Vector2(12, 12);
	public static readonly Vector2 CORE_R_SCALE = new Vector2(20, 20);

#region Members

	public enum IconKind
	{
		ME,				// 나
		MOB,			// 몬스터
		MOB_BOSS,		// 보스 몬스터
		OPC,			// 비전투형 엔피시
		PARTY,			// 파티원
		PORTAL,			// 포탈
		NPC,		// 엔피시
		MOB_SECOND,		// 몬스터(약몹)
		MOB_BOSS_SECOND,// 보스 몬스터 (약몹)
		PvBLUE,			// PvP 블루
		PvRED,			// PvP 레드	
		FLAG_RED,		// 레드 팀 깃발
		FLAG_BLUE,		// 블루 팀 깃발
		FLAG_GREEN,		// 그린 팀 깃발
		FRIEND,			// 친구
		GUILD_MEMBER,	// 길드원
		WVW_BOSS,		// WvW 유적진 보스
		MOB_R,		//얼음 몹
		CORE,		//코어
		SUMMON,		// 짐 소환물
		NONE = 99
	}

	/// <summary>
	/// These values go into m_Sprite.depth, where the player marker gets the highest value and
	/// portals the lowest, so the player icon is drawn above the others where they overlap.
	/// </summary>
	public enum DEPTH_TYPE
	{
		PORTAL = 1,
		FIELD_OBJECT = 2,
		NPC = 3,
		SUMMON = 4,
		MOB = 5,
		MOB_BOSS = 6,
		OPC = 7,
		PARTY_OPC = 8,
		CAMERA = 9,
		PLAYER = 10,
	}

	/// <summary>
	/// 현재 전장 팀 정보
	/// </summary>    
	WvWPrepareWindow.eGroupKind wvwTeamType;

	[SerializeField] UIAtlas mainAtlas;
	[SerializeField] UIAtlas subAtlas;

	private UISlicedSprite m_Sprite;    // 이미지
	private SeatNo m_SeatNo;    // 나인 경우는 SeatNo가 없어서 필요함
	/// <summary>
	/// Starts as NONE, so the first ChangeSprite with any real kind is applied; ChangeSprite
	/// compares against it to skip repeats.
	/// </summary>
	private IconKind m_Kind;    // 아이콘 종류
	/// <summary>
	/// Scale the object had at Awake, which MOB_BOSS_SECOND restores instead of using a fixed size.
	/// </summary>
	private Vector3 m_StartScale;   // 시작 스케일
#endregion
#region Properties
	/// <summary>
	/// Read only when ChangeSprite applies WVW_BOSS, so set it before that call, because a later
	/// team change on its own does not redraw the icon.
	/// </summary>
	public WvWPrepareWindow.eGroupKind WvWTeamType
	{
		get { return wvwTeamType; }
		set
		{
			wvwTeamType = value;
		}
	}

	public SeatNo SeatNo
	{
		get { return m_SeatNo; }
		set { m_SeatNo = value; }
	}

	public UISprite Sprite { get { return m_Sprite; } }

	public IconKind Kind
	{
		get { return m_Kind; }
	}
#endregion
	void Awake()
	{
		m_Sprite = gameObject.GetComponent<UISlicedSprite>();
		m_SeatNo = 0;
		m_StartScale = transform.localScale;
		m_Kind = IconKind.NONE;
	}

	// 생성자보다는 오브젝트 풀을 위해서 Start에.
	void Start()
	{
		// Z는 전혀 쓸 일이 없다. 보통 다 해제하고 시작한다.
		Vector3 posi = transform.localPosition;
		posi.z = 0f;
		transform.localPosition = posi;
	}

	/**
	 * Sprite 가져오는 시간이 타이밍에 맞지 않아서 바로 받아와서 사용할 수 있도록 만든 함수 Start에서 실행하시오
	*/
	public void GetSprite()
	{
		m_Sprite = gameObject.GetComponent<UISlicedSprite>();
	}

	/// <summary>
	/// Does anything only when the kind differs from the stored one. It then resets colour to white
	/// and atlas to mainAtlas, so an earlier kind's tint or sub-atlas never carries over, and each
	/// case sets its own name, depth, scale and, for tinted kinds, colour. Example: PvRED gives the
	/// shared PvP sprite, a red tint, NORMAL_SCALE and OPC depth 7. NONE has no case, so only the
	/// white/main-atlas reset happens.
	/// </summary>
	public void ChangeSprite(IconKind in_Kind)
	{
		if (in_Kind == m_Kind) return;

		m_Kind = in_Kind;
		m_Sprite.color = WHITE_COLOR;
		m_Sprite.atlas = mainAtlas;

		switch (in_Kind)
		{
			case IconKind.MOB:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_NORMALICON;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB;
				break;
			case IconKind.MOB_BOSS:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_BOSSICON;
				transform.localScale = BIG_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB_BOSS;
				break;
			case IconKind.OPC:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_OPCICON;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.OPC;
				break;
			case IconKind.PARTY:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_PARTYICON;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.PARTY_OPC;
				break;
			case IconKind.PORTAL:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_PORTAL;
				transform.localScale = BIG_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.PORTAL;
				break;
			case IconKind.NPC:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_NORMAL;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.NPC;
				break;
			case IconKind.MOB_SECOND:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_NORMALICON;
				m_Sprite.color = MOB_SECOND_COLOR;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB;
				break;
			case IconKind.MOB_BOSS_SECOND:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_BOSSICON_SECOND;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB;
				transform.localScale = m_StartScale;
				break;

			case IconKind.PvBLUE:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_PVP;
				m_Sprite.color = PV_BLUE_COLOR;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.OPC;
				break;
			case IconKind.PvRED:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_PVP;
				m_Sprite.color = PV_RED_COLOR;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.OPC;
				break;
			case IconKind.FLAG_RED:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_FLAG_RED;
				transform.localScale = BIG_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB_BOSS;
				break;
			case IconKind.FLAG_BLUE:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_FLAG_BLUE;
				transform.localScale = BIG_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB_BOSS;
				break;
			case IconKind.FLAG_GREEN:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_FLAG_GREEN;
				transform.localScale = BIG_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB_BOSS;
				break;
			case IconKind.FRIEND:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_FRIEND;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.PARTY_OPC;
				m_Sprite.color = FRIEND_COLOR;
				break;			
			case IconKind.GUILD_MEMBER:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_FRIEND_GUILD;
				m_Sprite.depth = (int)DEPTH_TYPE.PARTY_OPC;
				m_Sprite.color = GUILD_MEMEBER_COLOR;
				transform.localScale = NORMAL_SCALE;
				break;
			case IconKind.WVW_BOSS:
				// Red, Blue and Green use sprites from subAtlas, while any other team value keeps
				// mainAtlas with a plain mob sprite; every team value gets boss depth and
				// BIG_SCALE.
				WvWPrepareWindow.eGroupKind GroupKind = WvWTeamType;
				switch (GroupKind)
				{
					case WvWPrepareWindow.eGroupKind.Red:
						m_Sprite.atlas = subAtlas;
						m_Sprite.spriteName = "Map_WebRuinListBoss";
						break;
					case WvWPrepareWindow.eGroupKind.Blue:
						m_Sprite.atlas = subAtlas;
						m_Sprite.spriteName = "Map_WebRuinListBoss2";
						break;
					case WvWPrepareWindow.eGroupKind.Green:
						m_Sprite.atlas = subAtlas;
						m_Sprite.spriteName = "Map_WebRuinListBoss3";
						break;
					default:
						m_Sprite.spriteName = "Map_NormalMob";
						break;
				}
				m_Sprite.depth = (int)DEPTH_TYPE.MOB_BOSS;
				transform.localScale = BIG_SCALE;
				break;
			case IconKind.MOB_R:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_NORMAL;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB;
				transform.localScale = CORE_R_SCALE;
				break;
			case IconKind.CORE:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_MAGICSTATION;
				m_Sprite.depth = (int)DEPTH_TYPE.MOB;
				transform.localScale = CORE_R_SCALE;
				break;

			case IconKind.SUMMON:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_SUMMON;
				transform.localScale = NORMAL_SCALE;
				m_Sprite.depth = (int)DEPTH_TYPE.SUMMON;
				break;

			// No scale is set here, so the marker keeps whatever scale it already has.
			case IconKind.ME:
				m_Sprite.spriteName = ICONATLASDEF.MapNPC_MYPOSITION;
				m_Sprite.depth = (int)DEPTH_TYPE.PLAYER;
				break;
		}
	}

	/**
	 * NPC 이미지를 바로 바꾸기 위한 함수
	*/
	public void ChangeNpcSprite(string path)
	{
		// Compares by sprite name, not kind, and never updates m_Kind, atlas or colour, so a later
		// ChangeSprite with the kind still stored returns at once without restoring that kind's
		// look.
		if (m_Sprite.spriteName != path)
		{
			transform.localScale = BIG_SCALE;
			m_Sprite.depth = (int)DEPTH_TYPE.NPC;
			m_Sprite.spriteName = path;
		}
	}

	public void ChangeSprite(string icon_name, int depth, Vector2 scale)
	{
		// Depth and scale change only together with a new name, so a call with the same name but
		// another depth or scale does nothing; m_Kind stays as it was.
		if (m_Sprite.spriteName != icon_name)
		{
			m_Sprite.spriteName = icon_name;
			m_Sprite.depth = depth;
			transform.localScale = scale;
		}
	}

	/// <summary>
	/// The byte is cast straight to Monster.IconType; for example the CORE value maps to
	/// IconKind.CORE, while any value without a case, including unknown numbers, falls back to MOB.
	/// </summary>
	public static IconKind ConvertIconKind(byte icon)
	{
		Monster.IconType icon_type = (Monster.IconType)icon;

		switch (icon_type)
		{
			case Monster.IconType.NORMAL:
				return IconKind.MOB;
			case Monster.IconType.BOSS:
				return IconKind.MOB_BOSS;
			case Monster.IconType.TCHAOS:
				return IconKind.MOB_R;
			case Monster.IconType.CORE:
				return IconKind.CORE;
			default:
				return IconKind.MOB;
		}
	}
}
