/*
 * Builds the per-section frame situations for one farm kind from a set of facility records.
 * GetSituations first fills every section with a default entry and then overwrites it with the
 * first record whose kind and index match, if there is one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetFrameSituationInGuildRoomFacilityInfo
{
    /// <summary>
    /// GuildRoomFacilityInfoを、畑の状況に当てはめて返す。
    /// </summary>
    /// <param name="infos">変形前の情報。</param>
    /// <param name="info_get_time">GuildRoomFacilityInfoを取得した時刻。</param>
    public GuildRoomField.FrameSituation[] GetSituations(GuildRoomFacilityInfo[] infos, int section_count, int facility_id, int kind, DateTime info_get_time)
    {
        // The array length is section_count, and each index doubles as the entry's id, so sections
        // run from 0 to section_count - 1.
        GuildRoomField.FrameSituation[] set_infos = new GuildRoomField.FrameSituation[section_count];

        for (int i = 0; i < section_count; ++i)
        {
            // 情報を設定し、残り時間がないようにする
            GuildRoomField.FrameSituation set_info = new GuildRoomField.FrameSituation()
            {
                id = i
                , harvest_items = new System.Collections.Generic.List<GuildRoomField.HarvestInfo>()
            };
            set_infos[i] = set_info;

            // Ore and tree sections get a default seed id even when they have no record. Other
            // kinds keep seed_id at its default value.
            if (kind == (int)ePartType.model_ore)
            {
                set_info.seed_id = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.GetMineSeedID();
            }
            else if (kind == (int)ePartType.model_tree)
            {
                set_info.seed_id = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.GetTreeSeedID();
            }

            // 値が入っていなければ次へ
            int cur_info_id = Array.FindIndex(infos, info => info.farm_kind == kind && info.farm_index == i);
            if (cur_info_id < 0) continue;
            // Only the first record matching both kind and index is used, because FindIndex stops
            // at the first hit and later duplicates are ignored.
            GuildRoomFacilityInfo info = infos[cur_info_id];

            set_info.seed_id = info.seed_item_id;
            // time_left is taken as seconds from info_get_time. For example, 12:00:00 with
            // time_left 90 gives a finish_time of 12:01:30.
            set_info.finish_time = info_get_time + new System.TimeSpan(0, 0, info.time_left);
            set_info.is_determine_item = info.harvest_flg;
            set_info.bonus_value = info.bonus_value;
        }
        return set_infos;
    }
}
