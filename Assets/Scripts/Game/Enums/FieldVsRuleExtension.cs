/// <summary>Groups of battle rules the result and HUD screens treat alike.</summary>
public static class FieldVsRuleExtension
{
	/// <summary>Boss and raid rules, scored by what is defeated rather than by kills of players.</summary>
	public static bool IsSubjugation(this FieldVsRule rule)
	{
		switch (rule)
		{
		case FieldVsRule.SUBJUGATION:
		case FieldVsRule.BOSSRAID:
		case FieldVsRule.ONADASHIRAID:
		case FieldVsRule.ULTIMATERAID:
		case FieldVsRule.WVW_ULTIMATERAID:
		case FieldVsRule.WVW_BOSSRAID:
		case FieldVsRule.GUILDBOSS:
		case FieldVsRule.Raid:
		case FieldVsRule.BOSS4_2:
		case FieldVsRule.BOSS3_1:
		case FieldVsRule.BOSS3_2:
		case FieldVsRule.BOSS3_3:
		case FieldVsRule.BOSS3_1_ITEM_RULE:
		case FieldVsRule.BOSS3_2_ITEM_RULE:
		case FieldVsRule.BOSS3_3_ITEM_RULE:
			return true;
		}
		return false;
	}

	/// <summary>Every-player-for-themselves rules whose result is a ranking of all members.</summary>
	public static bool IsRankingRule(this FieldVsRule rule)
	{
		switch (rule)
		{
		case FieldVsRule.Scramble_5:
		case FieldVsRule.Scramble_14:
		case FieldVsRule.Scramble_27:
		case FieldVsRule.UNDEAD_ROYALE_A:
		case FieldVsRule.UNDEAD_ROYALE_B:
		case FieldVsRule.UNDEAD_ROYALE_C:
		case FieldVsRule.RANKMATCH_2P:
		case FieldVsRule.RULE_TOTAL_POINT_RANKING:
			return true;
		}
		return false;
	}

	/// <summary>Guild-versus-guild rules.</summary>
	public static bool IsGvG(this FieldVsRule rule)
	{
		switch (rule)
		{
		case FieldVsRule.GVG:
		case FieldVsRule.GVG_ITEM_RULE:
		case FieldVsRule.GVG_WIN_AND_LOSE:
		case FieldVsRule.GVG_WIN_AND_LOSE_ITEM:
		case FieldVsRule.GuildWar:
		case FieldVsRule.tdmGvgFort:
		case FieldVsRule.tdmGvgFortRelay:
		case FieldVsRule.carGvgFort:
		case FieldVsRule.carGvgFortRelay:
			return true;
		}
		return false;
	}
}
