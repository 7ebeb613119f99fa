using System.Collections.Generic;
using UnityEngine;

/// <summary>A special place of a field (a spot a feature puts something at).</summary>
public struct FieldSpecialInfo
{
	public enum FieldSpecialType
	{
		CHALLE_DUN_REWARD_BOX_START,
	}

	public FieldSpecialType type;
	public int fieldNo;
	public Vector3 pos;
	/// <summary>Height map the place belongs to (FieldElement.hightMap).</summary>
	public string hightMapPath;

	/// <summary>A field the system sends players to; its number is the ConstData value of key (0 when there is none).</summary>
	public struct SystemField
	{
		public readonly string key;

		public SystemField(string key)
		{
			this.key = key;
		}

		public int fieldId
		{
			get
			{
				ConstData data = GlobalResources.GLOBAL_RESOURCES.constData;
				return data != null ? data.GetIntValueTry(key) ?? 0 : 0;
			}
		}
	}

	public static SystemField SystemFieldLoby { get { return new SystemField("SYSTEM_FIELD_LOBY"); } }
	public static SystemField SystemFieldLobyB { get { return new SystemField("SYSTEM_FIELD_LOBY_B"); } }
	public static SystemField SystemFieldLobyC { get { return new SystemField("SYSTEM_FIELD_LOBY_C"); } }
	public static SystemField SystemFieldPvpReception { get { return new SystemField("SYSTEM_FIELD_PVP_RECEPTION"); } }
	public static SystemField SystemFieldQueDunReception { get { return new SystemField("SYSTEM_FIELD_QUE_DUN_RECEPTION"); } }
	public static SystemField SystemFieldSiegeReception { get { return new SystemField("SYSTEM_FIELD_SIEGE_RECEPTION"); } }
}

/// <summary>
/// The field special places (Resources Data/glo_FieldSpecial): a master data table with the
/// columns type, fieldNo, x, y, z, hightMapPath.
/// </summary>
public static class FieldSpecials
{
	private class Row
	{
		public int type;
		public int fieldNo;
		public float x;
		public float y;
		public float z;
		public string hightMapPath;
	}

	public static List<FieldSpecialInfo> Create(byte[] bytes)
	{
		var list = new List<FieldSpecialInfo>();
		List<object> keys;
		Row[] rows = MasterReader.Read<Row>(bytes, bytes.Length, out keys);
		if (rows != null)
		{
			foreach (Row row in rows)
			{
				list.Add(new FieldSpecialInfo { type = (FieldSpecialInfo.FieldSpecialType)row.type, fieldNo = row.fieldNo, pos = new Vector3(row.x, row.y, row.z), hightMapPath = row.hightMapPath });
			}
		}
		return list;
	}

	/// <summary>The first place of the type (on the field, when given), else null.</summary>
	public static FieldSpecialInfo? Find(List<FieldSpecialInfo> list, FieldSpecialInfo.FieldSpecialType type, int fieldNo = -1)
	{
		foreach (FieldSpecialInfo info in list)
		{
			if (info.type == type && (fieldNo < 0 || info.fieldNo == fieldNo))
			{
				return info;
			}
		}
		return null;
	}
}
