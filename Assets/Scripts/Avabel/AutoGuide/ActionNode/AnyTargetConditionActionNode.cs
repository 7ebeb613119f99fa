/*
 * Condition node that holds while a non-empty set of enemy virtual keys has been delivered to it.
 * SendParameter stores the set as given and GetParameter returns it, so another node can pass the
 * set along. The condition check looks only at whether the set exists and has entries, not at
 * which keys it holds.
 */
using System.Collections.Generic;
using UnityEngine;
using Avabel.AutoGuide.ActionNode;

namespace Avabel.AutoGuide.ActionNode
{
    /// <summary>
    /// 指定した敵をキャラクターが見ているかどうかを状態に持つActionNode
    /// </summary>
    public class AnyTargetConditionActionNode : ConditionBaseActionNode, IDeliverablesAction<HashSet<int>>
    {
        /// <summary>
        /// 敵のバーチャルキーリスト
        /// </summary>
        public HashSet<int> TargetList { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AnyTargetConditionActionNode() : base(checkCondition)
        {
        }

        /// <summary>
        /// 指定した敵をキャラクターが見ているか調べる
        /// </summary>
        private static new bool checkCondition(IActionNode sender)
        {
            AnyTargetConditionActionNode action = (AnyTargetConditionActionNode)sender;

            // A null set and an empty set both count as not met.
            if (action.TargetList != null && action.TargetList.Count != 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 指定する敵のバーチャルキーリストを設定する
        /// </summary>
        /// <param name="list">バーチャルキーリスト</param>
        public void SendParameter(HashSet<int> list)
        {
            TargetList = list;
        }

        /// <summary>
        /// 指定する敵のバーチャルキーリストを取得する
        /// </summary>
        /// <returns>指定する敵のバーチャルキーリスト</returns>
        public HashSet<int> GetParameter()
        {
            return TargetList;
        }
    }
}
