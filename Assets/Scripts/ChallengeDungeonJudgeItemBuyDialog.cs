/*
 * Runs the purchase dialog for a judge item tied to a dungeon floor. Create instantiates the
 * prefab and Init stores the callback, item number and floor, then starts the inherited InfoUpdate
 * coroutine. When a purchase is entered, the dialog hides itself and opens the enter window with
 * the product ids and floor. It forwards that window's outcome to the stored callback and then
 * destroys itself.
 */
using UnityEngine;

public class ChallengeDungeonJudgeItemBuyDialog : IndividualWebItemBuyDialog
{
	#region field

	private int m_FloorNo;

	#endregion

	#region method

	/// <summary>
	/// ダイアログ生成
	/// </summary>
	public static ChallengeDungeonJudgeItemBuyDialog Create( System.Action<GameConstants.WindowResult> in_result, int in_JudgeItemNo, int in_FloorNo)
	{
        ChallengeDungeonJudgeItemBuyDialog dialog;
        GameObject go = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ChallengeJudgeItemBuyDialog");
        dialog = go.GetComponent<ChallengeDungeonJudgeItemBuyDialog>();
		dialog.Init(in_result, in_JudgeItemNo, in_FloorNo);
		return dialog;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="in_result"></param>
	/// <param name="in_JudgeItemNo"></param>
	/// <param name="in_FloorNo"></param>
	private void Init(System.Action<GameConstants.WindowResult> in_result, int in_JudgeItemNo, int in_FloorNo)
	{
		m_Result = in_result;
		this.m_ItemNo = in_JudgeItemNo;
		m_FloorNo = in_FloorNo;
		StartCoroutine(InfoUpdate());
	}

	/// <summary>
	/// 購入確認ウィンドウの呼び出し
	/// </summary>
	protected override void ItemBuyEnterExec()
    {
		// The dialog is hidden rather than destroyed here, because the enter window's callback
		// below still uses m_Result and this gameObject.
		gameObject.SetActive(false);

		ChallengeDungeonJudgeItemBuyEnterWindow.Create(
			(res) =>
			{
				if (res == GameConstants.WindowResult.OK)
				{
					m_Result.Invoke(GameConstants.WindowResult.OK);
					Destroy(gameObject);
				}
				else
				{
					// Any result other than OK, including a cancel, reaches the caller as Failed.
					m_Result.Invoke(GameConstants.WindowResult.Failed);
					Destroy(gameObject);
				}
			}, m_ProductItem.product_id, m_ProductItem.game_id, m_FloorNo);
	}

	#endregion
}
