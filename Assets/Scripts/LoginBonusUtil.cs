/*
 * Static helpers for login-bonus day numbers, plus a builder for the login-bonus notice window.
 * The counters wrap a running login total into a 7-day cycle or into the full cycle, whose length
 * comes from the bonus data's final day. GetFinalDay falls back to 360 when the data has no final
 * day. CreateOkWindowLoginBonusNotify puts localized strings together and hands them to the
 * window.
 */
using System;
using UnityEngine;

public sealed class LoginBonusUtil
{
	public LoginBonusUtil()
	{
	}

	/// <summary>
	/// A total of 0 gives 0. Other totals wrap into 1..7, with exact multiples mapping to 7. For
	/// example, 8 gives 1 and 14 gives 7.
	/// </summary>
	public static int GetGainCount(int total_gain)
	{
		int result = 0;
		if (total_gain != 0)
		{
			result = total_gain % 7;
			if (result == 0)
			{
				result = 7;
			}
		}
		return result;
	}

	public static int GetFinalDay()
	{
		int result = 360;
		LoginBonussElement finalDay = LoginBonusUtil.getFinalDay(GlobalResources.GLOBAL_RESOURCES.loginBonussData);
		if (finalDay != null)
		{
			result = finalDay.day;
		}
		return result;
	}

	/// <summary>
	/// Unlike GetGainCount, a total of 0 gives 1. With a final day of 30, a total of 31 gives 1 and
	/// 60 gives 30.
	/// </summary>
	public static int GetTotalGainCount(int total_gain)
	{
		int result = 1;
		if (total_gain != 0)
		{
			int finalDay = LoginBonusUtil.GetFinalDay();
			result = total_gain % finalDay;
			if (result == 0)
			{
				result = finalDay;
			}
		}
		return result;
	}

	/// <summary>
	/// The test is strictly greater, so a total equal to the final day still counts as the first
	/// cycle.
	/// </summary>
	public static bool Is2ndCycle(int total_gain)
	{
		return total_gain > LoginBonusUtil.GetFinalDay();
	}

	public static OkWindowLoginBonusNotify CreateOkWindowLoginBonusNotify(Action<bool> result, string title, bool isSendMailBonus, LoginBonussElement nowBonus, LoginBonussElement nextBonus, bool isTotalBonus, int loginDay, bool nowBonusIs2ndCycle, bool nextBonusIs2ndCycle)
	{
		string message = LoginBonusUtil.GetStringTable(StringTable.TableData.LOGIN_BONUS_NOTIFY_LOGIN);
		string nextBonusText;
		string dayText;
		// The mail line is added after a newline, below the login line.
		if (isSendMailBonus)
		{
			message = LoginBonusUtil.createContentsString(message, "\n", LoginBonusUtil.GetStringTable(StringTable.TableData.LOGIN_BONUS_NOTIFY_SEND_MAIL));
		}
		nextBonusText = LoginBonusUtil.GetStringTable(StringTable.TableData.LOGIN_BONUS_NOTIFY_NEXT_BONUS);
		// Both day strings are format strings whose {0} is filled with loginDay.
		if (isTotalBonus)
		{
			dayText = LoginBonusUtil.FormatDayString(LoginBonusUtil.GetStringTable(StringTable.TableData.LOGIN_BONUS_NOTIFY_TOTAL_LOGIN_DAY), loginDay);
		}
		else
		{
			dayText = LoginBonusUtil.FormatDayString(LoginBonusUtil.GetStringTable(StringTable.TableData.LOGIN_BONUS_NOTIFY_DAY_LOGIN_DAY), loginDay);
		}
		// The caller's callback is wrapped, so a null result is skipped instead of being invoked
		// when the window closes.
		return OkWindowLoginBonusNotify.Create(delegate(bool ret)
		{
			if (result != null)
			{
				result(ret);
			}
		}, title, message, nextBonusText, nowBonus, nextBonus, dayText, nowBonusIs2ndCycle, nextBonusIs2ndCycle);
	}

	private static LoginBonussElement getFinalDay(LoginBonussData data)
	{
		return data.getFinalDay();
	}

	private static string GetStringTable(StringTable.TableData tableData)
	{
		return StringTable.GetStringTable(tableData);
	}

	private static string createContentsString(string text1, string text2, string text3)
	{
		return text1 + text2 + text3;
	}

	private static string FormatDayString(string format, object arg0)
	{
		return string.Format(format, arg0);
	}
}
