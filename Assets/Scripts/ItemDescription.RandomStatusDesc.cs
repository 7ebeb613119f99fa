/*
 * Builds item description text from stat values, with each line appended to a string passed by
 * ref. SetRandomStatusDesc walks an array of additional statuses. It skips entries whose value is
 * not positive and looks up a name for each known status type through VariableTable. It then hands
 * the name and value to SetRandomParam, which appends the line to a shared accumulator.
 * SetNormalParam formats a value alongside a second value, inserting a string that
 * GetCompareParamColor picks by comparing the two.
 */
using UnityEngine;

public static partial class ItemDescription
{
	/// <summary>
	/// A zero selectParam appends nothing. Otherwise str gains ParamName, the comparison string,
	/// the value and a trailing Module string, in that order.
	/// </summary>
	private static void SetNormalParam(int selectParam, int compairParam, string ParamName, ref string str)
	{
		if (selectParam == 0)
		{
			return;
		}
		string compareParamColor = ItemDescription.GetCompareParamColor(selectParam, compairParam);
		str = str + ParamName + compareParamColor + selectParam + Module.gwp<string>(661234220u);
	}

	/// <summary>
	/// Unlike SetNormalParam, no comparison is made: a fixed leading Module string comes before the
	/// name. A zero value leaves str unchanged, but negative values would still be written.
	/// </summary>
	private static void SetRandomParam(int selectParam, string ParamName, ref string str)
	{
		if (selectParam == 0)
		{
			return;
		}
		string text = Module.gwm<string>(471386986u);
		str = str + text + ParamName + selectParam + Module.gwn<string>(2492105663u);
	}

	/// <summary>
	/// Integers always satisfy exactly one of the three branches, so the empty initial value is
	/// never returned. Example: selectParam 5, compareParam 3 takes the second branch.
	/// </summary>
	private static string GetCompareParamColor(int selectParam, int compareParam)
	{
		string result = string.Empty;
		if (compareParam > selectParam)
		{
			result = Module.gwl<string>(2947053347u);
		}
		else if (compareParam < selectParam)
		{
			result = Module.gwm<string>(2028776296u);
		}
		else if (compareParam == selectParam)
		{
			result = Module.gwn<string>(2133328376u);
		}
		return result;
	}

	/// <summary>
	/// A null array, an empty array, or one with no positive values all return an empty string.
	/// </summary>
	public static string SetRandomStatusDesc(InventoryListResponsePacket.AdditionalStatus_New[] status_array)
	{
		string desc = string.Empty;
		if (status_array != null)
		{
			string paramName = string.Empty;
			InventoryListResponsePacket.AdditionalStatus_New[] statuses = status_array;
			int index = 0;
			InventoryListResponsePacket.AdditionalStatus_New additionalStatus_New;
			while (index < statuses.Length)
			{
				additionalStatus_New = statuses[index];
				paramName = string.Empty;
				// Entries with a zero or negative status_value add nothing, not even a separator.
				if (additionalStatus_New.status_value > 0)
				{
					// A status_type not listed here leaves paramName empty, so the line is still
					// written with the separator and value but no name.
					switch (additionalStatus_New.status_type)
					{
					case InventoryListResponsePacket.RandomStatusType.ATK:
						// paramName is still empty here, so each case yields just the looked-up
						// name. C# concatenation treats a null lookup result as empty.
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_ATK, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.DEF:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_DEF, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.SPD:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_SPD, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.AGL:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_AGL, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.EVA:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_EVA, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.HP:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_HP, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.HIT:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_HIT, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.CRT:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_CRT, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.CRT_DMG:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_CRT_DMG, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.BLC:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_BLC, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.ADD_SKILL_ATK:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_ADD_SKILL_ATK, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.ADD_SKILL_ATK_BY_BUFF_1:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_ADD_SKILL_ATK_BY_BUFF, null) + paramName;
						break;
					case InventoryListResponsePacket.RandomStatusType.IGNORE_BLOCK:
						paramName = VariableTable.FindOrNull(StringTable.TableData.STATUS_IGNORE_BLOCK, null) + paramName;
						break;
					}
					// The separator is added for every written entry, including those whose type
					// had no case.
					paramName += Module.gwm<string>(1698259767u);
					// The composed name and separator are passed as ParamName and appended to
					// desc, so the result accumulates across entries.
					ItemDescription.SetRandomParam(additionalStatus_New.status_value, paramName, ref desc);
				}
				index++;
			}
		}
		return desc;
	}
}
