/*
 * Represents one field portal: the Init overloads store where it leads, its lock look, its
 * collision distance and the quests that gate it, and UnlockCheck later decides whether it is
 * unlocked and picks the matching effect. Each frame, Update places a name label over the portal
 * in UI space and hides it when it is off screen, behind the camera or farther than DISP_DISTANCE
 * on the XZ plane. A portal with a display end time is handed to the portal manager's Remove once
 * server time passes that time. Effects are parented to the portal, while the label lives under
 * the UI root and is destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using System;
using Avabel.AutoGuide;
using UnityEngine.AI;

/// <summary>
/// ポータルコントローラ
/// </summary>
public class PortalController : MonoBehaviour
{
	/// <summary>
	/// ポータル種別
	/// </summary>
	public enum PortalType {
		/// <summary>
		/// 通常
		/// </summary>
		NORMAL = 0,
		/// <summary>
		/// マイタワー
		/// </summary>
		MYTOWER,
		/// <summary>
		/// 進化
		/// </summary>
		EVOLUTION,
		/// <summary>
		/// 指定
		/// </summary>
		QUEST_MAP,
		/// <summary>
		/// チャレンジ
		/// </summary>
		CHALLENGE,
		/// <summary>
		/// グレイド
		/// </summary>
		GRAID_QUEST_NEXT,
		/// <summary>
		/// ユーザー討伐
		/// </summary>
		USER_RAID,
		/// <summary>
		/// その他
		/// </summary>
		ETC,
		/// <summary>
		/// FIELD shares the value 0 with NORMAL, so a portal set to either compares equal to both.
		/// </summary>
		FIELD = NORMAL,
	};

	//	ポータルの種類は?
	private PortalType m_portalType;
	//	どのフィールドへ
	private int m_toFieldNo;
	//	そのフィールドのどの出入り口か
	private int m_toEntransNo;
	//	ポータルの状態
	private PortalLooksType m_locksType;
	//	あたり判断基準
	private float m_collidedDist;
	//	ID
	private int m_portal_id;
	//	解放クエストID
	private int UnlockQuestID1;
	/// <summary>
	/// Both quest IDs are set only by Init, and UnlockCheck reads them to decide whether a quest
	/// check is needed.
	/// </summary>
	private int UnlockQuestID2;

	//	時空の塔のフロアID
	protected int toFloorId;
	
	//	名前表示
	protected UILabel m_Text;
	//	表示オブジェクト
	protected GameObject m_effectObject;
	//	解放済みフラグ
	protected bool m_unlockPortal;

	//	次遷移先のクエストID
	protected int m_NextQuestID;
	//	ユーザイベントID
	protected int m_UserRaidUID;

	//	ミニマップ表示設定
	private bool m_IsMinimapEnable = true;

	//	解放グラフィック
	protected string m_releaseEffFileName = string.Empty;
	//	未解放グラフィック
	protected string m_noReleaseEffFileName = string.Empty;

	//	終了時刻
	protected DateTime m_dispEndDate = new DateTime();

	/// <summary>
	/// ポータル種別
	/// </summary>
	public PortalType portalType {
		get { return( m_portalType ); }
	}
	/// <summary>
	/// 値取得：どのフィールドへ
	/// </summary>
	public int toFieldNo {
		get { return( m_toFieldNo ); }
	}
	/// <summary>
	/// 値取得：そのフィールドのどの出入り口か
	/// </summary>
	public int toEntransNo {
		get { return( m_toEntransNo ); }
	}
	/// <summary>
	/// 値取得：ポータルの状態
	/// </summary>
	public PortalLooksType locksType {
		get { return( m_locksType ); }
	}
	/// <summary>
	/// 値取得：あたり判断基準
	/// </summary>
	public float collidedDist {
		get { return( m_collidedDist ); }
	}
	/// <summary>
	/// 値取得：ポータルID
	/// </summary>
	public int portal_id {
		set { m_portal_id = value; }
		get { return( m_portal_id ); }
	}
	/// <summary>
	/// データID：時空の塔のフロアID
	/// </summary>
	public virtual int ToFloorId {
		get { return( toFloorId ); }
		set { toFloorId = value; }
	}
	/// <summary>
	/// 解放したかどうか
	/// </summary>
	public bool UnlockPortal { get { return( m_unlockPortal ); } }
	/// <summary>
	/// ポジション
	/// </summary>
	public Vector3? sendPosition { get; set; } = null;
	/// <summary>
	/// 経路探索用の障害物
	/// </summary>
    public NavMeshObstacle navMeshObstacle { private set; get; }
    /// <summary>
    /// エフェクトオブジェクト
    /// </summary>
    public GameObject EffectObject {
        get { return m_effectObject; }
        set { m_effectObject = value; }
    }
	/// <summary>
	/// 次のクエストID
	/// </summary>
    public int NextQuestID {
        get { return m_NextQuestID; }
        set { m_NextQuestID = value; }
    }
	/// <summary>
	/// ユーザーRAIDイベントUID
	/// </summary>
    public int UserRaidUID {
        get { return m_UserRaidUID; }
        set { m_UserRaidUID = value; }
    }
    /// <summary>
    /// 終了時刻
    /// </summary>
    public DateTime DispEndDate {
        get { return( m_dispEndDate ); }
        set { m_dispEndDate = value; }
    }
	/// <summary>
	/// 終了時刻設定されているか
	/// </summary>
	public bool isSetDispEnd { get { return( m_dispEndDate.Ticks > 0 ); } }
	/// <summary>
	/// 表示可能距離
	/// </summary>
	protected virtual float DISP_DISTANCE { get { return( 15f ); } }

	/// <summary>
	/// This is the label's height above the portal in world units, and a new value set through
	/// DispNameTall takes effect on the next CalcTextPos.
	/// </summary>
	private float m_DispNameTall = 4f;

	public float DispNameTall {
		set {
			m_DispNameTall = value;
		}
	}

	/// <summary>
	/// ミニマップの表示切替
	/// </summary>
	public bool IsMinimapEnable
	{
		get { return m_IsMinimapEnable; }
		set { m_IsMinimapEnable = value; }
	}

	/// <summary>
	/// 更新
	/// </summary>
	protected virtual void Update() {
		if ( m_Text != null ) {
			// CalcTextPos runs first because it re-enables the label whenever it is on screen; the
			// distance check below can then still hide it.
			CalcTextPos();

			//===================
			//ポータルの名前表示を無効にするために距離計算を追加

			//プレイヤーのポジションと距離を比較する
			Vector3 playerPos = PlayerController.inst.transform.position;
			// Despite its name, this holds the portal's position.
			Vector3 Pdistance = this.transform.position;

			float distanceX = playerPos.x - Pdistance.x;
			float distanceZ = playerPos.z - Pdistance.z;

			// Only X and Z count, so a height difference never hides the label, and squared values
			// are compared to avoid a square root. With DISP_DISTANCE 15 the limit is 225; an
			// offset of (12, 9) gives 144 + 81 = 225, which is not greater, so the label stays
			// visible.
			float distance = ((distanceX) * (distanceX)) + ((distanceZ) * (distanceZ));

			//距離が離れたら非表示にする
			if(DISP_DISTANCE * DISP_DISTANCE  < distance ){
				m_Text.enabled = false;
			}
		}

		//	期限付きポータルの場合は終了時刻を過ぎたら削除
		if( isSetDispEnd ) {
			// A DateTime with zero ticks means no end time, and isSetDispEnd is false for it, so
			// only portals given a DispEndDate can expire.
			if( SceneManager.serverTimeManager.SeverTime > m_dispEndDate ) {
				//表示リストから削除
				SceneManager.portalManager.Remove( this );
            }
		}
	}

	/// <summary>
	/// 点オブジェクト揃える
	/// </summary>
	protected void CalcTextPos() {
		if (m_Text != null) {
			Vector3 worldPos = this.transform.position;
			worldPos.y += m_DispNameTall;
			// The z of the screen point is the depth in front of the camera, so z <= 0 means the
			// point is behind it.
			Vector3 playerCampos = Camera.main.WorldToScreenPoint( worldPos );

			Vector3 pos = GameSystemBase.GetPositionOnUIRoot( playerCampos );
			m_Text.transform.localPosition = pos;

			// Any point outside 0..UIRootWidth or 0..UIRootHeight on the UI root hides the label.
			if( playerCampos.z <= 0f ||
			    pos.x < 0f ||
			    pos.x >= GameSystemBase.UIRootWidth ||
			    pos.y < 0f ||
			    pos.y >= GameSystemBase.UIRootHeight ) {
				m_Text.enabled = false;
			} else {
				m_Text.enabled = true;
			}
        }
    }

	/// <summary>
	/// 名前表示
	/// </summary>
	public void SetText(string text) {
		// With null or empty text, no label is created and any existing text is kept.
		if ( string.IsNullOrEmpty( text ) ) {
			return;
		}

		if (m_Text == null) {
			AddTextLabel();
			// CreateTextLabel may return null, in which case no name is shown.
			if (m_Text == null) {
				return;
			}
		}
		m_Text.text = "【" + text;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="type">種別ポータル</param>
	/// <param name="toFldNo">飛ぶ先のフィールド番号</param>
	/// <param name="toEntNo">飛ぶ先の出入り口</param>
	/// <param name="locksType">ポータルの状態</param>
	public void Init(PortalType type, int toFldNo, int toEntNo, PortalLooksType locksType ) {
		// This short overload uses portal id 0 and leaves the send position null.
		Init( 0, type, toFldNo, toEntNo, locksType);
	}

	public void Init(int portalId, PortalType type, int toFldNo, int toEntNo, PortalLooksType locksType)
	{
		Init( portalId, type, toFldNo, toEntNo, locksType, null );
	}

	public void Init(int portalId, PortalType type, int toFldNo, int toEntNo, PortalLooksType locksType, Vector3? toPos)
	{
		this.portal_id = portalId;
		this.m_portalType = type;
		this.m_toFieldNo = toFldNo;
		this.m_toEntransNo = toEntNo;
		this.m_locksType = locksType;
		// This overload always uses a collision distance of 1.
		this.m_collidedDist = 1f;

		this.navMeshObstacle = AutoGuideUtils.SetPortalObstacle( this );


		//	遷移条件
		UnlockQuestID1 = 0;
		// Zero quest IDs make UnlockCheck treat the portal as unlocked without calling the server.
		UnlockQuestID2 = 0;

		// 移動座標
		this.sendPosition = toPos;

		// The portal is marked unlocked at once. The ten-argument overload skips this, so there
		// m_unlockPortal stays false until UnlockCheck runs.
		DispPortal( true );
	}

	/// <summary>
	/// This overload does not touch sendPosition and stores the two effect file names that
	/// UnlockCheck chooses between.
	/// </summary>
	public void Init( int portalId, PortalType type, int toFldNo, int toEntNo, PortalLooksType locksType, float dist, int unlock_quest_id1, int unlock_quest_id2,
		string rel_effFileName, string no_rel_effFileName)
	{
		this.portal_id = portalId;
		this.m_portalType = type;
		this.m_toFieldNo = toFldNo;
		this.m_toEntransNo = toEntNo;
		this.m_locksType = locksType;
		this.m_collidedDist = dist;
		
		this.navMeshObstacle = AutoGuideUtils.SetPortalObstacle( this );

		//	遷移条件
		UnlockQuestID1 = unlock_quest_id1;
		UnlockQuestID2 = unlock_quest_id2;
		
		//	解放グラフィック
		m_releaseEffFileName = rel_effFileName;
		//	未解放グラフィック
		m_noReleaseEffFileName = no_rel_effFileName;
	}

	/// <summary>
	/// クエストクリア条件開放確認
	/// </summary>
	/// <returns>確認処理終了</returns>
	public virtual IEnumerator UnlockCheck()
	{
		// The while loop acts as an if: when neither ID is positive, the portal is unlocked and
		// the coroutine ends at once.
		while (UnlockQuestID1 <= 0 && UnlockQuestID2 <= 0) {
			DispPortal(true);
			yield break;
		}

		// A result equal to 16 counts as unlocked and any other value as locked; the effect is
		// then chosen from the new state.
		Action<int> onNext = (_result) =>
		{
			//	クエストクリア済みなら解放状態
			DispPortal(_result == 16);

			//	解放効果に変更
			if (m_unlockPortal) {
				SetPortalEffect(m_releaseEffFileName);
			}
			else {
				SetPortalEffect(m_noReleaseEffFileName);
			}
		};
		// The coroutine waits until CommonApi.QuestClearCheckStart finishes, which hands the
		// result to onNext.
		yield return CommonApi.QuestClearCheckStart( onNext, UnlockQuestID1, UnlockQuestID2 );
	}

	/// <summary>
	/// ポータル解放
	/// </summary>
	protected void DispPortal( bool _b ) {
		m_unlockPortal = _b;

		// The object and its children are activated whatever _b is, so a locked portal stays
		// visible and only its effect differs.
		if( gameObject != null ) { CommonUtilBase.SetActiveRecursively(gameObject, true); 	}		
	}

    /// <summary>
    /// ポータルエフェクト生成
    /// </summary>
    public void SetPortalEffect( string eff_name ) {
        if (m_effectObject != null) {
			// The old effect is destroyed first so that at most one effect hangs under the portal.
			Destroy( m_effectObject );
		}

		AttachEffect( EffectManager.GetPortalObject( eff_name ) );
	}

	public void SetPortalEffectToPath( string path )
	{
		if (m_effectObject != null) {
			Destroy( m_effectObject );
		}
		// As in SetPortalEffect, a failed lookup leaves the portal with no effect.
		AttachEffect( EffectManager.GetPortalObjectToPath( path ) );
	}

	private void AttachEffect( GameObject effect ) {
		if (effect == null) {
			return;
		}
		m_effectObject = effect;
		// Parenting with a zero local position centres the effect on the portal, and the effect
		// moves and is destroyed with it.
		m_effectObject.transform.parent = transform;
		m_effectObject.transform.localPosition = Vector3.zero;
	}
	/// <summary>
	/// 名前表示用テキストラベル追加
	/// </summary>
	protected void AddTextLabel() {
		if (m_Text != null) {
			return;
		}
		// The label is placed under the UI root and not under the portal, so it is not destroyed
		// with the portal; OnDestroy handles that.
		GameObject root = GameObject.Find( GameConstants.STATIC_UI_ROOT_PATH + "/InstantiateRoot" );
		m_Text = UIUtil.CreateTextLabel( root );
		if (m_Text != null) {
			m_Text.name = "portalNameLabel";
			m_Text.transform.localPosition = new Vector3(0, 0, -1);
			m_Text.transform.localScale = new Vector3(22, 22, 1);
			m_Text.effectStyle = UILabel.Effect.Outline;
			m_Text.effectColor = Color.black;
		}
	}

	//消えるときにラベルビレを消す
	void OnDestroy(){

		// OnDestroy removes the label explicitly, since it is not a child of the portal.
		if(m_Text != null){
			Destroy(m_Text.gameObject);
		}

	}

	/// <summary>
	/// ポータル無効
	/// </summary>
	public virtual void SetPortalDisable( bool disable ) {
		// The disabled flag only picks which PortalManager effect name to show and leaves
		// m_unlockPortal unchanged.
		string _name = disable ? PortalManager.NOT_RELESE_PORTAL_EFF_NAME : PortalManager.RELESE_PORTAL_EFF_NAME;			
		SetPortalEffect(_name);
	}
}
