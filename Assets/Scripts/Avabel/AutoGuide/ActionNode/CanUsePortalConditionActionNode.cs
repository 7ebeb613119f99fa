/*
 * Condition node that decides whether portal travel is allowed, with its static checkCondition
 * passed to the base class. The NotUse value of the UsePortal setting always gives false.
 * Otherwise any one of three checks gives true: the current field is the home field, TargetFieldNo
 * is within walking distance, or the home-return icon is shown.
 */
using UnityEngine;

namespace Avabel.AutoGuide.ActionNode
{
	public class CanUsePortalConditionActionNode : ConditionBaseActionNode
	{
	    public int TargetFieldNo;

	    public CanUsePortalConditionActionNode() : base(checkCondition)
	    {


	    }

	    /// <summary>
	    /// 移動可能なポータルがあるか
	    /// </summary>
	    private static bool checkCondition(IActionNode sender)
	    {
	        // The static check can only reach TargetFieldNo through this cast, and a sender of any
	        // other type throws InvalidCastException.
	        var node = (CanUsePortalConditionActionNode)sender;

	        //設定が「使用しない」場合は常に false で返す
	        if (GlobalParameter.Get(ParameterType.UsePortal) == UsePortalType.NotUse)
	            return false;

            //移動先が現在と同一フィールドならYES
            if (SceneManager.currentField.field_no == NetManager.inst.homeFieldNo)
                return true;

	        //移動先が歩ける距離ならば使わないでYES
            if (GuidelineUtils.isWalkableDistance(node.TargetFieldNo))
                return true;

            //ポータルが出ていたらYES
            if (MenuIconExec.IsExistsIcon(MenuIconDatas.IconKind.HomeReturn))
                return true;

            //どれも通らなかったらNO
	        return false;
	    }
	}
}
