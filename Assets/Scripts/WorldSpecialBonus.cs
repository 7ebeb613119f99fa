/*
 * Reads each entry of argS as an integer and, for each nonzero value, posts a white system chat
 * message and shows the same text in the gain-item window. The first nonzero value is preceded
 * once by the MSG_4 heading. Positions 0 to 2 insert their value into MSG_1 to MSG_3, and position
 * 3 shows MSG_5 without its value. Entries past position 3 can only trigger the heading.
 */
using UnityEngine;

public class WorldSpecialBonus
{
	public static void AddMsg(string[] argS)
	{
		string[] sArray = argS;
		int idx = 0;
		bool b1st = true;
		while (idx < sArray.Length)
		{
			string bonusText = sArray[idx];
			// int.Parse throws on a non-numeric entry, which ends the loop and skips every later
			// entry.
			int bonusValue = int.Parse(bonusText);

			// Zero entries are skipped entirely, so input {"0","5"} shows the heading and then
			// MSG_2 with "5"; all zeros shows nothing.
			if (0 != bonusValue)
			{
				// b1st makes the heading appear exactly once, just before the first nonzero bonus
				// line.
				if (b1st)
				{
					Chat.AddMessage("white", string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_4)), ChatType.SYSTEM);
					GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_4)), true);
					b1st = false;
				}

				if (0 == idx)
				{
					Chat.AddMessage("white", string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_1), bonusText), ChatType.SYSTEM);
					GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_1), bonusText), true);
				}
				else if (1 == idx)
				{
					Chat.AddMessage("white", string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_2), bonusText), ChatType.SYSTEM);
					GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_2), bonusText), true);
				}
				else if (2 == idx)
				{
					Chat.AddMessage("white", string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_3), bonusText), ChatType.SYSTEM);
					GainItemWindow.ShowGainItemWindow(string.Format(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_3), bonusText), true);
				}
				else if (3 == idx)
				{
					// Only whether this value is nonzero matters here; its number is not shown.
					Chat.AddMessage("white", StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_5), ChatType.SYSTEM);
					GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.WORLD_SPECIAL_BONUS_MSG_5), true);
				}
			}

			idx++;
		}
	}
}
