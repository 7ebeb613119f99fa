/*
 * Shows the main player's PVP record: level, job, guild, total and daily play counts, win rate and
 * kill share. Awake sets up focus and blocks the back key, and Start fills in the fixed captions.
 * A caller must run the Init coroutine, which fetches the totals from the server behind a connect
 * dialog, then fills in and reveals the value labels. The close button and, once loading has
 * succeeded, the back key both return to the room search window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP戦績画面
/// </summary>
public class PvRoomCountResultWindow : UiPanelControl
{
	/// <summary>
	/// タイトル用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;
	
	/// <summary>
	/// レベル用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_LevelLabel = null;
	
	/// <summary>
	/// 職業用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_JobLabel = null;
	
	/// <summary>
	/// ギルド用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_GuildLabel = null;
	
	/// <summary>
	/// 戦績用のタイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_ResultTitleLabel = null;
	
	/// <summary>
	/// 総プレイ回数用のタイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_TotalPlayCountTitleLabel = null;
	
	/// <summary>
	/// 総プレイ回数用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_TotalPlayCountLabel = null;
	
	/// <summary>
	/// デイリーのプレイ回数用のタイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_DayPlayCountTitleLabel = null;
	
	/// <summary>
	/// デイリーのプレイ回数用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_DayPlayCountLabel = null;
	
	/// <summary>
	/// 勝率用のタイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_WinRateTitleLabel = null;
	
	/// <summary>
	/// 勝率用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_WinRateLabel = null;
	
	/// <summary>
	/// K／D用のタイトルラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_KDTitleLabel = null;
	
	/// <summary>
	/// K／D用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_KDLabel = null;
	
	/// <summary>
	/// 閉じるボタン用のラベル.
	/// </summary>
	[SerializeField]
	private UILabel m_CloseButtonLabel = null;

	/// <summary>
	/// Set by the server response callback in Init and read only after the result has been checked
	/// as success.
	/// </summary>
	private PvpCountResultScore m_total_score;

	/// <summary>
	/// Stays false from Awake until Init finishes successfully, so the back key does nothing while
	/// loading or after a failed request.
	/// </summary>
	private bool m_isBackKey = true;

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void Awake()
	{
		base.Awake ();

		SetFocus ();

		m_isBackKey = false;
	}

	void Start()
	{
		SetText();
	}

	private void SetText()
	{
		var manager = PvRoomWindowManager.inst;
		
		m_ResultTitleLabel.text = manager.m_TextDict[91];
		m_TotalPlayCountTitleLabel.text = manager.m_TextDict[92];
		m_DayPlayCountTitleLabel.text = manager.m_TextDict[93];
		m_WinRateTitleLabel.text = manager.m_TextDict[94];
		m_KDTitleLabel.text = manager.m_TextDict[95];
		m_CloseButtonLabel.text = manager.m_TextDict[98];
	}

	public IEnumerator Init()
	{
		var manager = PvRoomWindowManager.inst;

		// Starts as UNKOWN, so if the callback never sets it, the failure branch runs.
		ServerApiResult _result = ServerApiResult.UNKOWN;
		object _coroutine = CommonApi.PvpCountResultGetStart( (PvpCountResultResponse response)=>
		{
			_result = response.result;
			m_total_score = response.total_score;
		} );
		
		// Children are hidden while waiting and are shown again only at the end of the success
		// path.
		CommonUtilBase.SetChildActiveRecursively(gameObject, false);
		CommonUtilBase.CreateConnectDialog();
		yield return _coroutine;
		CommonUtilBase.DeleteConnectDialog();

		m_TitleLabel.text = NetManager.inst.mainPlayer.playerName;
		m_LevelLabel.text = string.Format(Module.gwo<string>(2381356373u), manager.PlayerLevel);
		m_JobLabel.text = string.Format(Module.gwm<string>(136910031u), manager.m_TextDict[89], manager.JobName);
		m_GuildLabel.text = string.Format(Module.gwn<string>(3715269529u), manager.m_TextDict[90], manager.GuildName);

		// On failure the children stay hidden and the back key stays blocked, so closing the OK
		// window is the only way back to the search window.
		if (_result != ServerApiResult.SUCCESS)
		{
			OkWindowExec.Create(
				(bool res)=>
				{
					PvRoomWindowManager.inst.OpenSearchWindow();
				},
				manager.m_TextDict[14],
				manager.m_TextDict[97]);
			yield break ;
		}

		m_TotalPlayCountLabel.text = string.Format(manager.m_TextDict[96], m_total_score.total_play);
		m_DayPlayCountLabel.text = string.Format(manager.m_TextDict[96], m_total_score.day_play);

		// Stays 0 when there are no plays, which avoids dividing by zero. Example: 7 wins out of
		// 20 plays gives 7 / 20 * 100 = 35, shown as 35%.
		float win_rate = 0;
		if (m_total_score.total_play > 0)
		{
			win_rate = ((float)m_total_score.win) / ((float)m_total_score.total_play) * 100f;
		}

		m_WinRateLabel.text = string.Format("{0}%", win_rate);

		float kd = 0;
		if (m_total_score.kill > 0)
		{
			// Kills as a percentage of kills plus deaths. Example: 3 kills and 1 death give 3 / 4
			// * 100 = 75, shown as 3/1/75%. The kill > 0 guard keeps the divisor above zero; with
			// no kills the value stays 0.
			kd = ((float)m_total_score.kill) / ((float)(m_total_score.kill+m_total_score.death)) * 100f;
		}

		m_KDLabel.text = string.Format("{0}/{1}/{2}%", m_total_score.kill, m_total_score.death, kd);

		CommonUtilBase.SetChildActiveRecursively(gameObject, true);
		m_isBackKey = true;
	}
	
	/// <summary>
	/// 子オブジェクトがクリックされた時の挙動.
	/// </summary>
	public override void OnChildClick( GameObject component )
	{
		string name = component.name;
		if( name != null )
		{
			// Clicks on any other child name are ignored.
			if( name == Module.gwo<string>(380575129u))
			{
				PvRoomWindowManager.inst.OpenSearchWindow();
			}
		}
	}

	public override void OnBackKey()
	{
		if( m_isBackKey )
		{
			PvRoomWindowManager.inst.OpenSearchWindow();
		}
	}

	/// <summary>
	/// フォーカスを付与する.
	/// </summary>
	private void SetFocus()
	{
		List<GameObject> targetObjList = new List<GameObject>();

		// 閉じるボタン.
		targetObjList.Add( m_CloseButtonLabel.transform.parent.gameObject );
		
		// フォーカス付与.
		UIFocusableComponent.CreateAndSetFocus( targetObjList.ToArray(), UIFocusableComponent.OperationMode.TAP, gameObject );
	}
}
