/*
 * Keeps a blinking arrow and text label over a world object on screen, by default the first portal
 * whose destination field matches the constant. Each Update projects the target's raised position
 * through the main camera onto the UI root and moves this object there. It hides the label,
 * backing and arrow when that point is behind the camera or off the UI area, and a timer flips the
 * arrow's visibility flag.
 */
using UnityEngine;

public class GuideArrow : MonoBehaviour {

	private const int GUIDE_ARROW_TARGET_NEXT_FIELD_NO = 20101;		// fieldNo
	
	public static GuideArrow	inst;

	[SerializeField]
	UISlicedSprite			m_TextBack;

	[SerializeField]
	UILabel					m_Text;

	[SerializeField]
	UISlicedSprite			m_TargetArrow;

	// 目標対象
	GameObject				m_TargetObject = null;
	
	// 目標対象の背の高さ
	float					m_Tall = 0.0f;

	readonly Vector3		ADJUST_TARGET_ARROW_POS = new Vector3( 0, 4, 0 );

	readonly float			CHANGE_TIME = 1.0f;
	
	// 点滅時用カウント
	float					m_OnOffCnt = 0.0f;

	// Arrowを表示してよい状態か
	bool					m_isArrowDisp = false;


	public static void Create()
	{
		CommonApiBase.CreateUi( GameSystemBase.AnchorBottomLeft.gameObject, "GuideArrow_GameTop", "GuideArrow", false );
	} // Create()
	

	public GameObject TargetObject
	{
		get{ return m_TargetObject; }
		// The value must not be null, since GetComponent is called on it. If it has neither player
		// component, the previous height is kept.
		set{
			m_TargetObject = value;
			FieldPlayerController	fpc = m_TargetObject.GetComponent<FieldPlayerController>();
			FieldPlayer				fp = m_TargetObject.GetComponent<FieldPlayer>();
			if( fpc )
			{
				m_Tall = fpc.fieldPlayer.tall;
			}
			else if( fp )
			{
				m_Tall = fp.tall;
			}
			CalcTargetArrowPos();
		} // set
			
	}


	void Awake()
	{
		inst = this;
		m_Text.text = StringTable.GetStringTable( StringTable.TableData.STRING_9_010_013 );

		//「次のエリアへ進出すべし」矢印の場合の　対象設定
		var portalList = SceneManager.portalManager.Portal;
		for( int i=0; i<portalList.Count; i++ )
		{		
			if( portalList[i].toFieldNo == GUIDE_ARROW_TARGET_NEXT_FIELD_NO )
			{
				TargetObject = portalList[i].gameObject;
				break;
			}
		}
		m_TargetArrow.enabled = false;
		m_Tall				= 0.0f;
		m_OnOffCnt			= 0.0f;
		
		// Display可能状態
		m_isArrowDisp		= true;
	} // Awake()
	

	// 名前と背の高さからターゲットの位置(画面)を計算する
	void CalcTargetArrowPos()
	{
		Vector3	targetPos = m_TargetObject.transform.position;
		targetPos.y 	+= m_Tall;
		targetPos 		+= ADJUST_TARGET_ARROW_POS;
		Vector3	ScreenPos = Camera.main.WorldToScreenPoint( targetPos );
		Vector3	p = GameSystemBase.GetPositionOnUIRoot( ScreenPos );

		// The arrow follows the blink flag only while the point is on screen; the else branch
		// forces it off.
		m_TargetArrow.enabled		= m_isArrowDisp;
		Vector3		p2 = p;

		//この範囲内にある場合
		if( 0 < ScreenPos.z
		&& 0 <= p.x && p.x < GameSystemBase.UIRootWidth
		&& 0 <= p.y && p.y < GameSystemBase.UIRootHeight )
		{

			m_Text.enabled			= true;
			m_TextBack.enabled		= true;
			transform.localPosition	= p2;

		}
		else
		{
			m_Text.enabled			= false;
			m_TextBack.enabled		= false;
			m_TargetArrow.enabled	= false;

		}
	} // CalcTargetArrowPos()
	

	void Start()
	{
	} // Start()


	void Update()
	{
		if( m_TargetObject == null )
		{
			m_Text.enabled			= false;
			m_TextBack.enabled		= false;
			m_TargetArrow.enabled	= false;
			return;
		}
		
		CalcTargetArrowPos();

		// 点滅
		m_OnOffCnt += Time.deltaTime;
		// Resetting to zero drops the overshoot, so each phase lasts just over one second.
		if( CHANGE_TIME < m_OnOffCnt )
		{
			m_isArrowDisp	= !m_isArrowDisp;
			m_OnOffCnt		= 0.0f;

		}
	} // Update()
	

	public void DestroyObject()
	{
		// Clears the static reference so callers testing inst never reach the destroyed object.
		inst	= null;
		Destroy( gameObject );
	} // DestroyObject()

}
