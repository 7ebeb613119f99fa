/*
 * Keeps the list of live portal gates in the scene and a queue of portals whose creation is put
 * off. Each gate is built the same way: CreatePortalObjBase makes an empty GameObject with a name
 * at the position, then a PortalController (or the challenge subclass) is added. An effect object
 * from EffectManager is parented at local zero, and Init is called. Time-limited and user raid
 * portals go into the queue, and Update builds each one once the player is outside its skip
 * distance (time-limited ones only inside their display window). Removal destroys the gate's
 * GameObject and drops it from the list, and any quest clear restarts the unlock coroutine on
 * every listed portal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ポータル管理
/// </summary>
public class PortalManager : MonoBehaviour
{
	#region CONST/STATIC/ReadOnly
	public static readonly string RELESE_PORTAL_EFF_NAME = "PortalEffRelese";
	public static readonly string NOT_RELESE_PORTAL_EFF_NAME = "PortalEffNotRelese";
	#endregion
	
	#region メンバ変数
	/// <summary>
	/// Gates added through AddPortal or directly in SetPortalFloorIdNear; entries that compare to
	/// null, as destroyed Unity objects do, are skipped by GetCollidedPortal and pruned by GetNear.
	/// </summary>
	private List<PortalController> portalList;
	/// <summary>
	/// Returns the same list instance, so a caller that edits it changes the manager's own state.
	/// </summary>
	public List<PortalController> Portal { get { return portalList; } }

	/// <summary>
	/// One deferred creation request; reserve_type picks the branch in Update, which reads only the
	/// fields that the matching Init method fills.
	/// </summary>
	private class PortalCreateReserve
	{
		public enum ReserveType
		{
			USER_RAID,
			TIME_LIMIT,
		}

		public ReserveType reserve_type;
		public Vector3 pos;
		public PortalController.PortalType type;
		public PortalLooksType looks;
		public int toField;
		public int toEnt;
		public string name;
		public float DispNameTall;//名前表示高さ
		public int raid_uid;
		public int raid_id;
		public int reception_index;
		public float create_skip_dist;
		public FieldPortalElement portalEle;//生成に必要な要素
		/// <summary>
		/// Defaults; create_skip_dist is the radius around pos that the player must be outside
		/// before the request is built.
		/// </summary>
		public PortalCreateReserve()
		{
			reserve_type = ReserveType.USER_RAID;
			pos = new Vector3(0f, 0f, 0f);
			type = PortalController.PortalType.NORMAL;
			looks = PortalLooksType.Entrance;
			toField = 0;
			toEnt = 0;
			name = string.Empty;
			DispNameTall = 0.0f;
			raid_uid = 0;
			raid_id = 0;
			reception_index = 0;
			create_skip_dist = 2.0f;
			portalEle = null;
		}

		/// <summary>
		/// The display name is the table format string filled with reception_index; DispNameTall is
		/// set to 2.5 because Update copies it to the portal only when it is above zero.
		/// </summary>
		public void InitUserRaidPortal(Vector3 pos,int toField,int toEnt,int raid_uid,int reception_index,int raid_id)
		{
			reserve_type = ReserveType.USER_RAID;
			this.pos = pos;
			this.toField = toField;
			this.toEnt = toEnt;
			this.raid_uid = raid_uid;
			this.raid_id = raid_id;
			this.reception_index = reception_index;
			type = PortalController.PortalType.USER_RAID;
			looks = PortalLooksType.Entrance;
			create_skip_dist = 2.0f;
			name = string.Format(StringTable.GetStringTable(StringTable.TableData.ST_FORMAT_USER_RAID_COUNT), this.reception_index);
			DispNameTall = 2.5f;
		}

		/// <summary>
		/// Only the position and the element are kept here; the element's own data is handed to
		/// CreateNormalPortal once the display window is open.
		/// </summary>
		public void InitDispTimeLimitPortal(FieldPortalElement ele)
		{
			reserve_type = ReserveType.TIME_LIMIT;
			pos = ele.position;
			type = PortalController.PortalType.NORMAL;
			looks = PortalLooksType.Entrance;
			create_skip_dist = 2.0f;
			portalEle = ele;
		}

	}

	/// <summary>
	/// Pending requests; for user raids there is at most one per raid_uid, kept so by
	/// AddReserveNewUserRaidPortal.
	/// </summary>
	private List<PortalCreateReserve> reserve_potalList;
	#endregion

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		portalList = new List<PortalController>();
		reserve_potalList = new List<PortalCreateReserve>();
		// Needs GameSystem.inst and its questManager to exist at Awake; OnDestroy checks both for
		// null before unsubscribing.
		GameSystem.inst.questManager.OnClearQuestEvent += OnClearQuest;
	}

	/// <summary>
	/// 終了
	/// </summary>
	void OnDestroy()
	{
		if (GameSystem.inst != null)
		{
			if(GameSystem.inst.questManager != null)
				GameSystem.inst.questManager.OnClearQuestEvent -= OnClearQuest;
		}
	}

	void Update()
	{
		// Nothing is built until a player exists, because every request is measured against the
		// player's position.
		if (PlayerController.inst == null)
		{
			return;
		}

		//予約配置
		if (reserve_potalList.Count > 0)
		{
			// Walks from the end so RemoveAt(index) never shifts an entry not yet visited; with
			// three entries, removing index 2 leaves indices 0 and 1 in place.
			int index = reserve_potalList.Count - 1;
			//距離チェック
			while (index >= 0)
			{
				PortalCreateReserve r = reserve_potalList[index];
				// A request is handled only while the player is not within create_skip_dist (2
				// units by default) of its position; otherwise it stays queued and is checked
				// again next frame.
				if (!CommonUtilBase.IsInDistance(r.create_skip_dist, r.pos, PlayerController.inst.transform.position, true))
				{
					PortalController p;
					switch (r.reserve_type)
					{
						case PortalCreateReserve.ReserveType.TIME_LIMIT:
							// Built only while server time lies between dispStartDate and
							// dispEndDate inclusive; before the start, or after the end, the
							// request stays in the queue unbuilt.
							if ((SceneManager.serverTimeManager.SeverTime >= r.portalEle.dispStartDate && SceneManager.serverTimeManager.SeverTime <= r.portalEle.dispEndDate))
							{
								p = CreateNormalPortal(r.portalEle);
								StartCoroutine(p.UnlockCheck());
								reserve_potalList.RemoveAt(index);
							}
							break;
						case PortalCreateReserve.ReserveType.USER_RAID:
							string eff_name = string.Empty;
							// If the raid data is missing or has an empty portal_effect, the
							// looks-based overload is used with no unlock coroutine; otherwise the
							// effect-file overload is used with collision distance 1 and no unlock
							// quests.
							UserRaidElement raid = GlobalResources.GLOBAL_RESOURCES.userRaidData.find(r.raid_id);
							if (raid != null)
							{
								eff_name = raid.portal_effect;
							}
							if (eff_name == string.Empty)
							{
								p = CreatePortal(r.pos, r.type, r.looks, r.toField, r.toEnt);
							}
							else
							{
								p = CreatePortal(0, r.pos, r.type, r.looks, r.toField, r.toEnt, eff_name, string.Empty, 1f, 0, 0);
								StartCoroutine(p.UnlockCheck());
							}
							// UserRaidUID is what the duplicate check in
							// AddReserveNewUserRaidPortal and RemoveFromPortalUserRaidUId match
							// on.
							p.UserRaidUID = r.raid_uid;
							p.SetText(r.name);
							if(r.DispNameTall > 0f)
							{
								p.DispNameTall = r.DispNameTall;
							}
							AddPortal(p);
							reserve_potalList.RemoveAt(index);
							break;
					}
				}
				index--;
			}
		}

	}

	/// <summary>
	/// dispendDate付きの物
	/// </summary>
	/// <returns></returns>
	private bool CheckExistDispEndDatePortalList()
	{
		// Returns true at the first portal with isSetDispEnd set, and false for an empty list or
		// when none has it.
		int index = 0;
		while (index < portalList.Count)
		{
			if (portalList[index].isSetDispEnd)
			{
				return true;
			}
			++index;
		}
		return false;
	}

	/// <summary>
	/// 通常のポータルを作成(データが必要な)
	/// </summary>
	/// <param name="portalEle"></param>
	/// <returns></returns>
	private PortalController CreateNormalPortal(FieldPortalElement portalEle)
	{
		Vector3 position = portalEle.position;
		// Every setting comes from the data element; DispEndDate is set only for time-limited
		// elements, and the portal is registered before it is returned.
		PortalController portal = CreatePortal(portalEle.portal_id, position, PortalController.PortalType.NORMAL,PortalLooksType.Entrance, portalEle.to_field_no, portalEle.to_spwan_no, portalEle.effect_file_name, portalEle.no_release_effect_file_name,
													  portalEle.collided_dist, portalEle.unlock_quest_id1, portalEle.unlock_quest_id2);
		portal.portal_id = portalEle.portal_id;
		portal.SetText(portalEle.disp_name);
		portal.DispNameTall = portalEle.disp_name_tall;
		portal.IsMinimapEnable = portalEle.is_minimap_enable;
		if(portalEle.isDispTimeLimit)
		{
			portal.DispEndDate = portalEle.dispEndDate;
		}
		AddPortal(portal);
		return portal;
	}

	/// <summary>
	/// ポータルを追加し返す
	public PortalController AddNewPortal(FieldPortalElement portalEle)
	{
		// A time-limited element outside its window is queued and the call returns null; with
		// dispStartDate 100 and server time 90, Update builds it once the time reaches 100 and the
		// player is clear of the spot.
		var isCreate = true;//そのままポータルが生成可能か
		//時間制限付きポータルの場合
		if(portalEle.isDispTimeLimit)
		{
			isCreate = (SceneManager.serverTimeManager.SeverTime >= portalEle.dispStartDate && SceneManager.serverTimeManager.SeverTime <= portalEle.dispEndDate);
			if (!isCreate)
			{
				var r = new PortalCreateReserve();
				r.InitDispTimeLimitPortal(portalEle);
				reserve_potalList.Add(r);
			}
		}

		if(isCreate)
			return CreateNormalPortal(portalEle);

		return null;
	}

	/// <summary>
	/// ポータルを追加し返す
	/// </summary>
	/// <param name="to_field_no">移動先フィールド番号</param>
	/// <param name="to_spwan_no">移動先スポーン番号</param>
	/// <param name="position">位置</param>
	/// <returns></returns>
	public PortalController AddNewPortal(int to_field_no , int to_spwan_no , Vector3 position)
	{
		// Each shorter overload forwards to the six-argument version, filling portalId 0, Entrance
		// looks and no toPos as needed.
		return AddNewPortal(0, to_field_no, to_spwan_no, position);
	}
	/// <summary>
	/// ポータルを追加し返す
	/// </summary>
	/// <param name="to_field_no">移動先フィールド番号</param>
	/// <param name="to_spwan_no">移動先スポーン番号</param>
	/// <param name="position">位置</param>
	/// <returns></returns>
	public PortalController AddNewPortal(int portalId , int to_field_no , int to_spwan_no , Vector3 position)
	{
		return AddNewPortal(portalId, to_field_no, to_spwan_no, position, null);
	}

	/// <summary>
	/// ポータルを追加し返す
	/// </summary>
	/// <param name="to_field_no">移動先フィールド番号</param>
	/// <param name="to_spwan_no">移動先スポーン番号</param>
	/// <param name="position">位置</param>
	/// <returns></returns>
	public PortalController AddNewPortal(int portalId, int to_field_no, int to_spwan_no, Vector3 position, Vector3? toPos)
	{
		return AddNewPortal(portalId, to_field_no, to_spwan_no, position, PortalLooksType.Entrance, toPos);
	}

	/// <summary>
	/// ポータルを追加し返す
	/// </summary>
	/// <param name="to_field_no">移動先フィールド番号</param>
	/// <param name="to_spwan_no">移動先スポーン番号</param>
	/// <param name="position">位置</param>
	/// <returns></returns>
	public PortalController AddNewPortal(int to_field_no, int to_spwan_no, Vector3 position, PortalLooksType looks)
	{
		return AddNewPortal(0, to_field_no, to_spwan_no, position, looks, null);
	}

	/// <summary>
	/// ポータルを追加し返す
	/// </summary>
	/// <param name="to_field_no">移動先フィールド番号</param>
	/// <param name="to_spwan_no">移動先スポーン番号</param>
	/// <param name="position">位置</param>
	/// <returns></returns>
	public PortalController AddNewPortal(int portalId, int to_field_no, int to_spwan_no, Vector3 position, PortalLooksType looks, Vector3? toPos)
	{
		Vector3 pos = position;
		// Always a NORMAL portal built through the looks-based CreatePortal path.
		PortalController portal = CreatePortal(portalId, pos, PortalController.PortalType.NORMAL, looks, to_field_no, to_spwan_no,toPos);
		AddPortal(portal);
		return portal;
	}

	/// <summary>
	/// 一番近いportalのlook typerを変える
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="new_typr"></param>
	public void ChangeNearPortal(Vector3 pos, PortalLooksType new_typr)
	{
		// Takes the first portal in list order within 5 units, which need not be the nearest one.
		var portal = portalList.Find(obj => (obj.transform.position - pos).magnitude < 5.0f);
		if (portal == null)
		{
			return;
		}
		if (portal.locksType == new_typr)
		{
			return;
		}
		// The replacement keeps only the destination field, spawn and position; id, name and
		// effects of the old gate are not carried over. The old gate is read before
		// DestroyImmediate.
		AddNewPortal(portal.toFieldNo, portal.toEntransNo, portal.transform.position, new_typr);
		GameObject.DestroyImmediate(portal.gameObject);
		portalList.Remove(portal);
	}

	public PortalController AddNewMyTowerPortal(Vector3 pos)
	{
		// The destination field and spawn are both 0 for this type.
		PortalController portal = CreatePortal(pos, PortalController.PortalType.MYTOWER, PortalLooksType.Entrance, 0, 0);
		AddPortal(portal);
		return portal;
	}

	public PortalController AddNewEvolutionPortal(Vector3 pos , int toField, int toEnt)
	{
		PortalController portal = CreatePortal(pos, PortalController.PortalType.EVOLUTION, PortalLooksType.Entrance, toField, toEnt);
		AddPortal(portal);
		return portal;
	}

	/// <summary>
	/// マップクエスト用ポータル
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="toField"></param>
	/// <param name="toEnt"></param>
	/// <returns></returns>
	public PortalController AddNewMapQuestPortal(Vector3 pos, int toField, int toEnt)
	{
		PortalController portal = CreatePortal(pos, PortalController.PortalType.QUEST_MAP, PortalLooksType.Entrance, toField, toEnt);
		AddPortal(portal);
		return portal;
	}

	/// <summary>
	/// マップクエスト用ポータル（次へ）
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="toField"></param>
	/// <param name="toEnt"></param>
	/// <returns></returns>
	public PortalController AddNewGraidQuestNextPortal(Vector3 pos, int toField, int toEnt, int next_quest_id)
	{
		PortalController portal = CreatePortal(pos, PortalController.PortalType.GRAID_QUEST_NEXT, PortalLooksType.Entrance, toField, toEnt);
		// NextQuestID is set after Init, so Init itself does not see it.
		portal.NextQuestID = next_quest_id;
		AddPortal(portal);
		return portal;
	}


	/// <summary>
	/// その他ポータルを作る
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="toField"></param>
	/// <param name="toEnt"></param>
	/// <returns></returns>
	public PortalController AddNewEtcPortal(Vector3 pos, int toField, int toEnt)
	{
		PortalController portal = CreatePortal(pos, PortalController.PortalType.ETC, PortalLooksType.Entrance, toField, toEnt);
		AddPortal(portal);
		return portal;
	}

	public PortalController AddNewChallengePortal(int to_field_no, int to_spwan_no, Vector3 position)
	{
		// Goes through CreateChallengePortal, so the returned portal starts disabled.
		PortalController portal = CreateChallengePortal(position, PortalLooksType.Entrance, to_field_no, to_spwan_no);
		AddPortal(portal);
		return portal;
	}

	/// <summary>
	/// 誰かが開いた討伐通知ポータルをユーザーが見つけるとリザーブに登録される。
	/// その後プレイヤーが判定距離の外にいる時に自動で作成される。
	/// </summary>
	/// <param name="toField"></param>
	/// <param name="toEnt"></param>
	/// <param name="pos"></param>
	public void AddReserveNewUserRaidPortal(int toField, int toEnt, Vector3 pos, int raid_uid, int reception_index,int raid_id)
	{
		// If a live portal or a queued request already carries this raid_uid the call does
		// nothing, so repeated notices for one raid yield one gate.
		PortalController p = portalList.Find(obj => obj.UserRaidUID == raid_uid);
		if (p != null)
		{
			return;
		}
		PortalCreateReserve r = reserve_potalList.Find(obj => obj.raid_uid == raid_uid);
		if (r != null)
		{
			return;
		}

		r = new PortalCreateReserve();
		r.InitUserRaidPortal(pos, toField, toEnt, raid_uid, reception_index, raid_id);
		reserve_potalList.Add(r);
	}

	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="type"></param>
	/// <param name="toFldNo"></param>
	/// <param name="toEntNo"></param>
	/// <returns></returns>
	private PortalController CreatePortal(Vector3 pos, PortalController.PortalType type, PortalLooksType looks, int toFldNo, int toEntNo)
	{
		return CreatePortal(0, pos, type, looks, toFldNo, toEntNo, null);
	}
	/// <summary>
	/// 作成
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="type"></param>
	/// <param name="toFldNo"></param>
	/// <param name="toEntNo"></param>
	/// <returns></returns>
	private PortalController CreatePortal(int portalId, Vector3 pos, PortalController.PortalType type, PortalLooksType looks, int toFldNo, int toEntNo, Vector3? toPos)
	{
		// The effect is chosen by looks type; when EffectManager returns nothing the gate has no
		// EffectObject.
		GameObject gateObj = CreatePortalObjBase(pos, type, toFldNo, toEntNo);

		var portal = gateObj.AddComponent<PortalController>();
		GameObject portalObj = EffectManager.GetPortalObject(looks);
		if (portalObj)
		{
			portalObj.transform.parent = gateObj.transform;
			portalObj.transform.localPosition = Vector3.zero;
			portal.EffectObject = portalObj;
		}
		portal.Init(portalId, type, toFldNo, toEntNo, looks, toPos);
		return portal;
	}

	private PortalController CreatePortal(int portal_id, Vector3 pos, PortalController.PortalType type, PortalLooksType looks, int toFldNo, int toEntNo, string effFileName, string no_rel_effFileName, float dist, int unlock_quest_id1, int unlock_quest_id2)
	{
		// Unlike the other overload, the effect is loaded by file name, and the collision
		// distance, both unlock quest ids and both effect names go to Init.
		GameObject gateObj = CreatePortalObjBase(pos, type, toFldNo, toEntNo);
		PortalController portalC = gateObj.AddComponent<PortalController>();
		GameObject portal = EffectManager.GetPortalObject(effFileName);
		if (portal)
		{
			portal.transform.parent = gateObj.transform;
			portal.transform.localPosition = Vector3.zero;
			portalC.EffectObject = portal;
		}
		portalC.Init(portal_id, type, toFldNo, toEntNo, looks, dist, unlock_quest_id1, unlock_quest_id2 , effFileName , no_rel_effFileName);
		return portalC;
	}
	
	/// <summary>
	/// 基本ベースを作成
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="type"></param>
	/// <param name="toFldNo"></param>
	/// <param name="toEntNo"></param>
	/// <returns></returns>
	private GameObject CreatePortalObjBase(Vector3 pos, PortalController.PortalType type, int toFldNo, int toEntNo)
	{
		// The name shows the type; a NORMAL gate to field 3, spawn 1 is named
		// "PortalObj_To_3_1_To", and types not listed keep the default GameObject name.
		GameObject gateObj = new GameObject();
		gateObj.transform.position = pos;

		switch (type)
		{
			case PortalController.PortalType.MYTOWER:
				gateObj.name = "PortalObj_MyTower";
				break;
			case PortalController.PortalType.EVOLUTION:
				gateObj.name = "PortalObj_Evolution";
				break;
			case PortalController.PortalType.NORMAL:
				gateObj.name = "PortalObj_To_" + toFldNo + "_" + toEntNo + "_To";
				break;
			case PortalController.PortalType.GRAID_QUEST_NEXT:
				gateObj.name = "PortalObj_GraidRelease";
				break;
			case PortalController.PortalType.USER_RAID:
				gateObj.name = "PortalObj_UserRaid";
				break;
			case PortalController.PortalType.QUEST_MAP:
				gateObj.name = "PortalObj_MapQuest";
				break;
			case PortalController.PortalType.ETC:
				gateObj.name = "PortalObj_Etc";
				break;
			default:
				break;
		}

		return gateObj;
	}

	/// <summary>
	/// チャレンジダンジョン用のポータルを作成
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="type"></param>
	/// <param name="toFldNo"></param>
	/// <param name="toEntNo"></param>
	/// <returns></returns>
	private PortalController CreateChallengePortal(Vector3 pos, PortalLooksType looks, int toFldNo, int toEntNo)
	{
		GameObject gateObj = new GameObject();

		// The effect is parented at local zero before the gate is moved, so it ends up at pos
		// along with the gate.
		GameObject portalEfect = EffectManager.GetPortalObject(looks);
		if (portalEfect)
		{
			portalEfect.transform.parent = gateObj.transform;
			portalEfect.transform.localPosition = Vector3.zero;
		}

		gateObj.transform.position = pos;
		gateObj.name = "PortalObj_Challenge";
		var portal = gateObj.AddComponent<ChallengeDungeonPortalController>();
		if (portalEfect)
		{
			portal.EffectObject = portalEfect;
		}
		portal.Init(PortalController.PortalType.CHALLENGE, toFldNo, toEntNo, looks);
		// Challenge portals start disabled; SetPortalDisableNear can change this later.
		portal.SetPortalDisable(true);
		return portal;
	}

	/// <summary>
	/// ポータルを追加
	/// </summary>
	/// <param name="obj"></param>
	private void AddPortal(PortalController portalObj)
	{
		portalList.Add(portalObj);
	}

	/// <summary>
	/// ポータルをリセット
	/// </summary>
	public void Reset()
	{
		//全削除
		PortalController portal;
		// Goes backward, destroys each non-null gate, removes every entry including null ones, and
		// then empties the queue so no deferred portal appears afterwards.
		var index = portalList.Count - 1;
		while (index >= 0)
		{
			portal = portalList[index];
			if (portal != null)
			{
				// Destroy is given the gate's GameObject, so the gate and its effect leave the
				// scene while the list entry is dropped.
				GameObject.Destroy(portal.gameObject);
			}
			portalList.RemoveAt(index);
			--index;
		}
		//予約クリア
		reserve_potalList.Clear();
	}

	/// <summary>
	/// 衝突ポータルを得る
	/// </summary>
	/// <param name="pos"></param>
	/// <returns></returns>
	public PortalController GetCollidedPortal(Vector3 pos)
	{
		// Returns the first unlocked portal whose collidedDist covers pos; each locked one in
		// range shows the lock message and is skipped, so one call can show it several times.
		foreach (var item in portalList)
		{
			PortalController p = item;
			if (p == null)
			{
				continue;
			}
			if (CommonUtilBase.IsInDistance(p.collidedDist, p.transform.position, pos, true))
			{
				if (!p.UnlockPortal)
				{
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.NORMAL_PORTAL_LOCK), true, Color.yellow);
					continue;
				}
				// GetComponentInChildren checks the gate object itself first, so this finds the
				// gate's own controller.
				PortalController c = p.GetComponentInChildren<PortalController>();

				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// ポータル開放監視コルーチン
	/// </summary>
	/// <returns></returns>
	public IEnumerator PortalUnlockCheck()
	{
		// Starts one unlock coroutine per listed portal and then ends at once.
		foreach (PortalController item in portalList)
		{
			StartCoroutine(item.UnlockCheck());
		}
		yield break;
	}

	// クエストクリア時のコールバック
	private void OnClearQuest( int questId )
	{
		// Runs for every cleared quest, whatever questId is.
		StartCoroutine( PortalUnlockCheck() );
	}

	/// <summary>
	/// ポータルの削除
	/// </summary>
	public void RemoveFromPortalId(int portal_id)
	{
		// Removes only the first match; many gates built by the shorter overloads share portal_id
		// 0.
		PortalController p = portalList.Find(obj => obj.portal_id == portal_id);
		if (p == null)
			return;

		GameObject.Destroy(p.gameObject);
		portalList.Remove(p);
	}

	public void Remove(PortalController portalObj)
	{
		// Unity's Destroy takes effect at the end of the frame, while the list entry goes away at
		// once.
		GameObject.Destroy(portalObj.gameObject);
		portalList.Remove(portalObj);
	}

	public bool ExistFromPortalId(int portal_id)
	{
		int index = portalList.FindIndex(obj => obj.portal_id == portal_id);
		return index >= 0;
	}

	public void RemoveFromPortalUserRaidUId(int raid_uid)
	{
		// Both the queued request and the live gate for this raid_uid are removed, so a raid that
		// ends before its gate is built never gets one.
		PortalController p = portalList.Find(obj => obj.UserRaidUID == raid_uid);
		PortalCreateReserve r = reserve_potalList.Find(obj => obj.raid_uid == raid_uid);
		if (r != null)
		{
			reserve_potalList.Remove(r);
		}
		if (p == null)
		{
			return;
		}

		GameObject.Destroy(p.gameObject);
		portalList.Remove(p);
		
	}

	/// <summary>
	/// 指定位置近くのポータルのActiveをセットする,ない場合は作成
	/// </summary>
	public void SetPortalDisableNear(Vector3 pos, float radius, bool val)
	{
		// When no portal is within radius, one is created first: a challenge portal while
		// CDgnController.m_inst exists, else a normal one to field 0, spawn 0.
		var p = GetNear(pos, radius);
		if (p == null)
		{
			if (CDgnController.m_inst != null)
				p = SceneManager.portalManager.AddNewChallengePortal(0, 0, pos);
			else
				p = SceneManager.portalManager.AddNewPortal(0, 0, pos);
		}
		if (p != null)
		{
			p.SetPortalDisable(val);
		}
	}

	/// <summary>
	/// 指定位置近くのポータルのFloorIdをセットする,ない場合は作成
	/// </summary>
	public void SetPortalFloorIdNear(Vector3 pos, float radius, int floor_id)
	{
		// No portal nearby gives a new challenge portal; a challenge portal gets the floor id; any
		// other portal is replaced by a challenge portal with the same position, looks and
		// destination.
		var p = GetNear(pos, radius);
		if (p == null)
		{
			p = AddNewChallengePortal(0, 0, pos);
			if (p == null)
			{
				return;
			}
			p.ToFloorId = floor_id;
			portalList.Add(p);
			return;
		}
		if (p is ChallengeDungeonPortalController)
		{
			p.ToFloorId = floor_id;
			return;
		}

		var new_p = CreateChallengePortal(p.transform.position, p.locksType, p.toFieldNo, p.toEntransNo);
		if (new_p != null)
		{
			Remove(p);
			portalList.Add(new_p);
			new_p.ToFloorId = floor_id;
		}
	}

	/// <summary>
	/// 指定位置から近いポータル、なければnull
	/// </summary>
	public PortalController GetNear(Vector3 pos, float radius)
	{
		// Scans from the end, pruning null entries as it goes, and returns the first within
		// strictly less than radius; with radius 3 a portal exactly 3 units away does not match.
		var index = portalList.Count - 1;
		while (index >= 0)
		{
			if (portalList[index] == null)
			{
				portalList.RemoveAt(index);
				--index;
				continue;
			}
			Vector3 dist = portalList[index].transform.position - pos;
			if (dist.magnitude < radius)
			{
				return portalList[index];
			}
			--index;
		}
		return null;
	}
}
