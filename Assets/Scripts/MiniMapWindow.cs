/*
 * Draws a scrolling minimap in the top-right corner of the UI and plots icons for the local
 * player, the camera, portals, NPCs, field objects, mobs and other players. A click on it animates
 * it into an enlarged big map and back. Icons come from a pool of MiniMapIcon components:
 * CreateIcon takes one from m_NoUseIconStack or builds one, and ReturnIcon or the list-resizing
 * code puts it back. Mob and player icons are linked to their controllers through
 * IconLinkContainer, and Update refreshes only one round-robin group every 0.2 s unless
 * forceUpdate is set. Every 1.5 s a radar request fills position lists, and _UpdateRaderOPCIcon
 * turns them into icons for players that have no linked controller. InitMapResource must supply
 * m_MapImage and m_MapBasePoint before CreateMiniMap runs, which happens on the first
 * ChildOnOff(true) after m_isCreate is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniMapWindow : MonoBehaviour
{
	/// <summary>
	/// Values are used as integer multipliers from world units to map units. SetMiniMapOption picks
	/// NORMAL (2) for option scale 1 and SCALE_UP (4) for any other value.
	/// </summary>
	private enum SCALE_RAITO{
		NORMAL = 2,
		SCALE_UP = 4,
	}
	
	/// <summary>
	/// Target size of the big map's longer side. CalcBigMapScaleRaito divides it by the larger
	/// image dimension, so a 250 x 125 image gets ratio 2 and becomes 500 x 250.
	/// </summary>
	private const float SCALE_MAX = 500.0f;
	private const int BIGMAP_SCALE_BASE_RAITO = 2;
	private const float SCALE_POS_ANIM_DURATION = 0.2f;
	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened window.
	/// </summary>
	public static MiniMapWindow inst;
	
	/// <summary>
	/// When true, the next ChildOnOff(true) runs CreateMiniMap and then clears this flag, so the
	/// build happens once per request.
	/// </summary>
	private bool m_isCreate = false;
	
	/// <summary>
	/// Radius sent with each radar request in GetCharaPosInfoFromRadar.
	/// </summary>
	private float m_DispRadius = 60.0f;

	private MobManager m_MobMane;
	private PortalManager m_PortalManager;
	private PartyManager m_PartyManager;

	private OPCManager m_OPCManager;
	
	private NPCManager m_NpcMane;
	
	//各アイコン管理用
	private Stack<MiniMapIcon> m_NoUseIconStack;
	private List<MiniMapIcon> m_PortalIconList;
	private List<MiniMapIcon> m_NPCIconList;
	
	//オブジェクトとかに使用するスプライトタイプ
	private List<MiniMapIcon> m_FieldObjectIconList;
	
	/// <summary>
	/// Links a pooled icon to the controller it follows. updateIdx is the round-robin group (0 or 1
	/// with updateGroupMax 2) in which Update refreshes this icon.
	/// </summary>
	private class IconLinkContainer
	{
		public MiniMapIcon icon;
		public FieldPlayerController linkFieldPlayer;
		public int updateIdx;
	}
	/// <summary>
	/// Number of refresh groups. With the 0.2 s interval, each linked icon is repositioned every
	/// 0.4 s unless forceUpdate is set.
	/// </summary>
	private int updateGroupMax = 2;
	private List<IconLinkContainer> opcIconContainerList = new List<IconLinkContainer>();
	/// <summary>
	/// Icons built from radar data for players without a container. The list is replaced as a whole
	/// on each radar pass.
	/// </summary>
	private List<MiniMapIcon> opcRaderIconList = new List<MiniMapIcon>();
	private List<IconLinkContainer> mobIconContainerList = new List<IconLinkContainer>();
	private List<MapRadarResponsePacket.MapRadarElement> m_MobRaderEleList;
	private List<MapRadarResponsePacket.MapRadarElement> m_OPCRaderEleList;
	private List<FieldPlayerController> m_OPCList = null;
	private List<FieldPlayerController> m_PvOPCList = null;
	/// <summary>
	/// Seat numbers that _UpdateRaderOPCIcon skips. The list is cleared by CreateMiniMap and
	/// DestroyAllIcon.
	/// </summary>
	private List<SeatNo> blRegistUnDispOPCSeatNoList = new List<SeatNo>();
	private List<FieldPlayerController> m_NPCList = null;
	private List<int> m_FriendNoList = null;
	
	//生成オブジェクト
	[SerializeField]GameObject m_MapImgTarget;
	[SerializeField]GameObject m_ObjTarget;
	[SerializeField]GameObject m_Frame;
	[SerializeField]private UISprite m_ScalingIcon;
	/// <summary>
	/// Active icons sit under iconRootArea, so they scroll with m_MapImgTarget. Pooled icons sit
	/// under iconStackRoot, which is kept inactive so they stay hidden whatever their own active
	/// state.
	/// </summary>
	private GameObject iconRootArea;
	private GameObject iconStackRoot;
	
	public Vector2 m_PlayerIconScale;
	public Vector2 m_CameraIconScale;
	
	private Transform m_playerTrans;
	private FieldPlayerController m_MyPlayerCom;
	//基点
	public Vector3 m_MapBasePoint;
	
	private GameObject m_MapImage=null;
	private GameObject m_playerIcon=null;
	private MiniMapCamera m_CameraIcon =null;
	
	
	//作成されたマップ画像の大きさ倍率を加味した値
	private Vector2 m_ImgScale;
	/// <summary>
	/// Unscaled map image size. m_ImgScale is this multiplied by m_ScaleRaito and is the size used
	/// for all small-map position math.
	/// </summary>
	private Vector2 m_ImgOriginScale;
	/// <summary>
	/// Extra factor that fits the big map into SCALE_MAX. It is set by CalcBigMapScaleRaito and is
	/// also used by CalcBigIconPos.
	/// </summary>
	private	float m_BigMapImageScaleRaito = 1.0f;
	
	//Tween
	private TweenScale m_imageScaleTween=null;
	private TweenPosition m_imagePosTween=null;
	
	//Flag変数
	private bool m_isPlayingTween = false;
	private bool m_isMiniMapDisp = false;
	
	//マップ画像の透明度
	private const float ALPHA_DEFAULT = 0.5f;
	private const float ALPHA_SMALL = 0.3f;
	private float m_Alpha;
	
	private const float CALL_INTERVAL = 1.5f;
	private const int RANDOM_DUNGEON_NO = 30000;
	private const float MINIMAP_UPDATE_INTERVAL = 0.2f;
	
	/// <summary>
	/// Current world-to-map multiplier, either 2 or 4.
	/// </summary>
	private int  m_ScaleRaito;
	private float m_IconUpdateTime = 0.0f;
	/// <summary>
	/// Seconds since the last radar request; CheckMapRadar compares it with CALL_INTERVAL.
	/// </summary>
	private float m_InfoGetCnt = 0.0f;
	private bool m_isEnableOpenBig = false;
	private Vector2 m_MapPlayerPos;

	/// <summary>
	/// When set from the platform setting, CheckMapRadar never issues radar requests, so no radar
	/// icons appear.
	/// </summary>
	private bool m_ignoreDrawRangeNotice = false;
	
	/// <summary>
	/// Pre-creation stops once icons across all lists and the pool reach 20. ICON_CREATE_LIMIT caps
	/// how many icons radar data can add.
	/// </summary>
	private const int ICON_INITCREATE_MAX = 20;
	private const int ICON_CREATE_LIMIT = 40;
	
	//field毎のマップ情報判定系
	private bool m_IsHideMinimapField;// ミニマップを非表示にする地域かどうか
	private FieldVsRule m_MapRule;// フィールドのvsルール
	private bool m_isOpeningBigMap = false;// 大マップ表示中かどうか
	private bool isPvMap = false;
	
	/// <summary>
	/// updateIDX is the group refreshed on this tick, and createIdx is the group given to the next
	/// new container. While forceUpdate is true, UpdateMobIcon and UpdateOPCIcon ignore groups and
	/// refresh every container.
	/// </summary>
	private int updateIDX;
	private int createIdx;
	private bool forceUpdate;
	
	public float DispRadius{
		set{ m_DispRadius = value; }
	}
	
	public bool IsCreate{
		set{m_isCreate = value;}
	}
	
	/// <summary>
	/// Duplicate seat numbers are ignored.
	/// </summary>
	public void AddBLRegistUnDispOPCSeatNo(ref SeatNo addSeatNo)	
	{
		if(blRegistUnDispOPCSeatNoList.Contains(addSeatNo))			{	return;	}
		blRegistUnDispOPCSeatNoList.Add(addSeatNo);													
	}
	/// <summary>
	/// Removing a seat that is not listed does nothing.
	/// </summary>
	public void RemoveBLRegistUnDispOPCSeatNo(ref SeatNo removeSeatNo)	
	{
		if(!blRegistUnDispOPCSeatNoList.Contains(removeSeatNo))	{	return;		}
		blRegistUnDispOPCSeatNoList.Remove(removeSeatNo);
	}
	
	/// <summary>
	/// True only if the player option allows the minimap and the current field does not hide it.
	/// </summary>
	private bool IsMiniMapDisp{
		get{
			return m_isMiniMapDisp && (!m_IsHideMinimapField);	
		}
	}
	
	private bool visible = false;
	/// <summary>
	/// The setter re-reads the field's hide flag and the stored option only while a build is
	/// pending. It forces visible to false if display is disallowed, yet passes the requested value
	/// on to IsEnableOpenBig.
	/// </summary>
	public bool Visible{
		get{
			return visible;}
		set{
			visible = value;
			
			if(m_isCreate){
				//field情報を更新する
				FieldElement element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
				
				//ミニマップを表示しない地域の時に強制的に非表示に
				if(element != null){
					m_IsHideMinimapField = element.is_hide_minimap;
				}
				SetMiniMapOption(OptionWindowManager.LoadOptionMiniMapSetting());
			}
			
			if(!IsMiniMapDisp){
				visible = false;
			}
			
			ChildOnOff(visible);
			
			//大地図の表示をするかどうかをセットする
			IsEnableOpenBig = value;
		}
	}

	/// <summary>
	/// Disabling while the big map is open, or setting this at any point during a tween, stops both
	/// tweens and restores the small-map layout with a full icon refresh. The zoom button is then
	/// shown only if CheckChangeMapState allows a change.
	/// </summary>
	public bool IsEnableOpenBig{
		set{ 
			m_isEnableOpenBig = value;
			
			// m_imagePosTween exists from Awake, but m_imageScaleTween exists only after
			// SettingTweenAnim, which is why only the latter is null-checked.
			if((!m_isEnableOpenBig && m_isOpeningBigMap) || m_isPlayingTween){
				m_imagePosTween.Reset(true);
				m_imagePosTween.enabled = false;
				if(m_imageScaleTween != null){
					m_imageScaleTween.Reset(true);
					m_imageScaleTween.enabled = false;
				}
				m_isPlayingTween = false;
				m_ObjTarget.SetActive(visible);
				iconRootArea.SetActive(visible);
				SetMiniMapSetting();
				
				forceUpdate = true;
				UpdateIcon();
				forceUpdate = false;
			}
			
			m_ScalingIcon.enabled = value && CheckChangeMapState();
			SetScalingIconSprite(m_isOpeningBigMap);
		}
	}
	/// <summary>
	/// Frame width, taken from its local scale.
	/// </summary>
	public float width {
		get {
			return m_Frame.transform.localScale.x;
		}
	}
	/// <summary>
	/// Only the position tween is added here. The scale tween belongs on m_MapImage, which does not
	/// exist until InitMapResource, so SettingTweenAnim adds it later.
	/// </summary>
	private void Awake()
	{
		inst = this;
	
		m_isCreate = false;
		m_ScaleRaito = ((int)SCALE_RAITO.NORMAL);
		m_Alpha = ALPHA_DEFAULT;
		
		m_isMiniMapDisp = true;
		m_playerIcon = null;
		
		//生成オブジェクト
		iconRootArea = new GameObject(Module.gwl<string>(385697730u));
		iconRootArea.transform.SetParent(m_MapImgTarget.transform, false);
		iconStackRoot = new GameObject(Module.gwo<string>(9849570u));
		iconStackRoot.transform.SetParent(m_MapImgTarget.transform, false);
		iconStackRoot.SetActive(false);
		
		//アイコン初期化
		m_NoUseIconStack = new Stack<MiniMapIcon>();
		m_PortalIconList  = new List<MiniMapIcon>();
		m_NPCIconList = new List<MiniMapIcon>();
		m_FieldObjectIconList = new List<MiniMapIcon>();
		m_MobRaderEleList	  = new List<MapRadarResponsePacket.MapRadarElement>();
		m_OPCRaderEleList	  = new List<MapRadarResponsePacket.MapRadarElement>();
		m_OPCList = new List<FieldPlayerController>();
		m_PvOPCList = new List<FieldPlayerController>();
		m_NPCList = new List<FieldPlayerController>();
		m_FriendNoList = new List <int>();
		
		//移動開始tweenの初期化
		m_imagePosTween = m_MapImgTarget.AddComponent<TweenPosition>();
		
		if(AvabelSetting.Instance.IgnoreDrawRangeNoticeServerOnPlatform){
			m_ignoreDrawRangeNotice = true;
		}
	}
	
	/// <summary>
	/// Requires m_MapImage from InitMapResource and the local player from FieldPlayerManager. It
	/// fills the pool, scales the image by m_ScaleRaito, configures the tweens, and creates the
	/// player and camera icons on the first run only.
	/// </summary>
	private void CreateMiniMap()
	{
		// PartyManager取得
		if(m_PartyManager == null){
			m_PartyManager = (PartyManager.inst != null) ? PartyManager.inst : GameObject.Find(Module.gwo<string>(1650544956u)).GetComponent<PartyManager>();
		}
		
		FieldElement element = GlobalResources.GLOBAL_RESOURCES.fieldData.find(NetManager.inst.channelFieldNo);
		
		// フィールドのvsルール
		m_MapRule = element.field_rule;
		isPvMap = m_MapRule != FieldVsRule.NORMAL;
		
		//アイコンの事前生成
		for(int i =0;i<ICON_INITCREATE_MAX;i++){
			// Counts icons already held anywhere, so rebuilding does not grow the total past 20.
			// For example, with 15 existing icons only 5 are created.
			if(ICON_INITCREATE_MAX <= m_PortalIconList.Count + m_NPCIconList.Count + m_NoUseIconStack.Count + mobIconContainerList.Count + opcIconContainerList.Count){
				break;
			}
			
			GameObject mapObjIcon = CommonApiBase.CreateUi(iconStackRoot,Module.gwm<string>(1454562434u),Module.gwo<string>(2156633347u),true);
			
			MiniMapIcon script = mapObjIcon.GetComponent<MiniMapIcon>();
			if(script == null){
				script = mapObjIcon.AddComponent<MiniMapIcon>();
			}
			script.gameObject.SetActive(true);
			
			m_NoUseIconStack.Push(script);
		}
		
		// Multiplies the image's current local scale, which GetImage or MakeMiniMapAtlas left at
		// the texture size.
		Vector3 tmpScale = m_MapImage.transform.localScale;
		
		m_MapImage.transform.localScale = new Vector3(tmpScale.x * m_ScaleRaito,tmpScale.y * m_ScaleRaito,tmpScale.z);

		//スケール倍率を反映したスケールを渡しておく
		m_ImgScale = new Vector2(tmpScale.x * m_ScaleRaito, tmpScale.y * m_ScaleRaito);
		SettingTweenAnim();
		
		//背景の位置修正
		m_ObjTarget.transform.localPosition = new Vector3(-m_ImgScale.x/2.0f,m_ImgScale.y/2.0f,0.0f);
		
		//初回実行なら生成
		if(m_playerIcon == null)
		{
			m_playerIcon = CommonApiBase.CreateUi(m_ObjTarget,Module.gwl<string>(3309900572u),Module.gwn<string>(2634341417u),true);
			
			//追尾コンポーネント追加
			m_playerTrans = FieldPlayerManager.inst.GetMyPlayer().transform;
			m_playerIcon.gameObject.AddComponent<MiniMapPlayer>().PlayerTrans = m_playerTrans;
			m_playerIcon.GetComponent<MiniMapPlayer>().Scale = m_PlayerIconScale;
			m_playerIcon.GetComponent<UISlicedSprite>().depth = 10;
			
			//プレイヤーアイコンの位置調整
			Vector3 playerPos = m_playerIcon.transform.localPosition;
			// Moves the icon back by half the image so it starts at the image centre, which
			// UpdateIcon keeps aligned with the player.
			m_playerIcon.transform.localPosition = new Vector3(playerPos.x + m_ImgScale.x/2.0f,playerPos.y - m_ImgScale.y/2.0f,0.0f);
		}
		
		//カメラアイコン生成
		if(m_CameraIcon == null)
		{
			GameObject cameraObj = CommonApiBase.CreateUi(m_ObjTarget,Module.gwp<string>(4118915013u),Module.gwp<string>(3552098674u),true);
			m_CameraIcon = cameraObj.AddComponent<MiniMapCamera>();
			Vector3 cameraPos = cameraObj.transform.localPosition;
			cameraObj.transform.localPosition = new Vector3(cameraPos.x + m_ImgScale.x/2.0f,cameraPos.y - m_ImgScale.y/2.0f,0.0f);
		}
		
		//カメラを設定する
		m_CameraIcon.GetComponent<UISlicedSprite>().depth = 9;
		m_CameraIcon.Scale = m_CameraIconScale;
		// The camera icon's distance is taken from the player icon's height.
		m_CameraIcon.Distance = m_PlayerIconScale.y;
		m_CameraIcon.MainCamera = Camera.main.gameObject;
		
		m_MyPlayerCom = m_playerTrans.gameObject.GetComponent<FieldPlayerController>();
		
		// Assigning true refreshes the zoom button state and sprite for the new map.
		IsEnableOpenBig = true;
		
		// The friend list is replaced when the callback arrives, so FRIEND icons appear only after
		// that.
		CommonApi.ListingFriend((FriendInfo[] arry) =>	{
			m_FriendNoList.Clear();
			for(int i=0;i<arry.Length;i++){
				m_FriendNoList.Add(arry[i].inCharaNo);
			}
		}, false);
		
		blRegistUnDispOPCSeatNoList.Clear();
	}
	
	/// <summary>
	/// Duplicate numbers are ignored; OPCIConChange reads this list to choose FRIEND icons.
	/// </summary>
	public void AddFriendNo(int addNo)
	{
		if(m_FriendNoList.Contains(addNo))	{	return;	}
		m_FriendNoList.Add(addNo);
	}
	public void DeleteFriendNo(int deleteNo)
	{
		if(!m_FriendNoList.Contains(deleteNo))	{	return;	}
		m_FriendNoList.Remove(deleteNo);
	}
	
	//ミニマップの拡大縮小アニメーションを設定
	public void SettingTweenAnim()
	{
		if(m_imageScaleTween == null)
		{
			//なければ追加する
			m_imageScaleTween = m_MapImage.AddComponent<TweenScale>();
		}
		
		//実際に表示する画像と同じスケールで計算しないとずれる
		Vector3 orgScale = m_ImgOriginScale * 2.0f;
		
		CalcBigMapScaleRaito(orgScale);
		
		//拡大時と縮小時のScaleとPositionを反映する
		m_imageScaleTween.from = m_ImgScale;
		m_imageScaleTween.to = orgScale * m_BigMapImageScaleRaito;
		
		Vector3 localPos = transform.localPosition;
		m_imagePosTween.to = new Vector3(-localPos.x,-localPos.y,localPos.z);
		m_imagePosTween.from = Vector3.zero;
		
		m_imageScaleTween.duration = m_imagePosTween.duration = SCALE_POS_ANIM_DURATION;
		
		m_imageScaleTween.enabled = m_imagePosTween.enabled = false;
	}
	
	//渡されたイメージにマップイメージをくっつける
	public void InitMapResource(GameObject mapObj)
	{
		Transform tmpMapTrans =  mapObj.transform;
		
		Transform parentImg = null;
		Transform childImg = null;
		for(int i = 0; i < tmpMapTrans.childCount; i++)
		{
			parentImg = tmpMapTrans.GetChild(i);
			if(parentImg == null){	continue;	}
			
			if(parentImg.name.EndsWith(Module.gwp<string>(2259725809u)))
			{
				childImg = parentImg;
				GetImage(childImg.gameObject);
			}
			
			// Children that come before the image child are skipped, so a base-point child placed
			// earlier is never read.
			if(childImg == null){	continue;	}
			
			//ポータル基準点の取得
			if(parentImg.name.EndsWith(Module.gwo<string>(564070201u)))
			{
				m_MapBasePoint = ((parentImg != null)? parentImg.position: new Vector3(0.0f,0.0f,0.0f));
				
				if(childImg != null){	break;	}
			}
		}
	}
	
	//マップイメージを取得したところを画像化
	private void GetImage(GameObject minimap)
	{
		MiniMapTexture miniTexture = null;
		Color existColor ;
		
		if(minimap != null)
		{
			miniTexture = minimap.GetComponent<MiniMapTexture>();
		}
		
		if(miniTexture != null && miniTexture.m_Texture != null)
		{
			MakeMiniMapAtlas(minimap);
			existColor = m_MapImage.GetComponent<UISprite>().color;
			
			// Keeps the sprite colour but sets alpha to m_Alpha, either 0.5 or 0.3.
			m_MapImage.GetComponent<UISprite>().color = new Color(existColor.r,existColor.g,existColor.b,1.0f * m_Alpha);
			
			m_ImgOriginScale = new Vector2(m_MapImage.transform.localScale.x, m_MapImage.transform.localScale.y);
			m_MapImage.transform.localPosition = new Vector3(0.0f,0.0f,1.0f);
		}
		else
		{
			m_MapImage = new GameObject();
			
			m_ImgOriginScale = new Vector2(1.0f, 1.0f);
			m_MapImage.transform.parent = m_MapImgTarget.transform;
			m_MapImage.transform.localPosition = new Vector3(0.0f,0.0f,1.0f);
			m_MapImage.transform.localScale = new Vector3(m_ImgOriginScale.x * m_ScaleRaito, m_ImgOriginScale.y*m_ScaleRaito, m_MapImage.transform.localScale.z);
		}
		
		m_ImgScale = new Vector2(m_ImgOriginScale.x * m_ScaleRaito, m_ImgOriginScale.y * m_ScaleRaito);
		// Adds 5 units to each axis. CreateMiniMap later recomputes m_ImgScale from the scaled
		// local scale without this padding.
		m_ImgScale.x += 5.0f;
		m_ImgScale.y += 5.0f;
	}
	
	//atlasを自分で組む
	private void MakeMiniMapAtlas(GameObject inMiniMapObj)
	{		
		Texture inTexture = inMiniMapObj.GetComponent<MiniMapTexture>().m_Texture;
		
		m_MapImage = new GameObject();
		
		//レイヤー指定
		m_MapImage.layer = AvabelLayerMask.inst.UI;
		m_MapImage.name = Module.gwl<string>(19639913u);
		
		m_MapImage.transform.parent = m_MapImgTarget.transform;
		
		//ここから新しいアトラスを生成
		inTexture.filterMode = FilterMode.Bilinear;
		
		Shader tmpShader = Shader.Find(Module.gwm<string>(589656958u));
		Material tmpMaterial = new Material(tmpShader);
		tmpMaterial.mainTexture = inTexture;
		
		//spriteの設定
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = Module.gwm<string>(1541304086u);
			sprite.inner.x = 0.0f;
			sprite.inner.y = 0.007f;
			sprite.inner.width = 1.0f;
			sprite.inner.height = 0.986f;
			
			sprite.outer.xMin = 0.0f;
			sprite.outer.xMax = 1.0f;
			sprite.outer.yMin = 0.005f;
			sprite.outer.yMax = 1.0f;
		List<UIAtlas.Sprite> spriteList = new List<UIAtlas.Sprite>();
			spriteList.Add(sprite);
		
		UIAtlas atlas = new GameObject().AddComponent<UIAtlas>();
		atlas.name = Module.gwo<string>(2735619969u);
		atlas.spriteMaterial = tmpMaterial;
		atlas.coordinates = UIAtlas.Coordinates.TexCoords;
		atlas.spriteList = spriteList;
		
		//atlasからspriteを作る
		UISprite imgSprite = null;
			imgSprite = m_MapImage.AddComponent<UISprite>();
			imgSprite.atlas = atlas;
			imgSprite.spriteName = Module.gwo<string>(1939338396u);
			imgSprite.type = UISprite.Type.Sliced;
			imgSprite.transform.localScale = new Vector3(inTexture.width,inTexture.height, 1.0f);
	}
	
	/// <summary>
	/// Positions the window, caches the scene managers, and starts hidden until Visible is set.
	/// </summary>
	void Start () {
		//マップ画像を基準点に配置
		CalcDispPosition();
		
		//ターゲット取得
		m_NpcMane = SceneManager.inst.gameObject.GetComponent<NPCManager>();
		m_MobMane = SceneManager.inst.gameObject.GetComponent<MobManager>();
		m_PortalManager = SceneManager.inst.gameObject.GetComponent<PortalManager>();

		ChildOnOff(false);
		
		m_OPCManager = FieldPlayerManager.inst.GetOPCManager();
	}
	
	//表示位置を画面右上に合わせる
	private void CalcDispPosition()
	{
		Vector2 sc = new Vector2(GameSystemBase.UIRootWidth / 2f, GameSystemBase.UIRootHeight / 2f);
		Vector3 frameScale = m_Frame.transform.localScale;
		transform.localPosition = new Vector3(sc.x-frameScale.x/2.0f,sc.y - frameScale.y/2.0f, transform.localPosition.z);
	}
	
	// Update is called once per frame
	void Update () {
		if(!Visible){	return;	}
		// On the big map only the player and camera icons follow every frame. Other icons were
		// placed by the forced refresh when the map opened.
		if(m_isOpeningBigMap){
			CalcBigIconPos(m_playerIcon.transform,m_playerTrans.position);
			m_CameraIcon.Center = (Vector2)m_playerIcon.transform.localPosition;
			return;
		}
		
		if(m_isPlayingTween){
			// Same formula as UpdateIcon, so that a tween back to the small map ends where the
			// scrolled minimap would sit for the player's current position.
			m_imagePosTween.from =  new Vector3((m_ImgScale.x/2.0f) + (m_playerTrans.position.x - m_MapBasePoint.x) * m_ScaleRaito, (-m_ImgScale.y/2.0f) + (m_playerTrans.position.z - m_MapBasePoint.z) * m_ScaleRaito , 1.0f);
		}
		
		m_IconUpdateTime += Time.deltaTime;
		// Refreshes icons every 0.2 s, then moves on to the next refresh group, wrapping back to
		// 0.
		if(m_IconUpdateTime > MINIMAP_UPDATE_INTERVAL){
			m_IconUpdateTime = 0.0f;
			UpdateIcon();
			
			updateIDX++;
			if(updateIDX >= updateGroupMax)
			{
				updateIDX = 0;
			}
		}
		
		//レーダーの情報を取得してプレイヤーの表示を行う
		CheckMapRadar();
	}
	
	/// <summary>
	/// If not yet logged in, the counter keeps its value, so a request goes out on the first frame
	/// after login.
	/// </summary>
	private void CheckMapRadar()
	{
		if(m_ignoreDrawRangeNotice){	return;	}
		m_InfoGetCnt+= Time.deltaTime;
		if(CALL_INTERVAL < m_InfoGetCnt)
		{
			if(!NetManager.inst.isAuthLogin){	return;	}
			m_InfoGetCnt = 0.0f;
			StartCoroutine(GetCharaPosInfoFromRadar());
		}
	}
	
	/// <summary>
	/// On WvW servers every element with a team goes to the player list. Elsewhere monsters go to
	/// the mob list, the local seat is dropped, and only seats below startMobSeatNo count as
	/// players. Radar icons are rebuilt after the request completes.
	/// </summary>
	IEnumerator GetCharaPosInfoFromRadar()
	{
		yield return CommonApi.GetMapRadarStart( (radarElements) =>	{
				m_MobRaderEleList.Clear();
				m_OPCRaderEleList.Clear();
				for(int i = 0; i < radarElements.Length; i++)	
				{	
					if(GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo))
					{
						if(radarElements[i].teamType != GameConstants.TeamType.NONE)	{	m_OPCRaderEleList.Add(radarElements[i]);	}
						continue;
					}
					
					GameConstants.TeamType teamType = radarElements[i].teamType;
					if(teamType == GameConstants.TeamType.NONE)	{	continue;	}
					if(teamType == GameConstants.TeamType.MONSTER)
					{
						m_MobRaderEleList.Add(radarElements[i]);
						continue;
					}
					
					//自分は除外
					if((int)radarElements[i].seatNo == (int)m_MyPlayerCom.seatId)	{	continue;	}
					if((int)radarElements[i].seatNo < NetManager.inst.startMobSeatNo)
					{
						m_OPCRaderEleList.Add(radarElements[i]);
					}
				}
			},m_DispRadius, 0.0f);
		
		_UpdateRaderOPCIcon();
	}
	
	//提供されたgameobjectを表示状態を切り替える
	public void ChildOnOff(bool in_switchFlag)
	{
		for(int i =0; i< transform.childCount; i++)
		{
			GameObject child = transform.GetChild(i).gameObject; 
			CommonUtilBase.SetActiveRecursively(child,in_switchFlag);
		}
		
		if(in_switchFlag)
		{
			foreach(MiniMapIcon icon in m_NoUseIconStack)
			{
				icon.Sprite.enabled = false;
			}
			
			if(m_isCreate){
				CreateMiniMap();
			}
			UpdateIcon();
		}
		
		// The stack root is forced inactive again after the recursive activation, and m_isCreate
		// is cleared once shown so the creation runs once.
		iconStackRoot.SetActive(false);
		if(in_switchFlag){	m_isCreate = false;	}
	}
	
	//アイコンの更新
	private void UpdateIcon()
	{
		if(m_isPlayingTween){
			return;
		}
		
		if(m_OPCManager==null)
		{
			m_OPCManager = FieldPlayerManager.inst.GetOPCManager();
		}
		
		if(!m_isOpeningBigMap)
		{
			m_MapPlayerPos = new Vector2( (m_MapBasePoint.x-m_playerTrans.position.x)* m_ScaleRaito,  (m_MapBasePoint.z-m_playerTrans.position.z)* m_ScaleRaito );
			m_MapImgTarget.transform.localPosition= new Vector3((m_ImgScale.x/2.0f) + (m_playerTrans.position.x - m_MapBasePoint.x) * m_ScaleRaito, (-m_ImgScale.y/2.0f) + (m_playerTrans.position.z - m_MapBasePoint.z) * m_ScaleRaito , 1.0f);
		}
		
		UpdateOPCAndMobIcon();
		UpdatePortalIcon();
		UpdateNPCIcon();
		UpdateFieldObjectIcon();
	}
	
	private void UpdateOPCAndMobIcon()
	{
		UpdateOPCIcon();
		UpdateMobIcon();
	}
	
	//モブが生成されたら生成を伝えて追加
	public void AddMobIcon(FieldPlayerController addIconOwner){
		IconLinkContainer iconCont = new IconLinkContainer();
		
		//アイコン取得
		iconCont.icon = CreateMobIcon();
		iconCont.linkFieldPlayer = addIconOwner;
		iconCont.icon.SeatNo = addIconOwner.fieldPlayer.SeatId;
		iconCont.icon.transform.SetParent(iconRootArea.transform);
		MobColorChange(iconCont.icon,addIconOwner);
		
		mobIconContainerList.Add(iconCont);
		CalcIconPos(iconCont.icon,addIconOwner.transform.position);
		iconCont.updateIdx = GetUpdateIdx();
	}
	
	//モブが死んだら削除
	public void RemoveMobIcon(FieldPlayerController removeIconOwner){
		int idx = mobIconContainerList.FindIndex((check)=>{
				return (int)check.linkFieldPlayer.seatId == (int)removeIconOwner.seatId;
			});
		if(idx >= 0)
		{
			ReturnIcon(mobIconContainerList[idx].icon);
			mobIconContainerList[idx].linkFieldPlayer = null;
			mobIconContainerList[idx].icon = null;
			
			mobIconContainerList.RemoveAt(idx);
		}
	}
	/// <summary>
	/// Walks backwards so RemoveAt does not skip entries. A controller that compares as null
	/// (destroyed) has its icon returned to the pool. Dead or non-rendering mobs keep their icon
	/// but hide its sprite.
	/// </summary>
	private void UpdateMobIcon(){
		int i = 0;
		int length = mobIconContainerList.Count - 1;
		FieldPlayerController monCtr;
		MiniMapIcon icon;
		
		for(i = length; 0 <= i; i--)
		{
			if(mobIconContainerList[i].updateIdx != updateIDX && !forceUpdate)	{	continue;	}
			monCtr = mobIconContainerList[i].linkFieldPlayer;
			icon = mobIconContainerList[i].icon;
			if(monCtr == null){
				ReturnIcon(icon);
				mobIconContainerList[i].linkFieldPlayer = null;
				mobIconContainerList[i].icon = null;
				mobIconContainerList.RemoveAt(i);
				continue;
			}
			
			//もし死亡状態とレンダリングしない状態だったら
			if(monCtr.IsDead || !monCtr.isRendering){
				icon.Sprite.enabled = false;
			}
			else{	icon.Sprite.enabled = true;	}
			
			CalcIconPos(icon,monCtr.transform.position);
		}
	}
	
	/// <summary>
	/// Returns every mob icon to the pool and empties the container list.
	/// </summary>
	private void TerminateMOBIconList()
	{
		for(int i = 0; i < mobIconContainerList.Count; i++)
		{
			ReturnIcon(mobIconContainerList[i].icon);
			mobIconContainerList[i].icon = null;
			mobIconContainerList[i].linkFieldPlayer = null;
		}
		mobIconContainerList.Clear();
	}
	
	//モブのアイコンを作る
	private MiniMapIcon CreateMobIcon()
	{
		MiniMapIcon icon = CreateIcon();
		
		icon.ChangeSprite(MiniMapIcon.IconKind.MOB);
		
		//ポータルの配下に表示が移ってしまうのでdepth調整
		icon.Sprite.depth = 5;
		return icon;
	}
	
	/// <summary>
	/// On a WvW server without a guild battle event, rules NORMAL, BOSSRAID and the WvW variants
	/// choose flags, ally, summon and boss markers. Other cases fall through to the generic choice.
	/// For example, on a non-WvW server under NORMAL rules an enemy monster of scale 4 becomes
	/// MOB_BOSS, and a same-team one becomes MOB_BOSS_SECOND.
	/// </summary>
	private void MobColorChange(MiniMapIcon icon,FieldPlayerController fpc){
		if(fpc == null){
			icon.ChangeSprite(MiniMapIcon.IconKind.MOB);
			return;
		}
		
		FieldVsRule vsRule = m_MapRule;// 現在のルールを取得
		
		switch(vsRule)
		{
		case FieldVsRule.NORMAL:
		case FieldVsRule.BOSSRAID:
		case FieldVsRule.WVW:
		case FieldVsRule.WVW_EDGE:
		case FieldVsRule.WVW_ULTIMATERAID:
			if(GameConstants.IsWvWServer(ServerInfo.currentServerInfo.worldNo) && GameSystem.inst.asfGuildBattleEventController == null)
			{
				if(fpc.IsWvWObject)
				{
					switch(fpc.fieldPlayer.teamType)
					{
					case GameConstants.TeamType.TEAM_A:
						icon.ChangeSprite(MiniMapIcon.IconKind.FLAG_RED);
						break;
					case GameConstants.TeamType.TEAM_B:
						icon.ChangeSprite(MiniMapIcon.IconKind.FLAG_BLUE);
						break;
					case GameConstants.TeamType.TEAM_C:
						icon.ChangeSprite(MiniMapIcon.IconKind.FLAG_GREEN);
						break;
					}
					return;
				}
				
				//味方はOPCと同じ表示
				if(fpc.fieldPlayer.teamType == m_MyPlayerCom.fieldPlayer.teamType)
				{
					icon.ChangeSprite(MiniMapIcon.IconKind.OPC);
					return;
				}
				
				if(fpc.fieldPlayer.playerType == GameConstants.PlayerType.SUMMON)
				{
					icon.ChangeSprite(MiniMapIcon.IconKind.SUMMON);
					return;
				}
				
				if(fpc.WvWPlayerData != null && !GlobalResources.GLOBAL_RESOURCES.wvwRankData.IsDefault(fpc.WvWPlayerData.RankId))
				{
					icon.WvWTeamType = fpc.WvWPlayerData.WvWTeamType;
					icon.ChangeSprite(MiniMapIcon.IconKind.WVW_BOSS);
					return;
				}
				
				icon.ChangeSprite(MiniMapIcon.ConvertIconKind(fpc.monster.scale));
				return;
			}
			break;
		case FieldVsRule.PV:
			// Under PV rules with no PvController present, a monster of scale 1 gets the boss
			// marker.
			if(PvController.m_inst == null && fpc.monster.scale == 1)
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.MOB_BOSS);
				return;
			}
			break;
		}
		
		// A controller with no monster data gets the plain mob icon.
		if(fpc.monster == null)
		{
			icon.ChangeSprite(MiniMapIcon.IconKind.MOB);
			return;
		}
		
		//大型モンスターだったらボス表示
		if(fpc.monster.scale == 4)
		{
			if(fpc.fieldPlayer.teamType != m_MyPlayerCom.fieldPlayer.teamType)
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.MOB_BOSS);
			}
			else
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.MOB_BOSS_SECOND);
			}
		}
		else if(fpc.fieldPlayer.playerType  == GameConstants.PlayerType.SUMMON)
		{
			//summonは別表示
			icon.ChangeSprite(MiniMapIcon.IconKind.SUMMON);
		}
		else if(fpc.fieldPlayer.teamType != m_MyPlayerCom.fieldPlayer.teamType)
		{
			icon.ChangeSprite(MiniMapIcon.IconKind.MOB);
		}
		else{
			icon.ChangeSprite(MiniMapIcon.IconKind.MOB_SECOND);
		}
	}
	
	/// <summary>
	/// Skipped while a build is pending, because icons are about to be rebuilt.
	/// </summary>
	public void CheckChangeMOBIcon(){
		if(m_isCreate){	return;	}
		if(mobIconContainerList == null)					{	return;	}
		if(mobIconContainerList.Count <= 0)					{	return;	}
		for(int i = 0; i < mobIconContainerList.Count; i++)
		{
			MobColorChange(mobIconContainerList[i].icon,mobIconContainerList[i].linkFieldPlayer);
		}
	}

	/// <summary>
	/// Looks the mob up by the seat stored on its icon and recolours only that one.
	/// </summary>
	public void UpdateMOBIcon(SeatNo updateSeatNo)
	{
		if(mobIconContainerList == null){	return;	}
		if(mobIconContainerList.Count <= 0)		{	return;	}
		int idx = mobIconContainerList.FindIndex((check)=>{
				return (int)check.icon.SeatNo == (int)updateSeatNo;
			});
		if(idx < 0)	{	return;	}
		IconLinkContainer iconCont = mobIconContainerList[idx];
		MobColorChange(iconCont.icon,iconCont.linkFieldPlayer);
	}
	
	/// <summary>
	/// Pre-increments, so with two groups successive calls return 1, 0, 1, 0, spreading new icons
	/// over both groups.
	/// </summary>
	private int GetUpdateIdx()
	{
		++createIdx;
		if(createIdx >= updateGroupMax)	{	createIdx = 0;		}
		return createIdx;
	}
	
	/// <summary>
	/// Reuses the radar icon already shown for this seat, so a player who starts rendering does not
	/// get a second marker. Otherwise it takes a new icon. Blacklisted players keep an icon with
	/// its sprite hidden.
	/// </summary>
	public void AddOPCIcon(FieldPlayerController addIconOwner)
	{
		IconLinkContainer iconCont = new IconLinkContainer();
		
		int idx = opcRaderIconList.FindIndex((check)=>{
				return (int)check.SeatNo == (int)addIconOwner.seatId;
			});
		if(idx >= 0)
		{
			iconCont.icon = opcRaderIconList[idx];
			opcRaderIconList.RemoveAt(idx);
		}
		else
		{
			iconCont.icon = CreateOPCIcon();
		}
		
		iconCont.linkFieldPlayer = addIconOwner;
		iconCont.icon.SeatNo = addIconOwner.fieldPlayer.SeatId;
		iconCont.icon.transform.SetParent(iconRootArea.transform);
		
		OPCIConChange(iconCont.icon, addIconOwner.fieldPlayer.teamType, addIconOwner);
		CalcIconPos(iconCont.icon, addIconOwner.transform.position);
		iconCont.updateIdx = GetUpdateIdx();
		
		iconCont.icon.Sprite.enabled = !addIconOwner.IsBlackList;// ブラックリストの時は非表示
		
		opcIconContainerList.Add(iconCont);
 	}

	/// <summary>
	/// Looks in the linked containers first and then in the radar icons. A seat found in neither is
	/// ignored.
	/// </summary>
	public void RemoveOPCIcon(FieldPlayerController removeIconOwner)
	{
		int idx = opcIconContainerList.FindIndex((check)=>	{
				return (int)check.linkFieldPlayer.seatId == (int)removeIconOwner.seatId;
			});
		if(idx >= 0){
			opcIconContainerList[idx].linkFieldPlayer = null;
			ReturnIcon(opcIconContainerList[idx].icon);
			opcIconContainerList[idx].icon = null;
			opcIconContainerList.RemoveAt(idx);
			return;
		}
		else{
			idx = opcRaderIconList.FindIndex((check)=>{
					return (int)check.SeatNo == (int)removeIconOwner.seatId;
				});
			if(idx >= 0)	
			{	
				ReturnIcon(opcRaderIconList[idx]);
				opcRaderIconList[idx] = null;
				opcRaderIconList.RemoveAt(idx);
			}
		}
	}
	
	/// <summary>
	/// Hides blacklisted, hiding or non-rendering players. On PvP-rule maps it shows all others.
	/// Elsewhere it shows at most 10 per pass, counted from the end of the list among the
	/// containers refreshed in this tick, and none if the manager reports no draw slots.
	/// </summary>
	private void UpdateOPCIcon()
	{
		int drawPersonNum = m_OPCManager.GetDrawPersonNum();
		int dispCount = 0;
		int i = 0;
		FieldPlayerController opc;
		MiniMapIcon icon;
			
		for(i = opcIconContainerList.Count - 1; 0 <= i ; i--)
		{
			if(opcIconContainerList[i].updateIdx != updateIDX && !forceUpdate)	{	continue;	}
			opc = opcIconContainerList[i].linkFieldPlayer;
			icon = opcIconContainerList[i].icon;
			if(opc == null)
			{
				opcIconContainerList[i].linkFieldPlayer = null;
				opcIconContainerList[i].icon = null;
				opcIconContainerList.RemoveAt(i);
				ReturnIcon(icon);
				continue;
			}
			
			//アイコンの表示を切り替える
			if(opc.IsBlackList || opc.isHiding || !opc.isRendering)
			{
				icon.Sprite.enabled = false;
			}
			else if(isPvMap)
			{
				icon.Sprite.enabled = true;
			}
			else if(drawPersonNum <= 0 || dispCount >= 10)
			{
				//表示人数の上限を超えたら表示しない
				icon.Sprite.enabled = false;
			}
			else
			{
				dispCount++;
				icon.Sprite.enabled = true;
			}
			
			CalcIconPos(icon,opc.transform.position);
		}
	}
	
	// レーダー情報からアイコンを作るようにする
	private void _UpdateRaderOPCIcon()
	{
		List<MiniMapIcon> tmpList = new List<MiniMapIcon>();
		bool enableBL = BlackListManager.isBlackListRegistDispSettingField;
		if(m_OPCRaderEleList == null)													{	return;	}	//もしデータ取得してないなら始める
		
		if(!isPvMap && !enableBL)
		{
			for(int raderIdx = 0; raderIdx < m_OPCRaderEleList.Count; ++raderIdx){
				// BL非表示登録済みプレイヤーは表示しない
				if(blRegistUnDispOPCSeatNoList.Contains(m_OPCRaderEleList[raderIdx].seatNo)){	continue;	}
				
				//アイコン枯渇問題対策
				if(opcIconContainerList.Count + tmpList.Count > ICON_CREATE_LIMIT){	break;	}
				
				//描画中のOPCのアイコンがあればそちらを優先する
				int containerLinkIdx = opcIconContainerList.FindIndex((check)=>{
						return (int)check.linkFieldPlayer.seatId == (int)m_OPCRaderEleList[raderIdx].seatNo;
					});
				// Players with a linked container are already drawn from their controller.
				if(containerLinkIdx >= 0){	continue;	}
				
				//もし表示したくない味方ならcontinueする
				if(!IsEnableFromRaderOpcIcon(m_OPCRaderEleList[raderIdx],null)){continue;}
				
				MiniMapIcon raderIcon = null;
				int rIconIdx = opcRaderIconList.FindIndex((check)=>{
						return (int)check.SeatNo == (int)m_OPCRaderEleList[raderIdx].seatNo;
					});
				if(rIconIdx >= 0)
				{
					raderIcon = opcRaderIconList[rIconIdx];
					opcRaderIconList.RemoveAt(rIconIdx);
				}
				else
				{
					raderIcon = CreateOPCIcon();
				}
				
				raderIcon.SeatNo = m_OPCRaderEleList[raderIdx].seatNo;
				raderIcon.transform.SetParent(iconRootArea.transform);
				
				OPCIConChange(raderIcon, m_OPCRaderEleList[raderIdx].teamType, null);
				CalcIconPos(raderIcon, m_OPCRaderEleList[raderIdx].pos);
				
				tmpList.Add(raderIcon);
			}
		}
		
		//使われなかったアイコンは返却する
		for(int i = 0; i < opcRaderIconList.Count; i++)
		{
			ReturnIcon(opcRaderIconList[i]);
		}
		opcRaderIconList.Clear();
		opcRaderIconList = tmpList;
	}

	/// <summary>
	/// Hides and returns radar icons as well as linked ones, leaving both lists empty.
	/// </summary>
	private void TerminateOPCIconList()
	{
		for(int i = 0; i < opcIconContainerList.Count; i++)
		{
			ReturnIcon(opcIconContainerList[i].icon);
			opcIconContainerList[i].linkFieldPlayer = null;
			opcIconContainerList[i].icon = null;
		}
		opcIconContainerList.Clear();
		
		for(int i = 0; i < opcRaderIconList.Count; i++)
		{
			opcRaderIconList[i].Sprite.enabled = false;
			ReturnIcon(opcRaderIconList[i]);
		}
		opcRaderIconList.Clear();
	}
	
	private MiniMapIcon CreateOPCIcon()
	{
		MiniMapIcon icon = CreateIcon();
		icon.ChangeSprite(MiniMapIcon.IconKind.OPC);
		
		//背景の上に来るようにdepthを設定する
		icon.Sprite.depth = 7;
		return icon;
	}
	
	/// <summary>
	/// Skipped while a build is pending. It recolours every linked icon from its controller's team.
	/// </summary>
	public void CheckChangeOPCIcon(){
		if(m_isCreate){	return;	}
		if(opcIconContainerList == null)					{	return;	}
		for(int i = 0; i < opcIconContainerList.Count; i++)
		{
			OPCIConChange(opcIconContainerList[i].icon,opcIconContainerList[i].linkFieldPlayer.fieldPlayer.teamType,opcIconContainerList[i].linkFieldPlayer);
		}
	}
	
	public void UpdateOPCIcon(SeatNo updateSeatNo)
	{
		if(opcIconContainerList == null){	return;	}
		if(opcIconContainerList.Count <= 0)					{	return;	}
		
		int idx = opcIconContainerList.FindIndex((check)=>{
				return (int)check.icon.SeatNo == (int)updateSeatNo;
			});
		if(idx < 0)	{	return;	}
		IconLinkContainer target;
		target = opcIconContainerList[idx];
		OPCIConChange(target.icon,target.linkFieldPlayer.fieldPlayer.teamType,target.linkFieldPlayer);
	}
	
	// 描画許可対象かどうかを判別する
	private bool IsEnableFromRaderOpcIcon(MapRadarResponsePacket.MapRadarElement raderEle, FieldPlayerController opcCtr)
	{
		bool ret = false;
		if(opcCtr != null)	{
			if(opcCtr.isRendering)	{	ret = true;	}
		}else{
			if(m_PartyManager.IsPartyMemberBySeatId(raderEle.seatNo))	{	ret = true;	}
		}
		
		if(opcCtr == null)				{	return ret;	}
		if(opcCtr.IsPartyMember)	{	ret = true;	}
		return ret;
	}
	
	//OPCの表示に関わるObjectの色の変更
	private void OPCIConChange(MiniMapIcon icon, GameConstants.TeamType team, FieldPlayerController fpc){
		FieldVsRule vsRule = m_MapRule;
		switch(vsRule)
		{
		case FieldVsRule.BOSSRAID:
			icon.ChangeSprite(MiniMapIcon.IconKind.MOB);
			return;
		case FieldVsRule.QUEST:
		case FieldVsRule.ONADASHIRAID:
		case FieldVsRule.ULTIMATERAID:
			icon.ChangeSprite((m_MyPlayerCom.fieldPlayer.teamType == team) ? MiniMapIcon.IconKind.PARTY : MiniMapIcon.IconKind.OPC);
			return;
		case FieldVsRule.WVW:
		case FieldVsRule.WVW_EDGE:
		case FieldVsRule.PV:
		case FieldVsRule.OWP:
		case FieldVsRule.WVW_BOSSRAID:
		case FieldVsRule.WVW_ULTIMATERAID:
			if(PvController.m_inst == null)
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.OPC);
				return;
			}
			if(team == GameConstants.TeamType.TEAM_A)
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.PvBLUE);
			}
			else if(team == GameConstants.TeamType.TEAM_B)
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.PvRED);
			}
			else
			{
				icon.ChangeSprite(MiniMapIcon.IconKind.MOB_BOSS);
			}
			return;
		case FieldVsRule.GUILDBOSS:
			return;
		case FieldVsRule.NORMAL:
			if(TowerAttackController.m_inst != null)
			{
				icon.ChangeSprite((m_MyPlayerCom.fieldPlayer.teamType == team) ? MiniMapIcon.IconKind.PvBLUE : MiniMapIcon.IconKind.PvRED);
				return;
			}
			break;
		}
		
		//ギルドバトル中は敵味方で色を分ける
		if(GameSystem.inst.asfGuildBattleEventController != null)
		{
			icon.ChangeSprite((m_MyPlayerCom.fieldPlayer.teamType != team) ? MiniMapIcon.IconKind.PvRED : MiniMapIcon.IconKind.PvBLUE);
			return;
		}
		
		if(m_MyPlayerCom.fieldPlayer.teamType != team)
		{
			if(fpc == null)
			{
				icon.ChangeSprite((team == GameConstants.TeamType.MONSTER) ? MiniMapIcon.IconKind.MOB : MiniMapIcon.IconKind.OPC);
				return;
			}
			// An enemy whose WvW rank id is below 5 gets the boss marker with its WvW team.
			if(fpc.WvWPlayerData != null && fpc.WvWPlayerData.RankId < 5)
			{
				icon.WvWTeamType = fpc.WvWPlayerData.WvWTeamType;
				icon.ChangeSprite(MiniMapIcon.IconKind.WVW_BOSS);
				return;
			}
			icon.ChangeSprite(MiniMapIcon.IconKind.OPC);
			return;
		}
		
		if(fpc == null)
		{
			// Radar icons have no controller, so party membership is checked through the seat
			// stored on the icon.
			icon.ChangeSprite(m_PartyManager.IsPartyMemberBySeatId(icon.SeatNo) ? MiniMapIcon.IconKind.PARTY : MiniMapIcon.IconKind.OPC);
			return;
		}
		
		//プレイヤーグループは別色になる
		if(fpc.IsPartyMember)
		{
			icon.ChangeSprite(MiniMapIcon.IconKind.PARTY);
			return;
		}
		
		if(m_MyPlayerCom.fieldPlayer.guildNo > 0 && fpc.fieldPlayer.guildNo == m_MyPlayerCom.fieldPlayer.guildNo)
		{
			icon.ChangeSprite(MiniMapIcon.IconKind.GUILD_MEMBER);
			return;
		}
		
		if(fpc.fieldPlayer != null)
		{
			icon.ChangeSprite(m_FriendNoList.Contains(fpc.fieldPlayer.playerNo) ? MiniMapIcon.IconKind.FRIEND : MiniMapIcon.IconKind.OPC);
		}
	}

	/// <summary>
	/// Sends the controller to the mob or player removal path according to IsMob.
	/// </summary>
	public void RemoveIconMobOrOPC(FieldPlayerController removeOwner){
		if(removeOwner.IsMob)
		{
			RemoveMobIcon(removeOwner);
		}
		else
		{
			RemoveOPCIcon(removeOwner);
		}
	}
	//ポータル更新
	private void UpdatePortalIcon()
	{
		int i = 0;
		MiniMapIcon tmpIcon;
		
		//生成するアイコンの数設定
		int createCount = m_PortalManager.Portal.Count - m_PortalIconList.Count;
		if(0 < createCount)
		{
			//必要分生成
			for(i = 0; i < createCount;i++)
			{
				tmpIcon = CreateIcon();
				tmpIcon.ChangeSprite(MiniMapIcon.IconKind.PORTAL);
				m_PortalIconList.Add(tmpIcon);
				tmpIcon.transform.SetParent(iconRootArea.transform);
			}
		}else if(createCount < 0)
		{
			//必要数削除
			for(i = 0; i < -createCount;i++)
			{
				// Surplus icons are deactivated and pushed straight to the pool while staying
				// under iconRootArea. CreateIcon reactivates and reparents them when they are
				// reused.
				m_PortalIconList[i].gameObject.SetActive(false);
				m_NoUseIconStack.Push(m_PortalIconList[i]);
			}
			
			m_PortalIconList.RemoveRange(0,-createCount);
		}
		
		//ポータルの位置情報を更新する
		for(i =0; i < m_PortalManager.Portal.Count && i < m_PortalIconList.Count; i++)
		{
			bool tmp = false;
			if(m_PortalManager.Portal[i] != null && m_PortalManager.Portal[i].IsMinimapEnable)
			{
				CalcIconPos(m_PortalIconList[i],m_PortalManager.Portal[i].transform.position);
				tmp = m_PortalManager.Portal[i].UnlockPortal;
			}
			m_PortalIconList[i].gameObject.SetActive(tmp);
		}
	}
	
	/// <summary>
	/// Collects NPCs without IsForceDisp, resizes the icon list to match, and positions each icon
	/// with the NPC's configured offset.
	/// </summary>
	private void UpdateNPCIcon()
	{
		m_NPCList.Clear();	//リストを一度リセット
		foreach(FieldPlayerController fpc in m_NpcMane)
		{
			NPCController ctr = fpc as NPCController;
			if(ctr==null)
			{
				continue;
			}
			if(!ctr.IsForceDisp)
			{
				m_NPCList.Add(fpc);
			}
		}
		
		//差分しか必要ないのでアイコンを消す
		int createCount = m_NPCList.Count - m_NPCIconList.Count;
		int i = 0;
		if(0 < createCount)
		{
			//必要数分生成
			for(i = 0; i < createCount;i++)
			{
				//アイコンの作成
				MiniMapIcon target = CreateIcon();
				m_NPCIconList.Add(target);
				target.transform.SetParent(iconRootArea.transform);
			}
		}else if(createCount < 0)
		{
			//必要数分削除
			for(i = 0; i < -createCount;i++)
			{
				//アイコンを非表示にして空にしておく
				m_NPCIconList[i].gameObject.SetActive(false);
				m_NoUseIconStack.Push(m_NPCIconList[i]);
			}
			
			//リストの中身も
			m_NPCIconList.RemoveRange(0,-createCount);
		}
		
		//npc情報を更新していく
		Vector3 basePos;
		NPCController targetNpc;
		for(i = 0; i < m_NPCList.Count;i++)
		{
			targetNpc = (NPCController)m_NPCList[i];
			basePos = targetNpc.transform.position;
			// The offset is subtracted in world x/z. For example, an iconAdjust of (1, 2) plots
			// the icon 1 unit lower in x and 2 lower in z than the NPC.
			basePos.z = basePos.z - targetNpc.NpcElement.iconAdjust.y;
			basePos.x = basePos.x - targetNpc.NpcElement.iconAdjust.x;
			CalcIconPos(m_NPCIconList[i],basePos);
			//スプライトをセットしておく
			if(targetNpc.NpcElement.iconName != string.Empty){
				m_NPCIconList[i].ChangeNpcSprite(targetNpc.NpcElement.iconName);
			}else{
				m_NPCIconList[i].ChangeSprite(MiniMapIcon.IconKind.NPC);
			}
		}
	}

	/// <summary>
	/// Unlike the portal and NPC lists, surplus icons here are removed from the end. Every
	/// remaining icon is respawned with the object's named sprite on each refresh.
	/// </summary>
	private void UpdateFieldObjectIcon()
	{
		List<FieldObjectController> fieldObjs = SceneManager.fieldObjectManager.icon_field_objects;
			
		//差分しか必要ないのでアイコンを消す
		int i, createCount = fieldObjs.Count;
		int length = m_FieldObjectIconList.Count;
		
		if(createCount < length)
		{
			//必要数分削除
			for(i =length -1; i >= createCount;i--)
			{
				//アイコンを非表示にして空にしておく
				m_FieldObjectIconList[i].gameObject.SetActive(false);
				m_NoUseIconStack.Push(m_FieldObjectIconList[i]);
			}
			
			//リストの中身も
			m_FieldObjectIconList.RemoveRange(createCount,length - createCount);
		}else if(length < createCount)
		{
			//必要数分生成
			for(i = length; i < createCount;i++)
			{
				//アイコンの作成
				MiniMapIcon target = CreateIcon();
				m_FieldObjectIconList.Add(target);
				target.transform.SetParent(iconRootArea.transform);
			}
		}
		
		for(i = 0; i < createCount;i++)
		{
			//小マップに表示するオブジェクトの情報を更新していく
			m_FieldObjectIconList[i].ChangeSprite(fieldObjs[i].element.icon_name, 2, MiniMapIcon.BIG_SCALE);
			CalcIconPos(m_FieldObjectIconList[i],fieldObjs[i].transform.position);
		}
	}
	
	/// <summary>
	/// Prefers a pooled icon; otherwise builds one under iconRootArea. Parenting with
	/// worldPositionStays false and a z of 0 keeps the icon in the map plane.
	/// </summary>
	private MiniMapIcon CreateIcon(){
		GameObject mapObjIcon = null;
		MiniMapIcon ret = null;
		
		if(m_NoUseIconStack.Count != 0)
		{
			ret = m_NoUseIconStack.Pop();
			ret.gameObject.SetActive(true);
		}
		else
		{
			mapObjIcon = CommonApiBase.CreateUi(iconRootArea,Module.gwl<string>(3309900572u),Module.gwl<string>(1628022471u),true);
			ret = mapObjIcon.GetComponent<MiniMapIcon>();
			if(ret == null)
			{
				ret = mapObjIcon.AddComponent<MiniMapIcon>();
			}
		}
		
		ret.transform.SetParent(iconRootArea.transform, false);
		ret.Sprite.enabled = true;
		
		TransformExtend.SetLocalPosZ(ret.transform, 0.0f);
		return ret;
	}
	
	/// <summary>
	/// Small-map position relative to m_ObjTarget's top-left origin. Adding the image target offset
	/// from UpdateIcon gives zero for the player. For example, with ratio 2, width 100 and the
	/// player 10 units past the base point, the target x is 70 and the icon x is -70.
	/// </summary>
	private void CalcIconPos(MiniMapIcon icon,Vector3 targetPos)
	{
		if(m_isOpeningBigMap)
		{
			CalcBigIconPos(icon.transform,targetPos);
			return;
		}
		
		Vector2 calcPos = new Vector2( (m_MapBasePoint.x-targetPos.x)*m_ScaleRaito , (m_MapBasePoint.z-targetPos.z)*m_ScaleRaito);
		icon.transform.localPosition =  new Vector3(calcPos.x-m_ImgScale.x/2.0f,calcPos.y+m_ImgScale.y/2.0f, 0.0f);
	}
	
	/// <summary>
	/// Destroys portal, NPC, camera and player icons and the map image. It returns mob and player
	/// icons to the pool, destroys the whole pool, and clears radar data and the hidden-seat list.
	/// </summary>
	public void DestroyAllIcon(){
		m_MapImgTarget.transform.localPosition = Vector3.zero;
		
		if(m_PortalIconList.Count != 0)	
		{	
			for(int i = 0; i < m_PortalIconList.Count; i++){
				DestroyImmediate(m_PortalIconList[i].gameObject);	}
			m_PortalIconList.Clear();
	 	}
		
		if(m_MapImage != null)	
		{
			DestroyImmediate(m_MapImage);
			m_MapImage = null;
			// The scale tween lived on the destroyed image, so SettingTweenAnim adds a fresh one
			// on the next build.
			m_imageScaleTween = null;
		}
		
		if(m_NPCIconList.Count != 0)
		{
			for(int i = 0; i < m_NPCIconList.Count; i++)
			{	DestroyImmediate(m_NPCIconList[i].gameObject);	}
			m_NPCIconList.Clear();
		}
		
		if(m_CameraIcon != null)	{	DestroyImmediate(m_CameraIcon.gameObject);	}
		if(m_playerIcon != null)	{	DestroyImmediate(m_playerIcon);	}
		TerminateOPCIconList();
		TerminateMOBIconList();
		
		foreach(MiniMapIcon icon in m_NoUseIconStack)			{	DestroyImmediate(icon.gameObject);	}
		
		m_NoUseIconStack.Clear();
		m_NoUseIconStack.TrimExcess();
		
		m_MobRaderEleList.Clear();
		m_OPCRaderEleList.Clear();
		
		blRegistUnDispOPCSeatNoList.Clear();
	}
	
	/// <summary>
	/// Zooming requires the map to be visible and enabled, no tween running, and a field number
	/// below 30000.
	/// </summary>
	private bool CheckChangeMapState()
	{
		//表示対象ならマップ更新対象にする
		if(!Visible || !m_isEnableOpenBig || NetManager.inst.channelFieldNo >= RANDOM_DUNGEON_NO  || m_isPlayingTween){
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// NGUI delivers OnClick to this object's collider; clicks are ignored while paused.
	/// </summary>
	void OnClick(){
		if(PauseFilter.isPause) return;
		ChangeMapState();
	}
	
	//スケールタイプを入れ替える
	private void ChangeMapState(){
		if(!CheckChangeMapState()){
			if(m_ScalingIcon.enabled){
				m_ScalingIcon.enabled = false;
			}
			return;
		}
		m_isOpeningBigMap = !m_isOpeningBigMap;
		m_ScalingIcon.enabled = true;
		SetScalingIconSprite(m_isOpeningBigMap);
		if(m_isPlayingTween){	return;	}
		StartTweenAnim();
	}
	
	private void SetScalingIconSprite(bool isEnableOpenBig)
	{
		m_ScalingIcon.spriteName = isEnableOpenBig ? Module.gwl<string>(2614887684u) : Module.gwo<string>(2060368867u);
	}
	
	/// <summary>
	/// Turns off panel clipping so the enlarged image is not cut to the frame, and hides icons
	/// during the animation. Play(true) runs small to big and Play(false) runs big to small.
	/// </summary>
	private void StartTweenAnim()
	{
		m_isPlayingTween = true;
		
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.None;
		
		if(m_isOpeningBigMap){
			// Recomputes the tween start from the player's current position so the zoom begins
			// from the scrolled view.
			m_imagePosTween.from =  new Vector3((m_ImgScale.x/2.0f) + (m_playerTrans.position.x - m_MapBasePoint.x) * m_ScaleRaito, (-m_ImgScale.y/2.0f) + (m_playerTrans.position.z - m_MapBasePoint.z) * m_ScaleRaito , 1.0f);
		}
		
		m_ObjTarget.SetActive(false);
		iconRootArea.SetActive(false);
		m_imageScaleTween.onFinished = new UITweener.OnFinished(AnimFinishCallback);
		
		m_imageScaleTween.Play(m_isOpeningBigMap);
		m_imagePosTween.Play(m_isOpeningBigMap);
	}
	
	//tweenCallBack
	private void AnimFinishCallback(UITweener tween){
		m_isPlayingTween = false;
		m_ObjTarget.SetActive(true);
		
		if(m_isOpeningBigMap){
			SetBigMapSetting(m_ImgOriginScale * 2.0f);
		}else{
			SetMiniMapSetting();
		}
		iconRootArea.SetActive(true);
		
		//大小の切り替えに合わせて全てのアイコンの表示を更新する
		forceUpdate = true;
		UpdateIcon();
		forceUpdate = false;
		_UpdateRaderOPCIcon();
	}

	/// <summary>
	/// Restores the small scale, centres the camera and player icons on the image, updates the
	/// tween start, reapplies the minimap alpha and restores soft clipping.
	/// </summary>
	private void SetMiniMapSetting()
	{
		m_isOpeningBigMap = false;
		
		//大きさを変更する
		m_MapImage.transform.localScale = new Vector3(m_ImgOriginScale.x * m_ScaleRaito, m_ImgOriginScale.y*m_ScaleRaito ,m_MapImage.transform.localScale.z);
		m_ImgScale = (Vector2)m_MapImage.transform.localScale;
		m_imageScaleTween.from = m_MapImage.transform.localScale;
		
		//背景の位置修正
		m_ObjTarget.transform.localPosition = new Vector3(-m_ImgScale.x/2.0f,m_ImgScale.y/2.0f,0.0f);
		
		//Cameraiconの位置修正
		m_CameraIcon.transform.localPosition = new Vector3(m_ImgScale.x/2.0f,-m_ImgScale.y/2.0f,0.0f);
		m_CameraIcon.Center = new Vector2(m_CameraIcon.transform.localPosition.x, m_CameraIcon.transform.localPosition.y);
		ChangMapImageAlpha();

		//プレイヤーアイコンの位置調整
		m_playerIcon.transform.localPosition = new Vector3(m_ImgScale.x/2.0f,-m_ImgScale.y/2.0f,0.0f);
		
		UIPanel panel = GetComponent<UIPanel>();
		panel.clipping = UIDrawCall.Clipping.SoftClip;
	}
	
	/// <summary>
	/// Only caches the values. For example, m_Scale 1 and m_DispAlpha 1 give ratio 2 and alpha 0.3;
	/// any other values give 4 and 0.5.
	/// </summary>
	private void SetMiniMapOption(OptionMiniMapSettingWindow.MiniMapSetting in_Setting)
	{
		m_isMiniMapDisp = (in_Setting.m_isDisp == OptionMiniMapSettingWindow.IsDisp.TRUE);
		m_ScaleRaito = (in_Setting.m_Scale == 1) ? ((int)SCALE_RAITO.NORMAL) : ((int)SCALE_RAITO.SCALE_UP);
		m_Alpha = (in_Setting.m_DispAlpha == 1) ? ALPHA_SMALL : ALPHA_DEFAULT;
	}
	
	/// <summary>
	/// Returns early when the map is hidden. Otherwise it rebuilds only if a TitleWindowExec
	/// instance exists, then reapplies the small layout with a forced refresh.
	/// </summary>
	public void SetMiniMapSettingWithRefresh(OptionMiniMapSettingWindow.MiniMapSetting in_Setting)
	{
		//設定＋初期設定
		SetMiniMapOption(in_Setting);
		
		if(in_Setting.m_isDisp == OptionMiniMapSettingWindow.IsDisp.FALSE)	{	return;	}
		if(!IsMiniMapDisp)	{	return;	}
		
		if(TitleWindowExec.m_instance != null){
			m_isCreate = true;
		}
		
		//ミニマップの表示を切り替える
		ChildOnOff(true);
		SetMiniMapSetting();
		
		forceUpdate = true;
		UpdateIcon();
		forceUpdate = false;
	}
	
	//現在のマップ透過度からマップ画像の透過表現を変更
	private void ChangMapImageAlpha() {
		UISprite tmpGrid = m_MapImage.GetComponent<UISprite>();
		if(tmpGrid != null) tmpGrid.alpha = ((m_isOpeningBigMap)? 1.0f : m_Alpha);
	}
	private void CalcBigMapScaleRaito(Vector2 scale)
	{
		m_BigMapImageScaleRaito = (scale.x < scale.y) ? (SCALE_MAX/scale.y) : (SCALE_MAX/scale.x);
	}
	
	/// <summary>
	/// The incoming scale is origin x 2, multiplied here by the fit ratio. The image and icon
	/// layers are moved by the negation of the window position, and the camera centre is put on the
	/// player icon.
	/// </summary>
	public void SetBigMapSetting(Vector2 scale)
	{
		scale = scale * m_BigMapImageScaleRaito;
		
		//大きさを変更する
		m_MapImage.transform.localScale = scale;
		
		//背景の位置修正
		Vector3 localPos = transform.localPosition;
		m_ObjTarget.transform.localPosition = new Vector3(-localPos.x,-localPos.y,localPos.z);
		m_MapImgTarget.transform.localPosition = new Vector3(-localPos.x,-localPos.y,localPos.z);
		
		//プレイヤーアイコン・カメラアイコンの位置調整
		CalcBigIconPos(m_playerIcon.transform,m_playerTrans.position);
		m_CameraIcon.Center = m_playerIcon.transform.localPosition;

		ChangMapImageAlpha();
	}
	
	/// <summary>
	/// An object at the base point lands on the image's top-left corner, for example (-250, 250)
	/// for a 500 x 500 image. Each world unit of distance then adds 2 x m_BigMapImageScaleRaito,
	/// matching the image scale.
	/// </summary>
	private void CalcBigIconPos(Transform iconTrans, Vector3 ObjPos)
	{
		Vector3 distance =  m_MapBasePoint - ObjPos;
		Vector3 localDist = iconTrans.localPosition;
		
		localDist.x = -(m_MapImage.transform.localScale.x)/2.0f + distance.x * 2.0f * m_BigMapImageScaleRaito;
		localDist.y = (m_MapImage.transform.localScale.y)/2.0f + distance.z * 2.0f * m_BigMapImageScaleRaito;
		iconTrans.localPosition = localDist;
	}
	
	//ブラックリストメディエーターに渡すオブジェクトを指定する
	public List<GameObject> GetFocusObjList()
	{
		List<GameObject> ret = new List<GameObject>();
		
		ret.Add(gameObject);
		
		return ret;
	}
	
	//IconをStackに戻す
	private void ReturnIcon(MiniMapIcon icon){
		if(icon == null){
			return;
		}
		
		icon.gameObject.SetActive(true);
		m_NoUseIconStack.Push(icon);
		icon.Sprite.enabled = false;
		//アイコンルート以外にくっつけると移動命令を受けないので、生成Stackグループと親子付けする
		icon.transform.SetParent(iconStackRoot.transform,false);
	}
}
