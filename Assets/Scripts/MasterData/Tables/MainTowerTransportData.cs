using System;
using System.Collections.Generic;

/// <summary>GlobalResources.mainTowerTransportData: rows of MainTowerTransportElement, found by the first column of the file.</summary>
public class MainTowerTransportData : MasterTable<MainTowerTransportData, MainTowerTransportElement>
{
	public FieldData fieldData;

	/// <summary>The destinations of a transport point.</summary>
	public MainTowerTransportElement[] FindAll(long transportId) { return FindByColumn("transportId", transportId); }

	/// <summary>Reads the transports against the fields they lead to.</summary>
	public bool create(byte[] bytes, int length, FieldData fields)
	{
		fieldData = fields;
		return create(bytes, length);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class MainTowerTransportElement
{
	public int transportId;
	public int cost_dp;
	/// <summary>Field the transport point is published on.</summary>
	public int publish_transport_point;
	public int mapId;
	public string name;
	public int price;
	public int quest_id;
	public int shop_no;
	public int unlock_quest_id1;
	public int unlock_quest_id2;
}
