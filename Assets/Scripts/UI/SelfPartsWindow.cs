using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The own equipment window: puts on an item of the bag at its equip point (CommonUtil.ItemEquip),
/// and hosts the coroutines of the bag and storage listing.
/// </summary>
public class SelfPartsWindow : MonoBehaviour
{
	/// <summary>The item the window lists the parts for.</summary>
	InventoryListResponsePacket.Bag partsItem;

	InventoryListResponsePacket.Bag selectItem;
	InventoryListResponsePacket.Bag[] selectBagItems;
	EquipPutOnRequestPacket.EquipPoint? selectPoint;

	public void SetBagAndGaragePartsItemInfoList(InventoryListResponsePacket.Bag item)
	{
		partsItem = item;
	}

	/// <summary>Keeps the item about to be put on, the bag it is in and its point.</summary>
	public void SetSelectData(InventoryListResponsePacket.Bag item, InventoryListResponsePacket.Bag[] bagItems, EquipPutOnRequestPacket.EquipPoint? point)
	{
		selectItem = item;
		selectBagItems = bagItems;
		selectPoint = point;
	}

	/// <summary>The point the item of the number is put on (CommonUtil.GetEquipPoint, without its waits).</summary>
	public EquipPutOnRequestPacket.EquipPoint GetEquipPoint(int itemNo)
	{
		EquipPutOnRequestPacket.EquipPoint point = EquipPutOnRequestPacket.EquipPoint.WeaponSlot;
		IEnumerator task = CommonUtil.GetEquipPoint(itemNo, 0, selectBagItems, result => point = result);
		while (task.MoveNext())
		{
		}
		return point;
	}

	/// <summary>
	/// Puts the item on (CommonUtil.AllowedToDuplicateEquip), hands the answer to ret, then ends
	/// the network block and closes the window.
	/// </summary>
	public void EquipPutOn(Action<EquipPutOnResponsePacket> ret, InventoryListResponsePacket.Bag item, InventoryListResponsePacket.Bag[] bagItems, EquipPutOnRequestPacket.EquipPoint? point)
	{
		StartCoroutine(EquipPutOnTask(ret, item, bagItems, point));
	}

	/// <summary>
	/// Runs a listing for its caller: the window is hidden while the bag and storage are listed
	/// (CommonUtil.GetBagAndGarageItemList), so the work runs on the game's coroutine host.
	/// </summary>
	public new Coroutine StartCoroutine(IEnumerator routine)
	{
		return CommonUtilBase.StartCoroutine(routine);
	}

	IEnumerator EquipPutOnTask(Action<EquipPutOnResponsePacket> ret, InventoryListResponsePacket.Bag item, InventoryListResponsePacket.Bag[] bagItems, EquipPutOnRequestPacket.EquipPoint? point)
	{
		yield return CommonUtil.AllowedToDuplicateEquip(item, bagItems, ret, point, null);
		NetworkBlockWindow.FinishBlock();
		Destroy(gameObject);
	}
}
