using System;
using System.Collections.Generic;

/// <summary>GlobalResources.wvwObjectData: rows of WvWObjectElement, found by the first column of the file.</summary>
public class WvWObjectData : MasterTable<WvWObjectData, WvWObjectElement>
{
	public WvWObjectElement FindByID(long key) { return find(key); }
	public bool Exists(long key) { return IsExist(key); }
	public WvWObjectElement this[long key] { get { return find(key); } }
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
}
