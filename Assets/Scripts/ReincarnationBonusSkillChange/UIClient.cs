/*
 * Entry point of the bonus skill change flow. It asks the server whether a change is allowed. If
 * so, it builds the operations and the UI factory and opens the skill select window. If not, it
 * shows a message and reports false to dst once the player closes it. The server check raises the
 * shared connection counter before the request and lowers it in the response handler.
 */
using System;
using UnityEngine;

namespace ReincarnationBonusSkillChange
{
    /// <summary>
    /// UIを使用するクライアント
    /// </summary>
    public class UIClient
    {
        /// <summary>
        /// 開始する
        /// </summary>
        /// <param name="dst">終了した際に呼び出すコールバック関数</param>
        /// <param name="use_item_name">使用したアイテム名</param>
        /// <param name="use_item_uid">使用したアイテムのUID</param>
        public void Start(Action<bool> dst, string use_item_name, long use_item_uid)
        {
            this.IsEnableChangeBonusSkill(new Action<bool>(EnableChangeBonusSkill));

            void EnableChangeBonusSkill(bool enable)
            {
                if (enable)
                {
                    // The manager exists only after CreateOperations, so use_item_uid must be
                    // assigned after that call.
                    Operations operations = new Operations();
                    operations.CreateOperations(new OperationFactory());
                    operations.skill_type_change_manager.use_item_uid = use_item_uid;
                    UIFactory factory = new UIFactory(dst);
                    factory.use_item_name = use_item_name;
                    factory.operations = operations;
                    // The counter is reset after the check's own MinusCount has run and before any
                    // window requests begin.
                    ConnectCounter.GetInstance().ResetCount();
                    factory.CreateSkillSelectWindow();
                }
                else
                {
                    OKWindowWithMultiMessage.Create(delegate
                    {
                        // The false result is reported after the message window is closed, not
                        // when the check returns.
                        dst(false);
                    }, StringTable.GetStringTable((StringTable.TableData)260), StringTable.GetStringTable((StringTable.TableData)307));
                }
            }
        }

        /// <summary>
        /// ボーナススキルが変更できるかどうかを調べる
        /// </summary>
        /// <param name="dst">結果を通知するコールバック関数</param>
        /// <returns>コルーチン</returns>
        private Coroutine IsEnableChangeBonusSkill(Action<bool> dst)
        {
            ConnectCounter.GetInstance().PlusCount();
            return CommonApi.ReincarnationBonusSkillChangeCheckStart(new Action<ReinCarnationChangeCheckBonusSkillResponsePacket>(CheckFinished));

            void CheckFinished(ReinCarnationChangeCheckBonusSkillResponsePacket response)
            {
                ConnectCounter.GetInstance().MinusCount();
                // Any result other than Success counts as not allowed.
                dst(response.result == ServerApiResult.Success);
            }
        }
    }
}
