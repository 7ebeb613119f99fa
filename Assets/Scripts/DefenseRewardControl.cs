/*
 * Fetches the defense result and the ranking for one defense element behind a connect dialog. It
 * then builds the reward window and fills it from both responses. Closing the window destroys it
 * and reports Close through the callback given to Init. OnDestroy also removes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DefenseRewardControl : MonoBehaviour
{
	public enum ResultType
	{
		None,
		Close,
	}

	protected virtual DefenseRewardWindow window { get; set; }
	private Action<ResultType> resultAction { get; set; }
	private bool isExecuting { get; set; }
	private DefenseElement defenseElement { get; set; }

	public void Init(Action<ResultType> resultAction, DefenseElement defenseElement)
	{
		this.resultAction = resultAction;
		this.defenseElement = defenseElement;
		StartCoroutine(StartTask());
	}

	private void OnDestroy()
	{
		DestroyWindow();
	}

	protected virtual void CreateWindow()
	{
		GameObject windowObject = CommonApiBase.CreateUi(GameSystemBase.UIRoot.gameObject, null, PathUtil.UiDefenseRewardPath, true);
		window = windowObject.GetComponent<DefenseRewardWindow>();
		window.onClickClose.AddListener(OnClickCloseButton);
	}

	protected virtual void DestroyWindow()
	{
		if (window)
		{
			window.onClickClose.RemoveListener(OnClickCloseButton);
			GameObject.Destroy(window.gameObject);
		}
	}
	/// <summary>
	/// Both requests start before any wait, so they run at the same time. The loop then waits for
	/// each in turn, so the window is built only after both have finished.
	/// </summary>
	private IEnumerator StartTask()
	{
		CommonUtilBase.CreateConnectDialog();

		var routines = new List<Coroutine>();

		DefenseResultResponsePacket resultRes = null;
		routines.Add(CommonApi.DefenseResultGetStart((res) => resultRes = res));

		DefenseRankingResponsePacket rankingRes = null;
		routines.Add(CommonApi.DefenseRankingGetStart((res) => rankingRes = res, defenseElement.id));

		for (int i = 0; i < routines.Count; ++i)
		{
			yield return routines[i];
		}

		CommonUtilBase.DeleteConnectDialog();

		CreateWindow();
		window.SetElement(defenseElement);
		window.SetResult(resultRes.info);
        window.SetRanking(rankingRes.dataS);
        window.SetMyBestScore(rankingRes.myRankData,rankingRes.bestScore);
	}
	/// <summary>
	/// The window is destroyed before the callback runs, so the callback may safely destroy this
	/// control.
	/// </summary>
	private void OnClickCloseButton()
	{
		DestroyWindow();

		resultAction.Invoke(ResultType.Close);
	}
}
