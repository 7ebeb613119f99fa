/// <summary>
/// 拠点情報取得クラス
/// </summary>
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WvWMenu {
	/// <summary>
	/// Holds field entries rebuilt by UpdateTask from the server's field, object and area arrays,
	/// and answers lookups by field number through GetFieldInfo.
	/// </summary>
	public class FieldInfoAcquisition: IFieldInfoAcquisition {
		private int m_login_field_no = 0;
		private List<FieldInfo> m_field_infos = new List<FieldInfo>();

		public FieldInfoAcquisition() {
		}

		public int login_field_no {
			get {
				return this.m_login_field_no;
			}
		}

		/// <summary>
		/// 拠点情報取得
		/// </summary>
		public FieldInfo GetFieldInfo(int field_no) {
			// The search is linear; if more than one entry has the number, the first one wins, and
			// an unknown number returns null, so callers must check for null.
			int index = m_field_infos.FindIndex(field_info => field_info.field_no == field_no);

			if(0 <= index) {
				return m_field_infos[index];
			}

			return null;
		}

		/// <summary>
		/// 更新開始
		/// </summary>
		public Coroutine UpdateStart(Action dst) {
			// Runs UpdateTask on the shared coroutine host; a caller can yield on the returned
			// Coroutine to wait until the list is rebuilt and dst has run.
			return CommonUtilBase.StartCoroutine(this.UpdateTask(dst));
		}

		/// <summary>
		/// フィールド情報取得
		/// </summary>
		public IEnumerator UpdateTask(Action dst) 
		{
			WvWFieldInfo wvw_field_info;
			// 拠点インデックス
			int fi_index;
			// 拠点数
			int field_info_num;
			FieldInfo field_info;

			// MinusCount at the end of the task lowers this again, so the counter stays raised
			// through both server waits.
			ConnectCounter.GetInstance().PlusCount();

			// ログイン中のフィールド番号格納（リトライ支援の注目先を求める為）
			m_login_field_no = NetManager.inst.channelFieldNo;

			// フィールド情報取得
			WvWFieldInfo[] wvw_field_infos = null;
			// 拠点情報取得
			WvWFieldOBj[] wvw_field_objects = null;

			// エリア情報取得
			WvWAreaInfo[] wvw_area_infos = null;

			// The area request starts only after this coroutine finishes and its callback has
			// filled both field arrays.
			yield return CommonApi.WvWGetFieldInfo((field_infos, field_objects) => {
				// API完了時
				wvw_field_infos = field_infos;
				wvw_field_objects = field_objects;
			});

			// 国数と各国人数を取得
			yield return CommonApi.WvWGetAreaInfo(area_infos => {
				// API完了時
				wvw_area_infos = area_infos;
			});

			field_info_num = wvw_field_infos.Length;
			// The list is cleared only after both responses arrive, so GetFieldInfo keeps
			// returning the previous data while the requests are pending.
			m_field_infos.Clear();
			
			field_info = null;
			// The first pass adds one entry per field record; force numbers 1, 2 and 3 fill the
			// red, blue and green counts.
			int i = 0;
			// フィールド情報を回す
			for(; i < field_info_num; i++) {
				// ログインチャンネル情報
				wvw_field_info = wvw_field_infos[i];
				// インスタンス生成
				field_info = new FieldInfo();
				// フィールドNoコピー
				field_info.field_no = wvw_field_info.field_no;
				// プレイヤー人数コピー
				field_info.player_count = wvw_field_info.field_pc_num;
				// 敵国の人数
				field_info.red_player_count = wvw_field_info.GetForcePcNum(1);
				// 自国の人数
				field_info.blue_player_count = wvw_field_info.GetForcePcNum(2);
				// 増援国の人数
				field_info.green_player_count = wvw_field_info.GetForcePcNum(3);

				m_field_infos.Add(field_info);
			}

			WvWObjectElement el;
			Monster monster;
			int object_mhp;
			
			// 拠点情報取得
			WvWFieldOBj[] objs = wvw_field_objects;
			int wfo_index = 0;
			
			for(; wfo_index < objs.Length; wfo_index++) {
				WvWFieldOBj wvw_field_object = objs[wfo_index];

				// Each object record merges into the entry with the same field number; a field
				// missing from the first pass gets a new entry that carries only its number and
				// object data.
				fi_index = m_field_infos.FindIndex(temp => temp.field_no == wvw_field_object.field_no);
				
				if(fi_index >= 0) {			
					field_info = m_field_infos[fi_index];
				} else {
					// インスタンス生成
					field_info = new FieldInfo();
					// フィールドNoコピー
					field_info.field_no = wvw_field_object.field_no;

					m_field_infos.Add(field_info);
				}
				// 城の状態
				el = GlobalResources.GLOBAL_RESOURCES.wvwObjectData.FindByID(wvw_field_object.id);
				// The max HP starts at 0, becomes the master-data monster HP for the tower mob,
				// then becomes the server's mhp if that is positive. For example, master 5000, mhp
				// 0 and damege 1200 give 3800, while mhp 8000 gives 6800.
				object_mhp = 0;

				if(el != null) {
					// モンスターIDを取得
					monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(el.mobNos[WvWForceType.EWvWForceTypeTower1]);
					// null対策
					if(monster != null) {
						//城種類
						field_info.occupation_object_name = monster.monster_jname;
						// HPの最大値を保持
						object_mhp = monster.status_mhp;
					}
				}

				if(wvw_field_object.mhp > 0) {
					// HPの最大値を保持
					object_mhp = wvw_field_object.mhp;
				}

				// 実際に減った量引く
				field_info.occupation_object_hp = object_mhp - wvw_field_object.damege;
			}

			// フィールド情報に国の情報を追加
			// エリア情報を回す
			WvWAreaInfo[] areas = wvw_area_infos;
			int wai_index = 0;

			for(; wai_index < areas.Length; wai_index++) {
				// エリア情報
				WvWAreaInfo wvw_area_info = areas[wai_index];

				// This pass merges the same way as the object pass but sets only force_no.
				fi_index = m_field_infos.FindIndex(temp => temp.field_no == wvw_area_info.field_no);

				if(fi_index >= 0) {			
					field_info = m_field_infos[fi_index];
				} else {
					// インスタンス生成
					field_info = new FieldInfo();
					// フィールド番号コピー
					field_info.field_no = wvw_area_info.field_no;

					m_field_infos.Add(field_info);
				}

				// 今どの国なのか
				field_info.force_no = wvw_area_info.force_no;
			}

			// dst runs only after the counter is lowered and all three passes have filled the
			// list.
			ConnectCounter.GetInstance().MinusCount();

			dst();
		}
	}
}
