/*
 * Shows a matching dialog that waits two seconds, then asks QuestUtil.MakeInstanceWorldBossMap to
 * build a map for the stored quest element. Until the request starts, Update animates trailing
 * dots on the second message. A failed request clears the flags so the whole wait-and-request
 * cycle runs again; after success, MatchSuccess reports true.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// クエストグレイドリミットマップマッチングダイアログ
/// </summary>
public class QuestGraidLimitMapMatchDialog : OkWindowExec
{
	[SerializeField]
	private UILabel m_Message2Label;
	[SerializeField]
	private UILabel m_ButtonLabel;

	/// <summary>
	/// マップ作成成功した場合のみ、trueが返ってくる
	/// </summary>
	public bool MatchSuccess{ get{ return m_success; } }

    private const float WAIT_TIME = 2.0f;
	private QuestElement m_questElement;
	private float m_timer;
	private bool m_isRequest;
	private bool m_success;
	private string m_message2 = string.Empty;
	private float m_dot_timer;
	private const float DOT_WAIT_TIME = 1.0f;
	private int m_dot_count;
	private const int DOT_COUNT_MAX = 3;


	/// <summary>
	/// Create the UI
	/// </summary>
	/// <returns>The created object.</returns>
	/// <param name="result">Result.</param>
	/// <param name="title">Title.</param>
	/// <param name="message">Message.</param>
	/// <param name="message2">Message2.</param>
	/// <param name="buttonLabel">Button label.</param>
	public static QuestGraidLimitMapMatchDialog Create( Action<bool> result, QuestElement _questElement, string title, string message, string message2, string buttonLabel )
	{
		QuestGraidLimitMapMatchDialog dg = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "Prefab/UI_Parts/QuestGraidLimitMapMatchDialog").GetComponent<QuestGraidLimitMapMatchDialog>();
		dg.SetLabel( title, message, message2, buttonLabel );
		dg.result = result;
		dg.m_questElement = _questElement;
		//高速消えないように、ダイアログ作成時にメンバのタイマーを初期化。
		dg.m_dot_timer = DOT_WAIT_TIME;
		return dg;
	}

	public void SetLabel( string title, string message, string message2, string buttonLabel)
	{
		SetLabel( title, message );
		m_message2 = message2;
		m_Message2Label.text = message2;
		m_ButtonLabel.text = buttonLabel;
    }

	void Update()
	{
		m_timer += Time.deltaTime;
		m_dot_timer += Time.deltaTime;
		if( m_timer > WAIT_TIME )
		{
			// The flag stays true while the coroutine runs and after success, so at most one
			// request is started at a time and none follows a success.
			if( !m_isRequest )
			{
				m_isRequest = true;
				StartCoroutine( MakeInstanceWorldBossMap() );
			}
		}
		else
		{
			//接続処理中アニメーション
			if( m_dot_timer > DOT_WAIT_TIME )
			{
				// The text is rebuilt from the stored base each tick, so dots never pile up:
				// counts go 0, 1, 2, 3, then wrap to 0.
				m_Message2Label.text = m_message2;
				int no = 0;
				while( no < m_dot_count )
				{
					m_Message2Label.text += ".";
					no++;
				}
				m_dot_timer = 0.0f;
				m_dot_count++;
				if( m_dot_count > DOT_COUNT_MAX )
				{
					m_dot_count = 0;
				}
			}
		}
	}

	private IEnumerator MakeInstanceWorldBossMap()
	{
		yield return QuestUtil.MakeInstanceWorldBossMap( (_res, _result_as_mapapi) => {
			m_success = _res == ServerApiResult.SUCCESS;
		}, m_questElement );

		// Resetting both values makes Update wait another two seconds, with the dot animation,
		// before it retries.
		if( !m_success )
		{
			m_isRequest = false;
			m_timer = 0f;
		}
	}
}
