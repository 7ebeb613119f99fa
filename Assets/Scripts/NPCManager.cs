/*
 * Keeps the scene's field NPCs in one list, builds each in two steps, and every second shows or
 * hides them by horizontal distance from the player. CreateEmptyNPC filters an NPCElement and, if
 * it passes, registers a disabled NPCController on a new GameObject. InitEmptyNPCTask then loads
 * its model, clips and shaders over several frames and hands the controller to a callback. The
 * AddNPCTask variants preload a resident effect and run both steps through AddNewNPCStart. Quest
 * and achievement events, plus a five-second timer in Update, re-run every NPC's display-condition
 * check, and npcList is the shared state all these passes walk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCManager : MonoBehaviour
{
	public NPCManager inst;
	/// <summary>
	/// Every NPC created by CreateEmptyNPC, including ones still loading; entries whose objects
	/// were destroyed elsewhere are pruned during the distance pass.
	/// </summary>
	private List<NPCController> npcList;
	private GameObject player;
	private static readonly string npcLodPrefabPath = "Prefabs/Field/NPC/NPC_lod";

	/// <summary>
	/// Seconds since the last distance pass; Update compares it with RENDER_CHECK_INTERVAL.
	/// </summary>
	private float renderJudgeCount;

	/// <summary>
	/// Display radii in world units, read through GetDispDistance; the numeric values are used
	/// directly as distances.
	/// </summary>
	private enum DrawDistance
	{
		SHORT = 20, MIDDLE = 30, LONG = 40
	}

	public OptionGraphicSettingWindow.DistanceNum opDisNum;

	/// <summary>
	/// Seconds since the last level/time check; it is reset inside CheckDisplayAtLevelAndTime, not
	/// in Update.
	/// </summary>
	private float m_dispCheckInterval = 0f;

	private readonly float RENDER_CHECK_INTERVAL = 1f;
	private readonly float DISP_CHECK_INTERVAL = 5f;

	private void Awake()
	{
		inst = this;
		npcList = new List<NPCController>();
		// CreateDrawNPCList reads this object's position every second, so it must be found here.
		player = GameObject.Find(EvnotixConst.PC_PATH);
		// PlayerPrefs.GetInt returns 0 when the key is absent, so a missing setting becomes 0 and
		// is replaced with SHORT below.
		opDisNum = (OptionGraphicSettingWindow.DistanceNum)PlayerPrefs.GetInt(GameConstants.TABLE_MENU_Distance_KEY);
		if (opDisNum == 0)
		{
			opDisNum = OptionGraphicSettingWindow.DistanceNum.SHORT;
		}

		//クエストイベントメソッドを登録
		GameSystem.inst.questManager.OnAcceptQuestEvent += OnNotifyAcceptQuestId;
		// These subscriptions need GameSystem.inst and its questManager to exist when Awake runs;
		// OnDestroy removes the same five handlers.
		GameSystem.inst.questManager.OnStopQuestEvent += OnNotifyStopQuestid;
		GameSystem.inst.questManager.OnClearQuestEvent += OnNotifyClearQuestId;
		GameSystem.inst.questManager.OnProgressQuestEvent += OnNotifyProgressQuest;

		renderJudgeCount = 0f;

		//実績用
		GameSystem.inst.questManager.OnClearAchievementEvent += OnNotifyClearAchievementId;
	}

	private void OnDestroy()
	{
		// Both checks let destruction proceed when the game system or quest manager is already
		// gone.
		if (GameSystem.inst != null)
		{
			if (GameSystem.inst.questManager != null)
			{
				//クエストイベント登録解除
				GameSystem.inst.questManager.OnAcceptQuestEvent -= OnNotifyAcceptQuestId;
				GameSystem.inst.questManager.OnStopQuestEvent -= OnNotifyStopQuestid;
				GameSystem.inst.questManager.OnClearQuestEvent -= OnNotifyClearQuestId;
				GameSystem.inst.questManager.OnProgressQuestEvent -= OnNotifyProgressQuest;

				//実績用
				GameSystem.inst.questManager.OnClearAchievementEvent -= OnNotifyClearAchievementId;
			}
		}
	}

	/// <summary>
	/// クエストを受けた時の処理を行います
	/// </summary>
	/// <param name="questId"></param>
	private void OnNotifyAcceptQuestId(int questId)
	{
		CheckDisp(NPCConditionType.QUEST_CHECK);
	}

	/// <summary>
	/// クエストを中断した時の処理を行います
	/// </summary>
	/// <param name="questId"></param>
	private void OnNotifyStopQuestid(int questId)
	{
		CheckDisp(NPCConditionType.QUEST_CHECK);
	}

	/// <summary>
	/// クエストをクリアした時の処理を行います
	/// </summary>
	/// <param name="questId"></param>
	private void OnNotifyClearQuestId(int questId)
	{
		CheckDisp(NPCConditionType.QUEST_CLEAR_CHECK);
	}

	/// <summary>
	/// クエストの進捗が変更した時の処理を行います
	/// </summary>
	/// <param name="questId"></param>
	private void OnNotifyProgressQuest(int questId, int progress)
	{
		// Only completed progress triggers a re-check; e.g. 99 leaves every NPC unchanged, 100
		// runs ACCEPT_CHECK.
		if (progress >= 100)
		{
			CheckDisp(NPCConditionType.ACCEPT_CHECK);
		}
	}

	/// <summary>
	/// 実績の進捗が変更した時の処理を行います
	/// </summary>
	/// <param name="questId"></param>
	private void OnNotifyClearAchievementId(int questId)
	{
		CheckDisp(NPCConditionType.ACHIEVEMENT_CLEAR_CHECK);
	}

	/// <summary>
	/// 新規NPCをマップに追加します
	/// </summary>
	/// <param name="dst">完了後に呼び出されるコールバック</param>
	/// <param name="npcEle">マップに追加するNPC情報</param>
	/// <returns>コルーチン</returns>
	public Coroutine AddNewNPCStart(System.Action<FieldPlayerController> dst, NPCElement npcEle)
	{
		var npc_controller = CreateEmptyNPC(npcEle);
		// The lambda ignores its argument and casts the captured controller, so the callback gets
		// the object CreateEmptyNPC returned, or null when it was filtered out, since
		// InitEmptyNPCTask then calls back with null.
		return StartCoroutine(InitEmptyNPCTask(npc => dst((FieldPlayerController)npc_controller), npc_controller));
	}
	
	// NPCインスタンス化（通常）
	public NPCController CreateEmptyNPC(NPCElement npc_element)
	{
		// Each filter below returns null before any GameObject exists, so rejected elements leave
		// npcList untouched.
		if (!npc_element.isPermitLocale)
		{
			return null;
		}

		// 自分のルームでのみ表示を許可されているNPCチェック
		if (npc_element.npcType == 54)
		{
			int ownerNo = MyRoomEdit.MyRoomEditManager.GetInstance().owner;

			// An owner of 0 or less skips the check; otherwise only the room's owner gets this
			// NPC.
			if (ownerNo > 0 && ownerNo != PlayerController.inst.fieldPlayer.playerNo)
			{
				return null;
			}
		}

		// キャラクターが特定レベル、転生回数は表示する対象を決める(デフォルトは全部表示)
		int wvw_rank = PlayerController.inst.playerStatus.WvWRankId;
		int level = PlayerController.inst.playerStatus.level;
		int reincarnation_count = PlayerController.inst.playerStatus.reincarnationCount;
		// Checks WvW rank, reincarnation count and level against npcFilterData for this npcNo.
		if (!GlobalResources.GLOBAL_RESOURCES.npcFilterData.IsDisplay(npc_element.npcNo, wvw_rank, reincarnation_count, level))
		{
			return null; //対象外の場合null
		}

		GameObject npc_object = new GameObject("NPC" + npc_element.name);

		var npc_controller = npc_object.AddComponent<NPCController>();
		npc_object.layer = AvabelLayerMask.inst.RECEIVE_LIGHT;

		npc_controller.NpcElement = npc_element;
		// Stays disabled until InitEmptyNPCTask enables it; it is already in npcList, so list
		// passes can reach it before its model exists.
		npc_controller.enabled = false;

		npcList.Add(npc_controller);

		return npc_controller;
	}

	/// <summary>
	/// Second build step for a controller from CreateEmptyNPC. Asset loads yield, so the NPC may be
	/// destroyed mid-way and each resume point checks for that first. dst gets the controller at
	/// the end, or null when npcCtrl is null; exits taken after destruction return without calling
	/// dst.
	/// </summary>
	public IEnumerator InitEmptyNPCTask(System.Action<NPCController> dst, NPCController npcCtrl)
	{
		if (npcCtrl == null)
		{
			if (dst != null)
			{
				dst(null);
			}
			yield break;
		}

		NPCElement npc_element = npcCtrl.NpcElement;
		GameObject npc_object = npcCtrl.gameObject;
		GameObject avatar = null;
		npcCtrl.enabled = true;

		// 初期配置用のデータを設定する
		npcCtrl.Init(npc_element);

		// 新規配置時は非表示で生成
		npcCtrl.SetVisible(false);

		GraphicsQualityDetailAccess.DetailElements l_detail = SceneManager.inst.GQAccess_Current;
		//LOWグラフィック優先設定時はLODを読み込む
		bool load_lod_npc_enabled = l_detail.opc == GraphicsQualityDetailAccess.DETAIL_CATEGORY.LOW && npc_element.objType == 1;
		npcCtrl.isLodModel = load_lod_npc_enabled;

		if (npc_element.is_custom_npc)
		{
			CustomNPCElement custom_npc = npc_element.custom_element;
			if (custom_npc != null)
			{
				if (load_lod_npc_enabled)
				{
					Object lod_prefab = null;
					// The callback stores the loaded object; if none arrives lod_prefab stays null
					// and no avatar is made.
					yield return AssetBundleManager.LoadResourceStart(
						(name, obj) => lod_prefab = obj,
						npcLodPrefabPath,
						AssetBundleManager.UnloadTiming.SceneLoad,
						AssetBundleManager.LOAD_PRIORITY.HIGH);

					if (lod_prefab != null)
					{
						avatar = Object.Instantiate(lod_prefab) as GameObject;
					}
				}
				else
				{
					yield return avatargen.AvatarGenerateStart((game_object, display) =>
						{
							avatar = game_object;
						}, custom_npc.avatar_display, npc_object, SceneManager.inst.UseNpcLowQuality, AssetBundleManager.LOAD_PRIORITY.HIGH);
				}

				// ロード中にNPCが破棄された場合は生成したモデルも破棄する
				if (!npc_object)
				{
					if (avatar)
					{
						Object.Destroy(avatar);
					}
					yield break;
				}

				if (avatar)
				{
					// The avatar stays inactive while clips are attached and the idle motion
					// starts, and is activated at the end of this block.
					avatar.SetActive(false);

					// プレハブをインスタンス化したデータの親にNPCを移動
					avatar.transform.SetParent(npc_object.transform, false);

					Animation animation = avatar.GetComponent<Animation>();
					if (animation == null)
					{
						animation = avatar.AddComponent<Animation>();
					}

					//アニメーションセット内容をCustomNPCElement情報から取得して反映する
					List<SysmotionElement> sysmotion_element_list = custom_npc.GetAllMotionElementList(npcCtrl.equip_weapon_category, npcCtrl.dual_weapon_type);

					// Each clip is registered under its motion_name so Play can find it by name;
					// the callback re-checks animation because the avatar may be destroyed while a
					// clip loads.
					int sysmotion_element_count = sysmotion_element_list.Count;
					for (int motion_index = 0; motion_index < sysmotion_element_count; motion_index++)
					{
						SysmotionElement motion_element = sysmotion_element_list[motion_index];
						yield return motion_element.GetAnimationClip(anim =>
							{
								if (animation)
								{
									animation.AddClip(anim, motion_element.motion_name);
								}
							}
						);
					}

					// 通常待機モーション
					SysmotionElement base_motion_element = sysmotion_element_list[0];
					// The first list entry is the idle motion, so the list needs at least one
					// element; it is loaded again here and made the default clip.
					yield return base_motion_element.GetAnimationClip(animation_clip =>
						{
							if (animation)
							{
								animation.clip = animation_clip;
								animation.Play(base_motion_element.motion_name);
							}
						}
					);

					// Checked again because the clip loads above also yield.
					if (!npc_object)
					{
						if (avatar)
						{
							Object.Destroy(avatar);
						}
						yield break;
					}

					avatar.SetActive(true);
				}

				npcCtrl.InitCustomNPC();
			}
		}
		else
		{
			Object prefab = null;

			// NPCのアバター生成
			if (!string.IsNullOrEmpty(npc_element.modelPath))
			{
				// LOD replaces the path entirely; otherwise the scene's NPC low-quality suffix is
				// appended to modelPath.
				var model_file_path = load_lod_npc_enabled ? npcLodPrefabPath : npc_element.modelPath + SceneManager.inst.LowSuffix_NPC;

				// The label is hidden while loading and shown again afterwards, whether or not a
				// prefab arrived.
				if (npcCtrl.name_label != null)
				{
					npcCtrl.name_label.gameObject.SetActive(false);
				}

				yield return AssetBundleManager.LoadResourceStart(
					(name, obj) => prefab = obj,
					model_file_path,
					AssetBundleManager.UnloadTiming.SceneLoad,
					AssetBundleManager.LOAD_PRIORITY.HIGH);

				// No avatar exists yet at this point, so a destroyed controller just ends the
				// task.
				if (!npcCtrl)
				{
					yield break;
				}

				if (prefab != null)
				{
					avatar = Object.Instantiate(prefab) as GameObject;

					// プレハブをインスタンス化したデータの親にNPCを移動
					avatar.transform.SetParent(npc_object.transform, false);
				}

				if (npcCtrl.name_label != null)
				{
					npcCtrl.name_label.gameObject.SetActive(true);
				}
			}
		}

		// LOD以外はシェーダーを差し替える
		if (avatar != null)
		{
			if (!load_lod_npc_enabled)
			{
				// Only direct children of the avatar are scanned; deeper renderers keep their
				// shader. Reading .material gives the renderer its own material instance, so the
				// swap leaves the shared asset alone; the replacement is looked up by the current
				// shader's name.
				for (int child_index = avatar.transform.childCount - 1; child_index >= 0; child_index--)
				{
					SkinnedMeshRenderer skinned_renderer = avatar.transform.GetChild(child_index).GetComponent<SkinnedMeshRenderer>();
					if (skinned_renderer != null)
					{
						Material material = skinned_renderer.material;
						material.shader = avatargen.shaders.GetShaderFromDic(material.shader.name);
					}
				}
			}
		}

		// charAnim picks the first Animation in the hierarchy; for custom NPCs that is the one
		// found or added above.
		npcCtrl.isRendering = true;
		npcCtrl.charAnim = npcCtrl.gameObject.GetComponentInChildren<Animation>();

		//仮で透明に切り替えているのを解除する
		npcCtrl.SetVisible(true);
		npcCtrl.AttachLightDirection();

		if (dst != null)
		{
			dst(npcCtrl);
		}
	}

	/// <summary>
	/// シーン上のNPC一覧を取得します。
	/// </summary>
	/// <returns>シーン上のNPC一覧</returns>
	public IEnumerator<FieldPlayerController> GetEnumerator()
	{
		// A public GetEnumerator lets callers foreach over the manager; items are NPCControllers
		// typed as FieldPlayerController, and npcList must not change while a caller iterates.
		foreach (var npc in npcList)
		{
			yield return npc;
		}
	}

	public void Reset()
	{
		NPCController cnt;
		// Walking backwards keeps unvisited indices valid after RemoveAt; slots are removed even
		// when their object is already gone.
		for (var i = npcList.Count - 1; i >= 0; i--)
		{
			cnt = npcList[i];
			if (cnt != null)
			{
				Destroy(cnt.gameObject);
			}

			npcList.RemoveAt(i);
		}
	}

	private void Update()
	{
		renderJudgeCount += Time.deltaTime;
		m_dispCheckInterval += Time.deltaTime;
		// Every five seconds the level/time conditions run again; the callee resets the counter.
		if (m_dispCheckInterval > DISP_CHECK_INTERVAL)
		{
			CheckDisplayAtLevelAndTime();
		}

		// Runs once the accumulated time exceeds one second, then restarts at zero and drops any
		// overshoot.
		if (RENDER_CHECK_INTERVAL < renderJudgeCount)
		{
			CreateDrawNPCList();
			renderJudgeCount = 0f;
		}
	}

	/// <summary>
	/// 表示処理とする距離に入っているNPCの表示を行います
	/// </summary>
	private void CreateDrawNPCList()
	{
		//描画処理判断を行う距離のデータを取得
		float dispDis = GetDispDistance();

		//プレイヤーの座標を取得
		Vector3 playerPos = player.transform.position;

		//外部からの要因で削除される可能性が高いので逆から回す
		int index;
		NPCController ctrl;
		for (index = npcList.Count - 1; index >= 0; index--)
		{
			//null確認
			if (npcList[index] == null || npcList[index].gameObject == null)
			{
				//nullの場合は削除
				if (npcList[index] != null)
				{
					Destroy(npcList[index].gameObject);
				}
				// Dead entries leave the list here, so later passes no longer see them.
				npcList.RemoveAt(index);
				continue;
			}

			ctrl = npcList[index];

			//NPCの座標を取得
			Vector3 npcPos = ctrl.gameObject.transform.position;

			//NPCとプレイヤーの座標から差分を取得
			float distanceX = playerPos.x - npcPos.x;
			// Height is ignored and squares avoid a square root; e.g. X and Z gaps of 12 and 16
			// give 144+256=400, equal to 20*20, so the NPC is shown at SHORT.
			float distanceZ = playerPos.z - npcPos.z;

			//表示可能判定を行う距離に含まれるかを計算
			if (distanceX * distanceX + distanceZ * distanceZ <= dispDis * dispDis)
			{
				//含まれる場合は表示
				ctrl.SetVisible(true);
			}
			else
			{
				//含まれない場合は非表示
				ctrl.SetVisible(false);
			}
		}
	}

	/// <summary>
	/// NPC表示距離を取得します
	/// </summary>
	/// <returns>表示距離</returns> 
	public float GetDispDistance()
	{
		// Any value outside the three settings falls back to SHORT, 20 units.
		switch (opDisNum)
		{
			case OptionGraphicSettingWindow.DistanceNum.SHORT:
				{
					return (int)DrawDistance.SHORT;
				}
			case OptionGraphicSettingWindow.DistanceNum.MIDDLE:
				{
					return (int)DrawDistance.MIDDLE;
				}
			case OptionGraphicSettingWindow.DistanceNum.LONG:
				{
					return (int)DrawDistance.LONG;
				}
			default:
				{
					return (int)DrawDistance.SHORT;
				}
		}
	}

	public bool CreateFirstLoginMessage()
	{
		foreach (var npc in npcList)
		{
			// Only the first NPC with npcNo 1 is asked; false when none is in the list.
			if (npc.NpcElement.npcNo == 1)
			{
				return npc.CreateFirstLoginMessage();
			}
		}

		return false;
	}

	//NPCを追加
	//フィールドにシージオブジェクトがあるか確認し、出現数に達していない場合のみこれが呼ばれる
	public IEnumerator AddNPCTask(System.Action<FieldPlayerController> fldcl, NPCElement npcEle)
	{
		// A null element reports null to the callback at once.
		if (npcEle == null)
		{
			fldcl(null);
			yield break;
		}

		//リソース事前ロード
		EffectElement resident_effect;
		// The resident effect loads before creation; an id with no match in effectData is skipped
		// and creation still goes ahead.
		if (npcEle.resident_effect_id != "")
		{
			resident_effect = GlobalResources.GLOBAL_RESOURCES.effectData.find(npcEle.resident_effect_id);
			if (resident_effect != null)
			{
				yield return EffectManager.inst.LoadResidentEffectPrehabStart(resident_effect);
			}
		}

		yield return AddNewNPCStart(fl => fldcl(fl), npcEle);
	}

	/// <summary>
	/// シージオブジェ登録
	/// </summary>
	public IEnumerator AddNPCTaskSiegeObj(System.Action<FieldPlayerController> fldcl, NPCElement npcEle, int objID)
	{
		if (npcEle == null)
		{
			fldcl(null);
			yield break;
		}

		//生成済みのシージオブジェは登録しない
		foreach (var npc in npcList)
		{
			// An existing NPC with this siegeObjectID ends the task without calling fldcl.
			if (npc.siegeObjectID == objID)
			{
				yield break;
			}
		}

		//リソース事前ロード
		EffectElement resident_effect;
		if (npcEle.resident_effect_id != "")
		{
			resident_effect = GlobalResources.GLOBAL_RESOURCES.effectData.find(npcEle.resident_effect_id);
			if (resident_effect != null)
			{
				yield return EffectManager.inst.LoadResidentEffectPrehabStart(resident_effect);
			}
		}

		yield return AddNewNPCStart(fl => fldcl(fl), npcEle);
	}

	/// <summary>
	/// ユーザーレイド報酬NPC登録（最高難易度クリア報酬）
	/// </summary>
	public IEnumerator AddNPCTaskUserRaidReward(System.Action<FieldPlayerController> fldcl, NPCElement npcEle, int raid_uid)
	{
		if (npcEle == null)
		{
			fldcl(null);
			yield break;
		}

		// An NPC already registered for this raid uid makes the task report null instead of
		// creating a second one.
		var npc = npcList.Find((entry) => { return entry.userRaidUID == raid_uid; });
		if (npc != null)
		{
			fldcl(null);
			yield break;
		}

		//リソース事前ロード
		EffectElement resident_effect;
		if (npcEle.resident_effect_id != "")
		{
			resident_effect = GlobalResources.GLOBAL_RESOURCES.effectData.find(npcEle.resident_effect_id);
			if (resident_effect != null)
			{
				yield return EffectManager.inst.LoadResidentEffectPrehabStart(resident_effect);
			}
		}

		yield return AddNewNPCStart(fl => fldcl(fl), npcEle);
	}
	
	/// <summary>
	/// NPCを削除
	/// </summary>
	/// <param name="npcCtrl"></param>
	public void DestroyNPC(FieldPlayerController npcCtrl)
	{
		// The entry leaves the list first, then its object is destroyed.
		npcList.Remove((NPCController) npcCtrl);
		Destroy(npcCtrl.gameObject);
	}

	/// <summary>
	/// 指定したNPCNoのオブジェクトを破棄し削除リストからも消します
	/// </summary>
	/// <param name="npc_no"></param>
	public void DestroyNPC(int npc_no)
	{
		// Every entry matching npc_no is removed; scanning backwards keeps removals from skipping
		// indices.
		int index = npcList.Count - 1;
		NPCController cnt;

		for (; index >= 0; index--)
		{
			cnt = npcList[index];
			if (cnt != null && cnt.NpcElement.npcNo == npc_no)
			{
				Destroy(cnt.gameObject);
				npcList.RemoveAt(index);
			}
		}
	}

	/// <summary>
	/// 指定したシージ物ブジェIDの生成済NPCを削除
	/// </summary>
	public void DestroyNPCBySiegeObjID(int obj_id)
	{
		NPCController target = null;
		// If several entries share obj_id, only the last one in the list is removed.
		foreach (var npc in npcList)
		{

			if (npc.siegeObjectID == obj_id)
			{
				target = npc;
			}
		}

		if (target != null)
		{
			npcList.Remove(target);
			Destroy(target.gameObject);
		}
	}

	/// <summary>
	/// 条件クリアしているNPCの表示を行います
	/// </summary>
	/// <param name="npcCtrl"></param>
	/// <returns></returns>
	public IEnumerator CheckDisp(NPCController npcCtrl)
	{
		if (npcCtrl)
		{
			// Waits until quest data has loaded, so the FIRST check runs against it.
			if (GameSystem.inst.questManager.isLoaded == false)
			{
				yield return new WaitUntil(() => GameSystem.inst.questManager.isLoaded);
			}

			npcCtrl.CheckDisp(NPCConditionType.FIRST);
		}
	}

	/// <summary>
	/// 全NPCの表示条件をチェックします
	/// </summary>
	/// <param name="checkType"></param>
	public void CheckDisp(NPCConditionType checkType)
	{
		NPCController npc;
		// Null entries are skipped here but stay in the list.
		for (var i = npcList.Count - 1; i >= 0; i--)
		{
			npc = npcList[i];
			if (npc != null)
			{
				npc.CheckDisp(checkType);
			}
		}
	}

	public void CheckDisplayAtLevelAndTime()
	{
		NPCController npc;
		for (var i = npcList.Count - 1; i >= 0; i--)
		{
			npc = npcList[i];
			if (npc != null)
			{
				npc.CheckDispAtLevelAndTime();
			}
		}

		// Resetting here means an outside call also pushes the next timed check a full five
		// seconds away.
		m_dispCheckInterval = 0f;
	}

	/// <summary>
	/// レンダーキューを再設定します
	/// </summary>
	public void SetRenderQueue(int queue)
	{
		NPCController npc;
		for (var i = npcList.Count - 1; i >= 0; i--)
		{
			npc = npcList[i];
			if (npc != null)
			{
				// Applies the queue to each live NPC; ResetRenderQueue below undoes it the same
				// way.
				npc.SetRenderQueue(queue);
			}
		}
	}

	/// <summary>
	/// レンダーキューをデフォルトに戻します
	/// </summary>
	public void ResetRenderQueue()
	{
		NPCController npc;
		for (var i = npcList.Count - 1; i >= 0; i--)
		{
			npc = npcList[i];
			if (npc != null)
			{
				npc.ResetRenderQueue();
			}
		}
	}
}
