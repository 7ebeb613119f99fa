/*
 * Routes clicks and submits from the deposit window's child widgets to the manager's deposit
 * object, which Start fetches, by matching each child's GameObject name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuildGarageDepositWindow : UiPanelControl {
	GuildGarageDepositExec deposit;

    void Start()
    {
		deposit = GuildGarageManager.m_inst.garageDeposit;
	}

	public override void OnChildClick(GameObject component) {
		StartCoroutine(OnClickTask(component));
	}

	//ボタン押した時どうするかの処理
	//コルーチンで回してる
	IEnumerator OnClickTask(GameObject component)
    {
		// The loop runs once: each branch breaks after its action, and unmatched names do nothing.
		while (true)
		{
			string name = component.name;
			if (name == "DepositSortButton")
			{
				deposit.CategoryChange();
				deposit.SortBar();
				break;
			}
			if (name == "NextPageButton")
			{
				deposit.PageUpdate(deposit.numPage + 1);
				break;
			}
			if (name == "PrevPageButton")
			{
				deposit.PageUpdate(deposit.numPage - 1);
				break;
			}
			if (name == "AllDeleteButon(Clone)")
			{
				GuildGarageManager.m_inst.AllDelete();
				break;
			}
			break;

		}
		yield break;
	}

	//サブミットタグ来た時の処理
	public override void OnChildSubmit(GameObject component) {
		//文字確定処理
		if(component.name == "SearchInput")
        {
			// Only a child named SearchInput triggers SubmitTask, and other submits are ignored.
			deposit.SubmitTask();
		}
	}
}
