/*
 * Static helpers that turn guild data from the global resource tables and the string table into
 * display text and checks: skill name lists, style descriptions with level bonuses, style unlock
 * tests, last-login labels, dated message names, wrapped message comments, and the policy list
 * with its reverse lookup. The style helpers share one path, where a style's experience comes from
 * its matching status entry (0 when there is none) and is looked up together with the style number
 * in the level table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuildUtil
{
	/////////////////////////////////////////////////////////////////////
	// 静的メソッド(Public)

	public static string ConvertGuildSkillString(int[] _guildSkillNo, string _header, string _footer)
	{
		string result = string.Empty;
		// A null array gives an empty string, and numbers missing from the skill table are
		// skipped; e.g. header "[" and footer "]" with skills A and B give "[A][B]".
		if (_guildSkillNo != null)
		{
			for (int i = 0; i < _guildSkillNo.Length; i++)
			{
				GuildSkillElement guildSkillElement = GlobalResources.GLOBAL_RESOURCES.guildSkillData.find(_guildSkillNo[i]);
				if (guildSkillElement != null)
				{
					result = result + _header + guildSkillElement.skill_name + _footer;
				}
			}
		}
		return result;
	}

	//ギルドスタイルの説明文生成
	public static string CreateGuildStyleDescription(GuildStyleElement _guildStyle, GuildStyleStatusInfo? _styleStatus)
	{
		string result = string.Empty;
		int exp = 0;
		if (_styleStatus != null)
		{
			GuildStyleStatusInfo styleStatus = (GuildStyleStatusInfo)_styleStatus;
			exp = styleStatus.exp;
		}
		if (_guildStyle != null)
		{
			GuildStyleLevelElement guildStyleLevelElement = GlobalResources.GLOBAL_RESOURCES.guildStyleLevelData.find(_guildStyle.style_no, exp);
			// Without a level entry for this experience the bonus is 0; e.g. effect 0.15 plus
			// bonus 0.05 is shown as 20.
			float bonus1 = (guildStyleLevelElement != null) ? guildStyleLevelElement.effect_bonus1 : 0f;
			float bonus2 = (guildStyleLevelElement != null) ? guildStyleLevelElement.effect_bonus2 : 0f;
			// Two placeholders are filled only when both effect values are positive; otherwise
			// only the first value is passed.
			if (_guildStyle.effect_value1 > 0f && _guildStyle.effect_value2 > 0f)
			{
				result = result + string.Format(_guildStyle.style_description, Mathf.RoundToInt((_guildStyle.effect_value1 + bonus1) * 100f), Mathf.RoundToInt((_guildStyle.effect_value2 + bonus2) * 100f));
			}
			else
			{
				result = result + string.Format(_guildStyle.style_description, Mathf.RoundToInt((_guildStyle.effect_value1 + bonus1) * 100f));
			}
		}
		return result;
	}

	//スタイル解放チェック
	public static bool isEnableGuildStyle(GuildStyleElement _guildStyle, GuildStyleStatusInfo[] _styleStatusInfo)
	{
		bool result = true;
		if (_guildStyle == null)
		{
			return false;
		}
		// The unlock condition is a single entry; if its required style is missing from the table,
		// the style counts as unlocked.
		StyleUnlockInfo[] unlockInfos = new StyleUnlockInfo[] { _guildStyle.unlock_info };
		for (int i = 0; i < unlockInfos.Length; i++)
		{
			StyleUnlockInfo styleUnlockInfo = unlockInfos[i];
			GuildStyleElement guildStyleElement = GlobalResources.GLOBAL_RESOURCES.guildStyleData.find(styleUnlockInfo.style_no);
			if (guildStyleElement == null)
			{
				continue;
			}
			GuildStyleStatusInfo? guildStyleStatusInfo = GetGuildStyleStatusInfo(_styleStatusInfo, guildStyleElement);
			int exp = 0;
			if (guildStyleStatusInfo != null)
			{
				GuildStyleStatusInfo styleStatus = (GuildStyleStatusInfo)guildStyleStatusInfo;
				exp = styleStatus.exp;
			}
			//所持済みスキルが解放スキルレベル未満チェック
			GuildStyleLevelElement guildStyleLevelElement = GlobalResources.GLOBAL_RESOURCES.guildStyleLevelData.find(guildStyleElement.style_no, exp);
			// A required style with no level entry counts as level 1, so it fails any required
			// level above 1.
			int style_lv = (guildStyleLevelElement != null) ? guildStyleLevelElement.style_lv : 1;
			if (style_lv < styleUnlockInfo.style_lv)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	//ギルドスタイル情報が取得できているか
	public static GuildStyleStatusInfo? GetGuildStyleStatusInfo(GuildStyleStatusInfo[] _styleStatusInfo, GuildStyleElement _guildStyle)
	{
		GuildStyleStatusInfo? result = null;
		if (_styleStatusInfo != null && _guildStyle != null)
		{
			for (int i = 0; i < _styleStatusInfo.Length; i++)
			{
				GuildStyleStatusInfo styleStatus = _styleStatusInfo[i];
				if (styleStatus.style_no == _guildStyle.style_no)
				{
					result = new GuildStyleStatusInfo?(styleStatus);
					break;
				}
			}
		}
		return result;
	}

	public static string GetLastLoginTimeString(DateTime _login_date)
	{
		string result = "unknown.";

		// A default DateTime has zero ticks and keeps the "unknown." text.
		if (_login_date.Ticks > 0)
		{
			TimeSpan ts = DateTime.Now - _login_date;
			int day = Mathf.Clamp(ts.Days, 0, 8);
			// Hours are clamped to at least 1, so a login 30 minutes ago shows 1 hour; 2 days 5
			// hours shows 2 days, and 10 days is clamped to 8 and shows the plain offline text.
			int hour = Mathf.Clamp(ts.Hours, 1, 24);
			if (day >= 8)
			{
				result = StringTable.GetStringTable(StringTable.TableData.GUILD_STATE_OFFLINE_FOR_DAY);
			}
			else if (day >= 1)
			{
				result = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STATE_OFFLINE_FOR_DAY_WITH_DAY), day);
			}
			else
			{
				result = string.Format(StringTable.GetStringTable(StringTable.TableData.GUILD_STATE_OFFLINE_FOR_DAY_WITH_HOUR), hour);
			}
		}
		return result;
	}

	public static string GetGuildMessageNameString(GuildMessageElement ele)
	{
		string result = ele.name;
		if (ele.update_date.Ticks > 0)
		{
			result += string.Format(" ({0})", ele.update_date.ToString("yyyy年M月d日 H:mm"));
		}
		return result;
	}

	public static string GetGuildMessageCommentString(GuildMessageElement ele, int chrsPerLine, int textMax)
	{
		int lines = 0;
		string result = ele.message;

		// スタイルタグ、カラータグを除去した結果で文字数判定
		result = NGUITools.StripSymbols(result, "");

		// 最大文字数による丸め
		if (textMax > 0)
		{
			// 丸め下限文字数から丸める
			if (result.Length > chrsPerLine)
			{
				// 上限以上
				if (result.Length > textMax)
				{
					// Truncation happens only when the stripped text is longer than both
					// chrsPerLine and textMax; a textMax of 0 or below turns it off.
					result = result.Remove(textMax);
				}
			}
		}

		// 改行文字を挿入
		if (chrsPerLine > 0)
		{
			lines = result.Length / chrsPerLine;
			// A length that is an exact multiple gets no break after its last full line; e.g. 20
			// characters at 10 per line get one break, and 25 characters get two.
			if (result.Length % chrsPerLine == 0)
			{
				lines--;
			}
			for (int i = 0; i < lines; i++)
			{
				// Each position is moved by i to step past the earlier insertions, counting each
				// inserted word as one character; with 10 per line, the breaks go before indexes
				// 10 and 21.
				result = result.Insert((i + 1) * chrsPerLine + i, GameConstants.GUILD_MESSAGE_INSERT_WORD);
			}
		}

		return result;
	}

	public static string[] GetGuildPolicyList()
	{
		return new string[] {
			StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY_WHEN_NEED_ONE),
			StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY_WHEN_NEED_ALL),
			StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY_WHEN_NEED_MORE_RANK),
			StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY_WHEN_NEED_MORE_BATTLE),
			StringTable.GetStringTable(StringTable.TableData.GUILD_POLICY_WHEN_NEED_MORE_JACKPOT)
		};
	}
	public static int GetGuildPolicyIndex(string policyStr)
	{
		string[] policies = GetGuildPolicyList();
		for (int i = 0; i < policies.Length; ++i)
		{
			if (policyStr == policies[i])
			{
				return i;
			}
		}
		// An unknown string returns 0, the same index as the first policy.
		return 0;
	}
}
