/*
 * Tracks the local player, other player characters, mobs and NPCs that share seat numbers, and
 * answers lookups over them: finding a character by seat, collecting targets by team and a
 * bit-flag mask, and picking the nearest character under a screen point. Awake reads shadow limits
 * from constant data, and Start caches the managers and the local player, so the lookups need
 * Start to have run first. LateUpdate turns shadow objects on or off about once per second under a
 * shared per-pass counter. It also builds and caches an event-staff NPC table on first use, which
 * ClearConstCache discards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using static GameConstants;

public class FieldPlayerManager : MonoBehaviour {
	//　フィールドキャラを管理
	
	public static FieldPlayerManager inst;
	
	private NPCManager  npcManager;
	private MobManager  mobManager;
	private OPCManager  opcManager;
	private GameObject  myPlayer;
	private FieldPlayerController myPlFldPl;

	/// <summary>
	/// Seconds between shadow passes in LateUpdate.
	/// </summary>
	private readonly float SHADOW_INTERVAL = 1.0f;
	/// <summary>
	/// Overwritten in Awake by the constant-data entry chosen by the player's shadow option.
	/// </summary>
	public  int    SHADOW_NUM_LIMIT  = 30;	// 影の枚数制限
	private float  SHADOW_DRAW_DISTANCE = 20.0f;

	private float m_ShadowUPdateTime = 0;
	/// <summary>
	/// Counts shadows enabled in the current pass; OPCs are checked before mobs, so OPCs use up the
	/// limit first.
	/// </summary>
	private int   m_shadowCounter    = 0;

	public bool debug_isPVTestMode  = false;

	public int  nameDispKind;
	/// <summary>
	/// Set by nameDispChange as (index + 2) * 10; the default of 20 matches index 0.
	/// </summary>
	public int  dispDist; // 10m単位で設定

	/// <summary>
	/// Built lazily by GetEventStaffNPC and set back to null by ClearConstCache.
	/// </summary>
	private CompactDictionary<int,NPCElement> eventStaffNPCDict { get; set; }

	// Use this for initialization
	void Awake () {
		inst = this;
		
		// 影の描画数
		ConstElement elem = GlobalResources.GLOBAL_RESOURCES.constData.Find(ConstData.Type.PLAYER_SHADOW_NUM_LIMIT.ToString());
		// A missing entry leaves both the limit and the distance at their defaults.
		if(elem == null) {
			return;
		}
		// The saved shadow option picks the column; PlayerPrefs returns 0 when the key is unset.
		// int.Parse throws if the text is not a number.
		SHADOW_NUM_LIMIT = int.Parse( elem.value[PlayerPrefs.GetInt(SystemSettingData.KeyName.ShadowOption.ToString())] );

		elem = GlobalResources.GLOBAL_RESOURCES.constData.Find(ConstData.Type.PLAYER_SHADOW_DISTANCE.ToString());
		if(elem == null) {
			return;
		}
		SHADOW_DRAW_DISTANCE = float.Parse( elem.value[0], CultureInfo.InvariantCulture );
	}
	
	// Use this for initialization
	void Start () {
		mobManager = SceneManager.mobManager;
		opcManager = SceneManager.opcManager;
		npcManager = SceneManager.npcManager;
		
		myPlayer   = GameObject.Find( SceneManager.MY_PLAYER_NAME );
		myPlFldPl  = myPlayer.GetComponent<FieldPlayerController>();

		nameDispKind = 3;
		dispDist     = 20;
	}

	public FieldPlayerController GetFieldPlayerBySeatId( SeatNo seatId ){
		FieldPlayerController ret;
		// The local player is checked first. A null result means no OPC or mob holds the seat
		// either.
		if(myPlFldPl.seatId == seatId){
			ret = myPlFldPl;
		} else {
			// シートNoはmob,opc使いまわすのでOPC探してだめならmobというのでいいと思う
			ret = opcManager.GetOPCBySeatId( seatId );
			if(ret == null){
				ret = mobManager.GetMobBySeatId( seatId );
			}
		}
		return ret;
	}

	public List<FieldPlayerController> GetTargets( FieldPlayer owner,int hitTgtType )
	{
		return GetTargets(hitTgtType, owner.teamType , owner.SeatId );
	}

	// 索敵
	public List<FieldPlayerController> GetTargets(int hitTgtType,GameConstants.TeamType owner_team , SeatNo owner_seatId )
	{
		List<FieldPlayerController> targets = new List<FieldPlayerController> ();

		FieldPlayerController target;
		
		// Mask bits: 0 enemy, 1 ally, 2 self, 3 party. For example, 5 (binary 101) selects enemies
		// plus the owner.
		bool hitTgt_Ally = ((hitTgtType & (1 << 1)) != 0);
		bool hitTgt_Enemy = ((hitTgtType & (1 << 0)) != 0);
		bool hitTgt_Self = ((hitTgtType & (1 << 2)) != 0);
		bool hitTgt_Party = ((hitTgtType & (1 << 3)) != 0);

		FieldPlayerController owner = GetFieldPlayerBySeatId(owner_seatId);
		if(owner != null && hitTgt_Self) {
			targets.Add( owner );
		}

		{
			// monster親
			var tMob = mobManager.GetMobBySeatId(owner_seatId);
			// A mob counts as summoned when its summoner seat differs from the default SeatNo.
			bool hasSummoner = tMob != null && tMob.PlayerSummonerSeatNo != default(SeatNo);

			FieldPlayerController ownerBoss = null;
			if (hasSummoner)
			{
				ownerBoss = GetFieldPlayerBySeatId(tMob.PlayerSummonerSeatNo);
			}

			// 自分のプレイヤー
			FieldPlayerController targetMyPlayer = myPlFldPl;

			// The owner's seat is excluded here and in both loops, so self is added only by the
			// self bit. A default team never counts as a target.
			if(targetMyPlayer != null && targetMyPlayer.fieldPlayer != null
				&& targetMyPlayer.fieldPlayer.SeatId != owner_seatId
				&& targetMyPlayer.fieldPlayer.teamType != default(GameConstants.TeamType))
			{
				if( hitTgt_Enemy && targetMyPlayer.fieldPlayer.teamType != owner_team) {
					targets.Add( targetMyPlayer );
				} else if( hitTgt_Ally && targetMyPlayer.fieldPlayer.teamType == owner_team) {
					targets.Add( targetMyPlayer );
				} else if( hitTgt_Party && targetMyPlayer.fieldPlayer.teamType == owner_team) {
					// 持ち主か召喚主がパーティメンバーなら対象にする
					if(owner != null && PartyManager.inst.IsPartyMember(owner.fieldPlayer.playerNo))
					{
						targets.Add( targetMyPlayer );
					} else if(hasSummoner && ownerBoss != null && PartyManager.inst.IsPartyMember(ownerBoss.fieldPlayer.playerNo))
					{
						targets.Add( targetMyPlayer );
					}
				}
			}
		}
		
		if(opcManager != null)
		{
			foreach( var opc in opcManager ){
				target = opc as FieldPlayerController;
				
				if( target.fieldPlayer.SeatId == owner_seatId) {
					continue;
				}
				
				if( target.fieldPlayer.teamType == default(GameConstants.TeamType)) {
					continue;
				}
				
				// Enemy is tested first, so a target needs only one matching bit to be added. Each
				// target is added at most once.
				if( hitTgt_Enemy && target.fieldPlayer.teamType != owner_team) {
					targets.Add(target);
				} else if( hitTgt_Ally && target.fieldPlayer.teamType == owner_team) {
					targets.Add(target);
				}
			}
		}
		
		// With no mob manager, only the self, local-player and OPC results are returned.
		if(mobManager == null)
		{
			return targets;
		}
		
		foreach( var mob in mobManager ){
			target = mob as FieldPlayerController;
			
			if( target.fieldPlayer.SeatId == owner_seatId) {
				continue;
			}
			
			if( target.fieldPlayer.teamType == default(GameConstants.TeamType)) {
				continue;
			}
			
			if( hitTgt_Enemy && target.fieldPlayer.teamType != owner_team) {
				targets.Add(target);
			} else if( hitTgt_Ally && target.fieldPlayer.teamType == owner_team) {
				targets.Add(target);
			}
		}
		
		return targets;
	}
	
	// スクリーン座標で最も手前に当たったプレイヤーを返す。
	// npcCondition, opcConditionがnullでなければプレディゲートに適合させて、成功すれば判定に加える。
	public FieldPlayer GetFieldPlayerByScreenPosition(
		Vector2 scPos, 
		float limDist,
		float adjustRadius,
		System.Predicate<FieldPlayerController> npcCondition = null, 
		System.Predicate<FieldPlayerController> opcCondition = null
		)
	{
		FieldPlayer selPlayer = null;
		// The hit with the smallest depth wins, so the closest character under the point is
		// chosen.
		float minZ = float.MaxValue;

		// OPC判定
		foreach( var opc in opcManager ){
			var opcCtrl = opc as FieldPlayerController;
			if( opcCondition != null ){
				if( ! opcCondition(opcCtrl) ) continue;
			}
			
			GetFieldPlayerByScreenPositionInnerTest( opcCtrl, scPos, limDist, adjustRadius, ref minZ, ref selPlayer);
		}
		
		// NPC判定
		foreach( var npc in npcManager ){
			var npcCtrl = npc as NPCController;
			
			if( npcCondition != null ){
				if( ! npcCondition(npcCtrl) ) {
					continue;
				}
			}

			float npcAdjustRadius;
			
			// NPC以外のオブジェクトは判定半径を広げる
			if(npcCtrl.NpcElement.objType == 1) {
				npcAdjustRadius = adjustRadius;
			} else {
				npcAdjustRadius = adjustRadius * 2.5f;
			}
			
			GetFieldPlayerByScreenPositionInnerTest( npcCtrl, scPos, limDist, npcAdjustRadius, ref minZ, ref selPlayer );
		}
		
		return selPlayer;
	}
	
	private void GetFieldPlayerByScreenPositionInnerTest(FieldPlayerController gObj, Vector2 scPos, float limDist, float adjustRadius ,ref float minZ, ref FieldPlayer selPlayer) {
		if( gObj != null ){
			float hitZ;
			bool  isHit = gObj.IsHitScreenPosition(scPos, out hitZ, limDist, adjustRadius);
			if(isHit){
				// The strict comparison means an equal depth found later does not replace the
				// earlier hit, so OPCs win ties against NPCs.
				if( hitZ < minZ ){
					selPlayer = gObj.fieldPlayer;
					minZ      = hitZ;
				}
			}
		}
	}

	public GameObject GetMyPlayer(){
		return myPlayer;
	}

	public MobManager GetMobManager(){
		return mobManager;
	}

	public OPCManager GetOPCManager(){
		return opcManager;
	}

	public void Reset(){
		mobManager.Reset();
		opcManager.Reset();
	}
	
	// 表示の変更を走らせる
	public void nameDispChange(int in_dispDist, int in_kind)
	{
		// Maps a setting index to a distance: 0 gives 20 and 3 gives 50.
		dispDist	= (in_dispDist+2)*10;
		nameDispKind = in_kind;
	}

	public void Remove( SeatNo seatId ){
		var fieldPl = GetFieldPlayerBySeatId( seatId );
		// The controller is passed to both managers, since the seat lookup does not say which one
		// holds it.
		if( fieldPl != null ){
			// 削除処理を走らせる。
			opcManager.Remove( fieldPl );
			mobManager.Remove( fieldPl );
		}
	}
	
	public float GetDrawDist(){
		// 表示中トしてるオブジェクトが見えるようになるため、どちらか大きい方を返す
		return Mathf.Max(mobManager.GetDrawDist(), opcManager.GetDrawDist());
	}
	
	private void LateUpdate()
	{
		// Shadow visibility is rechecked once per interval instead of every frame.
		if (Time.time > m_ShadowUPdateTime + SHADOW_INTERVAL)
		{
			Transform plTrans = myPlayer.transform;
			{
				for (int i = 0; i < opcManager.GetOPCCount(); ++i)
				{
					CheckShadowDraw(opcManager.GetOPCCtrl(i), plTrans);
				}
			}
			
			{
				for (int i = 0; i < mobManager.GetMobCount(); ++i)
				{
					CheckShadowDraw(mobManager.GetMobCtrl(i), plTrans);
				}
			}
			
			// The counter is reset after the pass, so each pass starts with a full budget.
			m_shadowCounter = 0;
			m_ShadowUPdateTime = Time.time;
		}
	}
	
	private void CheckShadowDraw(FieldPlayerController fieldPl, Transform plTrans)
	{
		if (fieldPl.ShadowObj)
		{
			// Characters that are not being drawn drop their shadow without using up the budget.
			if (!fieldPl.isRendering || !fieldPl.IsModelRender)
			{
				if (fieldPl.ShadowObj.activeSelf)
				{
					fieldPl.ShadowObj.SetActive(false);
				}
				return;
			}
			
			if (m_shadowCounter < SHADOW_NUM_LIMIT)
			{
				Vector3 distance = plTrans.position - fieldPl.transform.position;
				// Squared lengths avoid a square root: a distance of 20 is compared as 400.
				if (distance.sqrMagnitude < (SHADOW_DRAW_DISTANCE * SHADOW_DRAW_DISTANCE))
				{
					if (!fieldPl.ShadowObj.activeSelf)
					{
						fieldPl.ShadowObj.SetActive(true);
					}
					m_shadowCounter++;
				}
				else
				{
					if (fieldPl.ShadowObj.activeSelf)
					{
						fieldPl.ShadowObj.SetActive(false);
					}
				}
			}
			else
			{
				if (fieldPl.ShadowObj.activeSelf)
				{
					fieldPl.ShadowObj.SetActive(false);
				}
			}
		}
	}
	
	public NPCElement GetEventStaffNPC(int playerNo)
	{
		if(eventStaffNPCDict == null) {
			eventStaffNPCDict = new CompactDictionary<int, NPCElement>();
			var staffRows = GlobalResources.GLOBAL_RESOURCES.constData.FindList(ConstData.Type.EVENT_STAFF_NPC.ToString());
			for(int i=0; i<staffRows.Count; i++) {
				var elem = staffRows[i];
				int npcId;
				int eventStaff;
				// Rows whose first two values do not parse, or whose NPC id has no entry, are
				// skipped. Duplicate keys keep the last row.
				if(int.TryParse(elem.value[0], out npcId) && int.TryParse(elem.value[1], out eventStaff)) {
					var npcElem = GlobalResources.GLOBAL_RESOURCES.npcData.find(eventStaff);
					if(npcElem != null) {
						eventStaffNPCDict[npcId] = npcElem;
					}
				}
			}
		}
		NPCElement res = null;
		// Returns null when the player number has no staff entry.
		eventStaffNPCDict.TryGetValue(playerNo, out res);
		
		return res;
	}
	
	public void ClearConstCache()
	{
		// The next GetEventStaffNPC call rebuilds the table from constant data.
		eventStaffNPCDict = null;
	}
}
