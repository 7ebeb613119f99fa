/*
 * Runs the tutorial battle retry flow. It opens the retry window, waits until the window
 * deactivates itself, reads the pressed button and destroys the window. Try and easy try ask the
 * server to spawn the normal or the easy tutorial monster at the configured level and distance
 * ahead, repeating while the answer is Retry. Wait shows a paged message and waits until it is
 * destroyed. In every case the manager then destroys its own object.
 */
using System.Collections;
using UnityEngine;

public class TutorialBattleRetryManager : MonoBehaviour
{
	private GameObject m_BattleRetryWindow;

	private IEnumerator Start()
	{
		m_BattleRetryWindow = CommonApiBase.CreateUi("TutorialBattleRetryWindow", "TutorialBattleRetryWindowView");
		while (m_BattleRetryWindow.activeSelf)
		{
			yield return null;
		}
		TutorialBattleRetryWindow.ButtonKind kind = m_BattleRetryWindow.GetComponent<TutorialBattleRetryWindow>().m_Button;
		Object.Destroy(m_BattleRetryWindow);
		if (kind == TutorialBattleRetryWindow.ButtonKind.TRY)
		{
			ServerApiResult result = ServerApiResult.Retry;
			// The callback stores the server's answer in result. Any answer other than Retry,
			// failures included, ends the loop.
			while (result == ServerApiResult.Retry)
			{
				yield return CommonApi.CallTutorialSpecialPopMobStart(delegate(ServerApiResult res)
				{
					result = res;
				}, TutorialManager.inst.TUTORIAL_NORMAL_MONSTER, TutorialManager.inst.TUTORIAL_MONSTER_LEVEL, new Vector3(0f, 0f, TutorialManager.inst.TUTORIAL_MONSTER_DISTANCE));
			}
		}
		else if (kind == TutorialBattleRetryWindow.ButtonKind.EASY_TRY)
		{
			ServerApiResult result = ServerApiResult.Retry;
			while (result == ServerApiResult.Retry)
			{
				yield return CommonApi.CallTutorialSpecialPopMobStart(delegate(ServerApiResult res)
				{
					result = res;
				}, TutorialManager.inst.TUTORIAL_EASY_MONSTER, TutorialManager.inst.TUTORIAL_MONSTER_LEVEL, new Vector3(0f, 0f, TutorialManager.inst.TUTORIAL_MONSTER_DISTANCE));
			}
		}
		else if (kind == TutorialBattleRetryWindow.ButtonKind.WAIT)
		{
			TutorialPagedMessageWindow window = TutorialPagedMessageWindow.Create();
			window.SetMessage(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("BATTLE_RETRY_8").text);
			while (window != null)
			{
				yield return null;
			}
		}
		Object.Destroy(base.gameObject);
	}

	private void Update()
	{
	}
}
