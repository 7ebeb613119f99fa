/*
 * Holds attack collision groups and updates each one on every call, passing itself in so a group
 * can raise the hit event. It drops groups that report destroyed, and Dispose disposes and clears
 * them all.
 */
using System;
using System.Collections.Generic;

public class AttackCollisionManager
{
	public event Action<FieldPlayerController> onHitEvent;

	public AttackCollisionManager() {
		atkColGroupList = new List<AttackCollisionGroupInstance>();
	}
	public void AddAttackCollisionGroup(AttackCollisionGroupInstance atkColGroupInst)
	{
		atkColGroupList.Add(atkColGroupInst);
	}
	public void Update()
	{
		// Walks backward so removing the current group does not shift the unvisited ones and skip
		// any.
		for (int i = atkColGroupList.Count - 1; 0 <= i; i--) {
			var atkColGroupInst = atkColGroupList[i];
			atkColGroupInst.Update(this);
			if (atkColGroupInst.IsDestroyed) {
				atkColGroupList.Remove(atkColGroupInst);
			}
		}
	}
	public void invokeHitEvent(FieldPlayerController tgt)
	{
		if (onHitEvent != null) {
			onHitEvent(tgt);
		}
	}

	public void Dispose()
	{
		foreach(var atkColGroupInst in atkColGroupList) {
			atkColGroupInst.Dispose();
		}
		atkColGroupList.Clear();
	}

	public List<AttackCollisionGroupInstance> atkColGroupList;
}
