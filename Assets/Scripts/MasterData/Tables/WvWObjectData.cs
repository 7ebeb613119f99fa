using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwObjectData: rows of WvWObjectElement, found by the first column of the file.</summary>
public class WvWObjectData : MasterTable<WvWObjectData, WvWObjectElement>
{
	public WvWObjectElement FindByID(long key) { return find(key); }
	public bool Exists(long key) { return IsExist(key); }
	public WvWObjectElement this[long key] { get { return find(key); } }

	/// <summary>The obelisk (the object whose taking occupies the field) of a field; null when it has none.</summary>
	public WvWObjectElement FindObeliskByFieldID(int field_no)
	{
		return Array.Find(elements, e => e.fieldNo == field_no && e.isObelisk);
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WvWObjectElement
{
	/// <summary>Y rotation (degrees) the object is set up with.</summary>
	public float rot;
	public bool IsMobType;
	public string[] addAttr;
	public int id;
	public bool isInstallationWeapon;
	public int[] mobNos;
	public bool stationaryFlg;
	/// <summary>Field the object stands on.</summary>
	public int fieldNo;
	/// <summary>The object spawns as an NPC (NetManager siege objects).</summary>
	public bool isNPCObject;
	/// <summary>Players walk through the object (PlayerController's mob collision skips it).</summary>
	public bool passFlg;
	/// <summary>The field's obelisk: the force that breaks it occupies the field.</summary>
	public bool isObelisk;
}
