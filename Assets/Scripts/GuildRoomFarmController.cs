/*
 * Keeps one persistent controller that holds a guild room facility's work frame situations for
 * four kinds (farm, fish, mine, tree) and the NPCs that stand for those frames. SetInfo fills the
 * four situation lists from facility data and the section counts. MapInTask then destroys any
 * earlier NPCs, spawns one per section and applies each frame's state, bonus and remaining time to
 * its NPC. SetSituation and SetSectionExpAndLevel change the stored data later and refresh or add
 * NPCs to match. SetInfo must run first, since MapInTask and SetSectionExpAndLevel read
 * m_section_info.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class GuildRoomFarmController : MonoBehaviour {
	//--------------------------------
	// メンバ変数
	//--------------------------------
	private static GuildRoomFarmController			static_instance;
	private int			m_facility_id;
	private long		m_room_uid;
	private GuildRoomSectionInfo					m_section_info	= null;
	/// <summary>
	/// Entries are appended in AddFarmNPC's spawn callback; MapInTask waits for each spawn in turn,
	/// and then pairs list position i with frame id i.
	/// </summary>
	private List<NPCController>						m_field_npcs	= new List<NPCController>();
	private List<NPCController>						m_fish_npcs		= new List<NPCController>();
	private List<NPCController>						m_mine_npcs		= new List<NPCController>();
	private List<NPCController>						m_tree_npcs		= new List<NPCController>();
	/// <summary>
	/// Each entry's id is its frame index; lookups match on id, not list position.
	/// </summary>
	private List<GuildRoomField.FrameSituation>		m_field_infos	= new List<GuildRoomField.FrameSituation>();
	private List<GuildRoomField.FrameSituation>		m_fish_infos	= new List<GuildRoomField.FrameSituation>();
	private List<GuildRoomField.FrameSituation>		m_mine_infos	= new List<GuildRoomField.FrameSituation>();
	private List<GuildRoomField.FrameSituation>		m_tree_infos	= new List<GuildRoomField.FrameSituation>();




	//--------------------------------
	// プロパティ
	//--------------------------------
	public static GuildRoomFarmController					instance			{ get { return static_instance; } }
	public int												facility_id			{ get { return m_facility_id; } }
	public long												room_uid			{ get { return m_room_uid; } }
	public GuildRoomSectionInfo								section_info		{ get { return m_section_info; } }
	/// <summary>
	/// ToArray gives a new array each call, but its elements are the stored FrameSituation objects,
	/// so changing one changes the stored data.
	/// </summary>
	public GuildRoomField.FrameSituation[]					field_infos			{ get { return m_field_infos.ToArray(); } }
	public GuildRoomField.FrameSituation[]					fish_infos			{ get { return m_fish_infos.ToArray(); } }
	public GuildRoomField.FrameSituation[]					mine_infos			{ get { return m_mine_infos.ToArray(); } }
	public GuildRoomField.FrameSituation[]					tree_infos			{ get { return m_tree_infos.ToArray(); } }




	//--------------------------------
	// メソッド
	//--------------------------------
	public static GuildRoomFarmController Create() {
		// Builds the GameObject only on the first call; later calls return the existing instance.
		if(static_instance == null) {
			var game_object = new GameObject("GuildRoomFarmController");
			static_instance = game_object.AddComponent<GuildRoomFarmController>();
		}
		return static_instance;
	}




	public void Awake() {
		DontDestroyOnLoad(gameObject);
	}




	//--------------------------------
	// 値の設定
	//--------------------------------
	public void SetInfo(int facility_id, long room_uid, GuildRoomFacilityInfo[] facility_infos, GuildRoomSectionInfo section_info) {
		m_facility_id   = facility_id;
		m_room_uid      = room_uid;
		m_section_info  = section_info;

		// All four lists are cleared before refilling, so calling SetInfo again replaces the data
		// rather than appending to it.
		var get = new GetFrameSituationInGuildRoomFacilityInfo();
		m_field_infos.Clear();
		m_fish_infos.Clear();
		m_mine_infos.Clear();
		m_tree_infos.Clear();

		// One timestamp is passed to all four calls, so every kind is evaluated against the same
		// moment.
		var now = DateTime.Now;

		// section_info must not be null here; its per-kind section count sets how many frames are
		// requested.
		m_field_infos.AddRange(get.GetSituations(facility_infos, m_section_info.section_count_field, m_facility_id, (int)GuildRoomField.Field_Kind.FARM, now));
		m_fish_infos.AddRange( get.GetSituations(facility_infos, m_section_info.section_count_fish,  m_facility_id, (int)GuildRoomField.Field_Kind.FISH, now));
		m_mine_infos.AddRange( get.GetSituations(facility_infos, m_section_info.section_count_mine,  m_facility_id, (int)GuildRoomField.Field_Kind.MINE, now));
		m_tree_infos.AddRange( get.GetSituations(facility_infos, m_section_info.section_count_tree,  m_facility_id, (int)GuildRoomField.Field_Kind.TREE, now));
	}




	//--------------------------------
	// マップと一緒にNPCを入場させる
	//--------------------------------
	public IEnumerator MapInTask() {
		// NPCs from an earlier entry are destroyed before the lists are cleared, so re-entering
		// the map does not leave duplicates.
		foreach(var field_player_controller in m_field_npcs) {
			SceneManager.npcManager.DestroyNPC(field_player_controller);
		}
		foreach(var field_player_controller in m_fish_npcs) {
			SceneManager.npcManager.DestroyNPC(field_player_controller);
		}
		foreach(var field_player_controller in m_mine_npcs) {
			SceneManager.npcManager.DestroyNPC(field_player_controller);
		}
		foreach(var field_player_controller in m_tree_npcs) {
			SceneManager.npcManager.DestroyNPC(field_player_controller);
		}
		m_field_npcs.Clear();
		m_fish_npcs.Clear();
		m_mine_npcs.Clear();
		m_tree_npcs.Clear();

		// Yielding the returned Coroutine waits for that NPC to finish spawning; when AddFarmNPC
		// returns null (no placement or NPC data), the yield only waits a frame and no NPC is
		// added. The callback is empty because AddFarmNPC already stores the NPC.
		for(var i = 0; i < section_info.section_count_field; i++) {
			yield return AddFarmNPC(npc => {}, (int)Farm_Kind.Farm, i);
		}
		for(var i = 0; i < section_info.section_count_fish; i++) {
			yield return AddFarmNPC(npc => {}, (int)Farm_Kind.Fish, i);
		}
		for(var i = 0; i < section_info.section_count_mine; i++) {
			yield return AddFarmNPC(npc => {}, (int)Farm_Kind.Mine, i);
		}
		for(var i = 0; i < section_info.section_count_tree; i++) {
			yield return AddFarmNPC(npc => {}, (int)Farm_Kind.Tree, i);
		}

		// The NPC at list position i gets the situation with id i; if none exists, that NPC keeps
		// its default display.
		for(var i = m_field_npcs.Count - 1; i >= 0; i--) {
			var situation = GetSituation((int)Farm_Kind.Farm, i);
			if(situation != null) {
				UpdateNPC(m_field_npcs[i], (int)Farm_Kind.Farm, situation.state, situation.bonus_value, (int)situation.rest_time.TotalSeconds);
			}
		}
		for(var i = m_fish_npcs.Count - 1; i >= 0; i--) {
			var situation = GetSituation((int)Farm_Kind.Fish, i);
			if(situation != null) {
				UpdateNPC(m_fish_npcs[i], (int)Farm_Kind.Fish, situation.state, situation.bonus_value, (int)situation.rest_time.TotalSeconds);
			}
		}
		for(var i = m_mine_npcs.Count - 1; i >= 0; i--) {
			var situation = GetSituation((int)Farm_Kind.Mine, i);
			if(situation != null) {
				UpdateNPC(m_mine_npcs[i], (int)Farm_Kind.Mine, situation.state, situation.bonus_value, (int)situation.rest_time.TotalSeconds);
			}
		}
		for(var i = m_tree_npcs.Count - 1; i >= 0; i--) {
			var situation = GetSituation((int)Farm_Kind.Tree, i);
			if(situation != null) {
				UpdateNPC(m_tree_npcs[i], (int)Farm_Kind.Tree, situation.state, situation.bonus_value, (int)situation.rest_time.TotalSeconds);
			}
		}
	}




	//--------------------------------
	// 農作業の種類でフレーム状況を取得する
	//--------------------------------
	public GuildRoomField.FrameSituation[] GetSituations(int kind) {
		// An unknown kind returns null, which GetSituation checks for.
		switch(kind) {
		case (int)GuildRoomField.Field_Kind.FARM:
			return m_field_infos.ToArray();
		case (int)GuildRoomField.Field_Kind.FISH:
			return m_fish_infos.ToArray();
		case (int)GuildRoomField.Field_Kind.MINE:
			return m_mine_infos.ToArray();
		case (int)GuildRoomField.Field_Kind.TREE:
			return m_tree_infos.ToArray();
		}

		return null;
	}




	//--------------------------------
	// 農作業の種類とフレーム番号でフレーム状況を取得する
	//--------------------------------
	public GuildRoomField.FrameSituation GetSituation(int kind, int frame_index) {
		var array = GetSituations(kind);
		if(array == null) {
			return null;
		}

		// Searches by id, not position: with ids 0, 1, 2 stored, frame_index 2 finds the third
		// entry and frame_index 5 returns null.
		var index = Array.FindIndex(array, info => { return info.id == frame_index; } );
		if(index < 0) {
			return null;
		}

		return array[index];
	}




	//--------------------------------
	// フレーム状況を更新する
	//--------------------------------
	public void SetSituation(GuildRoomField.FrameSituation situation, int farm_kind) {
		// GetNPC may return null; UpdateNPC then does nothing, but the stored data below is still
		// updated.
		var npc = GetNPC(farm_kind, situation.id);
		UpdateNPC(npc, farm_kind, situation.state, situation.bonus_value, (int)situation.rest_time.TotalSeconds);

		// Copying into the stored object keeps later lookups current; if no frame with this id is
		// stored, only the NPC is updated.
		var dst = GetSituation(farm_kind, situation.id);
		if(dst != null) {
			dst.Copy(situation);
		}
	}




	//--------------------------------
	// 農作業の経験値とレベルを設定する
	//--------------------------------
	public void SetSectionExpAndLevel(int farm_kind, int exp, int level) {
		if(0 <= farm_kind && farm_kind < 5) {
			// Stays 0 when the facility is not found in the facility data.
			var level_up_table = 0;
			GuildRoomFacilityElement guild_room_facility_element = GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.Find(m_facility_id);
			if(guild_room_facility_element != null) {
				level_up_table = guild_room_facility_element.level_up_table;
			}

			var new_section_count = 0;
			// The new count is the farm level-up count for this exp plus the facility level-up
			// count for this section; for example 2 plus 1 gives 3 sections. A missing entry adds
			// nothing.
			GuildRoomFarmLevelUpElement guild_room_farm_level_up_element = GlobalResources.GLOBAL_RESOURCES.guildRoomFarmLevelUpData.FindInExp(level_up_table, exp);
			if(guild_room_farm_level_up_element != null) {
				new_section_count = guild_room_farm_level_up_element.GetSectionCount(farm_kind);
			}
			GuildRoomFacilityLevelUpElement guild_room_facility_level_up_element = GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityLevelUpData.FindInExp(GlobalResources.GLOBAL_RESOURCES.guildRoomFacilityData.GetSectionID(m_facility_id, farm_kind), exp);
			if(guild_room_facility_level_up_element != null) {
				new_section_count += guild_room_facility_level_up_element.section_count;
			}

			var old_section_count = m_section_info.GetSectionCount(farm_kind);
			m_section_info.SetSectionCount(new_section_count, farm_kind);
			// Only growth adds frames: with old 2 and new 4, frames 2 and 3 are handled. When the
			// count shrinks, the smaller count is stored but no frames or NPCs are removed.
			var addition_section_count = new_section_count - old_section_count;
			for(var i = 0; i < addition_section_count; i++) {
				var frame_index = old_section_count + i;
				var situation = GetSituation(farm_kind, frame_index);
				// 新しいフレームの状況を作る
				if(situation == null) {
					// A frame already stored (for example from SetInfo) is reused; otherwise a
					// blank one with this id is added to the kind's list.
					situation = new GuildRoomField.FrameSituation() { id = frame_index };
					switch(farm_kind) {
					case (int)Farm_Kind.Farm:
						m_field_infos.Add(situation);
						break;
					case (int)Farm_Kind.Fish:
						m_fish_infos.Add(situation);
						break;
					case (int)Farm_Kind.Tree:
						m_tree_infos.Add(situation);
						break;
					case (int)Farm_Kind.Mine:
						m_mine_infos.Add(situation);
						break;
					}
				}
				// The spawn is not awaited; when it completes, the callback applies the frame's
				// state with bonus 0 and time 0, so no ActionTimer is set. situation is declared
				// inside the loop, so each callback sees its own frame.
				AddFarmNPC(npc => {
					UpdateNPC(npc, farm_kind, situation.state, 0, 0);
				}, farm_kind, situation.id);
			}
		}

		// Exp and level are written even when farm_kind is outside 0 to 4 and no section
		// recalculation took place.
		m_section_info.exp[farm_kind] = exp;
		m_section_info.level[farm_kind] = level;
	}




	//--------------------------------
	// NPCの表示を更新する
	//--------------------------------
	private void UpdateNPC(NPCController npc, int kind, int state, int bonus_value, int rest_time_second) {
		if(npc == null) {
			return;
		}

		// Builds the span from whole seconds; callers truncate TotalSeconds to int before passing
		// it.
		var rest_time = new TimeSpan(0, 0, rest_time_second);

		AddRestTimeTextToName(npc.name_label, rest_time);
		ChangeNPCEffect(npc.gameObject, kind, state, bonus_value);
		AddActionTimer(npc.gameObject, kind, rest_time);
	}




	//--------------------------------
	// NPCを取得する
	//--------------------------------
	private NPCController GetNPC(int kind, int frame_index) {
		// Placement data maps the frame to an npc_id; the NPC is then found by matching npcNo. A
		// missing placement or no matching NPC gives null.
		var element = GlobalResources.GLOBAL_RESOURCES.guildRoomFarmPlacementData.Find(m_facility_id, kind, frame_index);
		if(element == null) {
			return null;
		}

		List<NPCController> npcs;
		// An unknown kind falls back to the farm list.
		switch(kind) {
		case (int)Farm_Kind.Farm:
			npcs = m_field_npcs;
			break;
		case (int)Farm_Kind.Fish:
			npcs = m_fish_npcs;
			break;
		case (int)Farm_Kind.Mine:
			npcs = m_mine_npcs;
			break;
		case (int)Farm_Kind.Tree:
			npcs = m_tree_npcs;
			break;
		default:
			npcs = m_field_npcs;
			break;
		}

		var index = npcs.FindIndex(npc => {	return npc.NpcElement.npcNo == element.npc_id; } );
		if(index < 0) {
			return null;
		}
		return npcs[index];
	}




	//--------------------------------
	// NPCを配置する
	//--------------------------------
	private Coroutine AddFarmNPC(Action<NPCController> dst, int kind, int index) {
		// Returns null without spawning when the frame has no placement or the placement's npc_id
		// has no NPC data.
		var guild_room_farm_placement_element = GlobalResources.GLOBAL_RESOURCES.guildRoomFarmPlacementData.Find(m_facility_id, kind, index);
		if(guild_room_farm_placement_element == null) {
			return null;
		}

		var npc_element = GlobalResources.GLOBAL_RESOURCES.npcData.find(guild_room_farm_placement_element.npc_id);
		if(npc_element == null) {
			return null;
		}
		
		// The NPC is stored in its kind's list before dst runs, so dst sees it registered; for an
		// unknown kind it is not stored, but dst is still called.
		return SceneManager.npcManager.AddNewNPCStart(field_player_controller => {
			var npc = field_player_controller.GetComponent<NPCController>();
			switch(kind) {
			case (int)Farm_Kind.Farm:
				m_field_npcs.Add(npc);
				break;
			case (int)Farm_Kind.Fish:
				m_fish_npcs.Add(npc);
				break;
			case (int)Farm_Kind.Mine:
				m_mine_npcs.Add(npc);
				break;
			case (int)Farm_Kind.Tree:
				m_tree_npcs.Add(npc);
				break;
			}
			dst(npc);
		}, npc_element);
	}




	//--------------------------------
	// ネームラベルを残りの作業時間の表示に切り替える
	//--------------------------------
	private static void AddRestTimeTextToName(UILabel label, TimeSpan rest_time) {
		// Reuses an existing display component, so repeated updates change one countdown rather
		// than stacking new ones.
		var display = label.GetComponent<AddRestTimeTextDisplay>();
		if(display == null) {
			display = label.gameObject.AddComponent<AddRestTimeTextDisplay>();
		}

		display.SetRestTime(rest_time);
	}




	//--------------------------------
	// NPCにエフェクトを付ける
	//--------------------------------
	public static void ChangeNPCEffect(GameObject parent, int kind, int state, int bonus_value) {
		if(parent == null) {
			return;
		}

		// Finds the effect by the name AddEffect gives it and removes it before a new one is
		// attached; Find returns only the first matching child.
		var weather_effect = parent.transform.transform.Find("weatherEffect");
		if(weather_effect != null) {
			UnityEngine.Object.Destroy(weather_effect.gameObject);
		}

		AddEffect(parent, kind, state, bonus_value);
	}




	//--------------------------------
	// エフェクトを付ける
	//--------------------------------
	private static void AddEffect(GameObject parent, int kind, int state, int bonus_value) {
		// With no entry for this kind, state and bonus, the NPC is left without an effect, since
		// the old one was already removed.
		var element = GlobalResources.GLOBAL_RESOURCES.guildRoomFarmEffectData.Find(kind, state, bonus_value);
		if(element == null) {
			return;
		}

		// The effect arrives in a callback; it is renamed so the next ChangeNPCEffect can find it,
		// parented with a reset local transform, and kept alive until replaced.
		EffectManager.StartEffect(effect_controller => {
			if(effect_controller != null) {
				effect_controller.gameObject.name = "weatherEffect";
				effect_controller.transform.parent = parent.transform;
				effect_controller.transform.localPosition = Vector3.zero;
				effect_controller.transform.localRotation = Quaternion.identity;
				effect_controller.transform.localScale = Vector3.one;
				effect_controller.autoDestroy = false;
			}
		}, element.effect_id, 0, 0);
	}




	//--------------------------------
	// NPCの作業が終わる予定の時間にNPCの見た目を完成させるアクション部分のタイマーを仕掛ける
	//--------------------------------
	private static void AddActionTimer(GameObject game_object, int kind, TimeSpan rest_time) {
		// A zero or negative time leaves any existing timer unchanged.
		if(rest_time.TotalSeconds <= 0) {
			return;
		}

		var timer = game_object.GetComponent<ActionTimer>();
		if(timer == null) {
			// A new one-shot timer switches the effect to state 3 with bonus 0 once the rest time
			// has passed.
			timer = game_object.AddComponent<ActionTimer>();
			timer.interval = rest_time;
			timer.is_once = true;
			timer.action = () => { ChangeNPCEffect(game_object, kind, 3, 0); };
			return;
		}

		// An existing timer is only rescheduled; its action is still the one built when the timer
		// was added, using the kind given at that time.
		timer.SetRestTime(rest_time);
	}
}
