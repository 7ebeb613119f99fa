/*
 * Holds the three values a bonus skill change request needs and sends them to the server: the
 * source skill item id, the destination id and the uid of the item consumed. Callers fill these
 * through the properties before calling ChangeSkillTypeStart, which reads the fields at the moment
 * of the call. When the response arrives, the connection counter is lowered. On success, the
 * shortcut bar swaps the source skill for the destination. A message chosen by the outcome is then
 * passed with the result to the caller's callback.
 */
using System;
using UnityEngine;
namespace ReincarnationBonusSkillChange
{
    /// <summary>
    /// スキルタイプを切り替えるためのマネージャー
    /// </summary>
    public partial class SkillTypeChangeManager : ISkillTypeChangeManager
    {
        /// <summary>
        /// 変更元のスキルアイテムID
        /// </summary>
        private int m_src_skill_item_id;

        /// <summary>
        /// 変更先のスキルアイテムの値
        /// </summary>
        private int m_change_bonus_skill_item_id;
        /// <summary>
        /// 使用したアイテム
        /// </summary>
        private long m_use_item_uid;

        /// <summary>
        /// 変更元のスキルアイテムID
        /// </summary>
        public int src_skill_item_id
        {
            get
            {
                return this.m_src_skill_item_id;
            }
            set
            {
                this.m_src_skill_item_id = value;
            }
        }

        /// <summary>
        /// 変更先のスキルアイテムID
        /// </summary>
        public int change_bonus_skill_item_id
        {
            // Write-only. SkillTypeSelectWindow sets it on every bar click, so it holds the most
            // recently clicked skill.
            set
            {
                this.m_change_bonus_skill_item_id = value;
            }
        }
        /// <summary>
        /// 使用したアイテムのUID
        /// </summary>
        public long use_item_uid
        {
            set
            {
                this.m_use_item_uid = value;
            }
        }

        /// <summary>
        /// スキルタイプを切り替えを開始する
        /// </summary>
        /// <param name="dst">終了した際に呼び出すコールバック関数</param>
        /// <returns>コルーチン</returns>
        public Coroutine ChangeSkillTypeStart(Action<ServerApiResult, string> dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            // The ids and uid are read here, so setter calls made after the request starts do not
            // change this request.
            return CommonApi.ReincarnationBonusSkillChangeStart(new Action<ReinCarnationChangeBonusSkillResponsePacket>(BonusSkillChanged), this.m_use_item_uid, this.m_src_skill_item_id, this.m_change_bonus_skill_item_id);

            void BonusSkillChanged(ReinCarnationChangeBonusSkillResponsePacket response)
            {
                ConnectCounter.GetInstance().MinusCount();
                string message;
                if (response.result == ServerApiResult.Success)
                {
                    // Local shortcut data is changed just on success, so a failed request leaves
                    // the bar as it was.
                    ShortCutManager.m_inst.ChangeSkill(this.m_src_skill_item_id, this.m_change_bonus_skill_item_id);
                    message = StringTable.GetStringTable((StringTable.TableData)5323);
                }
                else
                {
                    message = StringTable.GetStringTable((StringTable.TableData)5324);
                }
                // The raw result is passed along with the message, so the caller can branch on
                // success without parsing text.
                dst(response.result, message);
            }
        }
    }
}
