/*
 * Supplies the guild room farm's display strings from the string table, filling templates with the
 * facility name, the current level from the status manager, or a seed item's name.
 */
using UnityEngine;
using GuildRoomField;
using System;

namespace GuildRoomField
{
    public class TextManager : ITextManager
    {
        public TextManager(IStatusManager status_manager) {
            m_status_manager = status_manager;
        }

        /// <summary>
        /// The info template gets the facility name as its first argument and the level as its
        /// second, and the level is read again on every access.
        /// </summary>
        public override string mightiness_info => string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_INFO_BODY),StringTable.GetStringTable(StringTable.TableData.FACILITY_NAME_1),m_status_manager.level);

        public override string mightiness_name => StringTable.GetStringTable(StringTable.TableData.FACILITY_NAME_1);

        public override string item_select_text => StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_9);

        /// <summary>
        /// Both seed messages look up the id in guildRoomSeedItemData and return an empty string
        /// when no entry matches, so callers get no text rather than an error.
        /// </summary>
        public override string GetItemCheckMessage(int seed_id) {
            var message = String.Empty;
            var element = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(seed_id);
            if (element != null) {
                message = String.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_11),element.name);
            }
            return message;
        }

        public override string GetItemSetSuceesMessage(int seed_id) {
            var message = String.Empty;
            var element = GlobalResources.GLOBAL_RESOURCES.guildRoomSeedItemData.Find(seed_id);
            if (element != null) {
                message = String.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_13),element.name);
            }
            return message;
        }

        /// <summary>
        /// The remaining members return fixed table entries with no formatting.
        /// </summary>
        public override string item_set_filure_message => StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_16);

        public override string not_item_message => StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_20);

        public override string shortening_title => StringTable.GetStringTable(StringTable.TableData.GUILD_ROOM_TOAST_2);

        public override string item_buy_title => StringTable.GetStringTable(StringTable.TableData.SHOP_TITLE_D);

        public override string item_detail => StringTable.GetStringTable(StringTable.TableData.SHOP_MENU_C);

        private IStatusManager m_status_manager;
    }
}
