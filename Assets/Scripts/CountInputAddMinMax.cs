/*
 * Adds MIN and MAX buttons to the count input that jump NowCnt straight to MinCnt or MaxCnt. After
 * any click, ConfirmMax and ConfirmMin run the base checks first, then grey out and disable
 * whichever limit button already matches NowCnt. The focus list places the MIN button before the
 * base entries and the MAX button after them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 個数入力画面にMINボタン、MAXボタンを追加
/// </summary>
public class CountInputAddMinMax : CountInput
{
	#region serialize

	//最大値ボタンのスプライト
	[SerializeField] UISprite maxBtnSprite;
	//最小値ボタンのスプライト
	[SerializeField] UISprite minBtnSprite;
	//最大値ボタンのコライダ
	[SerializeField] BoxCollider maxBtnCol;
	//最小値ボタンのコライダ
	[SerializeField] BoxCollider minBtnCol;

	#endregion

	//ボタン押下
	public override void OnChildClick(GameObject component)
	{
		string name = component.name;

		if (name == "button_Max") ClickMaxButton();
		else if (name == "button_Min") ClickMinButton();
		else if (name == "button_Up") ClickUpButton();
		else if (name == "button_Down") ClickDownButton();

		// These run after every click, even for unrecognised names, so both limit buttons always
		// match the current NowCnt.
		ConfirmMax();
		ConfirmMin();
	}

	//MAXボタン押下
	private void ClickMaxButton()
	{
		NowCnt = MaxCnt;
	}

	//MINボタン押下
	private void ClickMinButton()
	{
		NowCnt = MinCnt;
	}

	//決定ボタン押下
	public void ConfirmInput()
	{
		ConfirmMax();
		ConfirmMin();
	}

	//個数警告チェック
	//個数入力書き換え不可
	protected override void ConfirmMax()
	{
		base.ConfirmMax();

		// At the limit the button is greyed and its collider turned off so it cannot be clicked
		// again; it re-enables once the count moves away.
		if (NowCnt == MaxCnt)
		{
			maxBtnSprite.color = Color.gray;
			maxBtnCol.enabled = false;
		}
		else
		{
			maxBtnSprite.color = Color.white;
			maxBtnCol.enabled = true;
		}
	}

	//個数警告チェック
	//個数入力書き換え不可
	protected override void ConfirmMin()
	{
		base.ConfirmMin();

		if (NowCnt == MinCnt)
		{
			minBtnSprite.color = Color.gray;
			minBtnCol.enabled = false;
		}
		else
		{
			minBtnSprite.color = Color.white;
			minBtnCol.enabled = true;
		}
	}

	//フォーカスリスト取得
	public override List<GameObject> GetFocusObjList()
	{
		var ret = base.GetFocusObjList();
		// Insert at index 0 and Add at the end put MIN first and MAX last in focus order.
		ret.Insert(0, minBtnCol.gameObject);
		ret.Add(maxBtnCol.gameObject);

		return ret;
	}
}
