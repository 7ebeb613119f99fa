/*
 * Shows the seven-day continuous login bonus list, then plays a reward animation and opens a
 * notify window over it. Create builds the panel and stores the response packet, which Start reads
 * to build one bar per day that has a configured bonus and to mark the current day. Start waits
 * one frame before raising m_scrollUpdate. Update then runs a chain of flags: focus the current
 * bar, wait 0.5 seconds, play its animation, then open the notify window. The back key is ignored
 * until that window's callback clears m_backEventSkip, and closing destroys both this panel and
 * the notify window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotifyLoginContinueWindow : UiPanelControl
{
	#region Private Data Members

	[SerializeField]
    private UILabel m_titleLabel = null;

	[SerializeField]
	private UILabel m_okButtonLabel = null;

	[SerializeField]
	private UILabel m_skipButtonLabel = null;

	[SerializeField]
	private ScrollBarPanel_lambda m_scrollBarPanel = null;

	[SerializeField]
    private GameObject m_skipButton = null;

	[SerializeField]
    private ItemDescPanel m_MassegePanel = null;

	/// <summary>
	/// Set by Create only after the panel is created, so Awake cannot read it; Start and Update
	/// depend on it.
	/// </summary>
	private LoginBonusGetResponsePacket m_responsePacket = null;

	/// <summary>
	/// Indexed by day minus one; entries for days without a bonus stay null.
	/// </summary>
	private GameObject[] m_rewardBars = null;

	GameObject m_selectBar = null;

	private UIFocusableComponent m_focusCom = null;

	private bool m_scrollUpdate = false;

	private bool m_animationStart = false;
	private float m_animationStartDelay = 0.0f;

	private bool m_windowDispStart = false;
	private float m_windowDispStartDelay = 0.0f;

	private GameObject m_barPrefab = null;
	private OkWindowLoginBonusNotify m_notifyWindow = null;

	/// <summary>
	/// Starts true so the back key does nothing while the animation and notify window are pending.
	/// </summary>
	private bool m_backEventSkip = true;

	#endregion

	#region Unity Methods
	/// <summary>
	/// Use this rather than creating the prefab directly, since Start dereferences
	/// m_responsePacket.
	/// </summary>
	public static NotifyLoginContinueWindow Create( LoginBonusGetResponsePacket response )
	{
		NotifyLoginContinueWindow window = CommonApiBase.CreateUi( GameConstants.UI_ROOT_PATH, "NotifyLoginContinueWindow" ).GetComponent<NotifyLoginContinueWindow>();

		window.m_responsePacket = response;

		return window;
	}


	protected override void Awake()
	{
		base.Awake();

		m_barPrefab = (GameObject)Resources.Load("Prefabs/LoginBonusRewardBar");

		m_titleLabel.text = StringTable.GetStringTable(StringTable.TableData.STRID_0010364);

		m_okButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRID_0010010);
		m_skipButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STRID_0010387);

		{
			string message = StringTable.GetStringTable(StringTable.TableData.STRID_0010375) + "\r\n進化素材を3個ランダムに獲得！\r\n何に使うかはゲームで確認してみよう!" + StringTable.GetStringTable(StringTable.TableData.STRID_0010388);
			m_MassegePanel.SetTextNonScroll(message);
		}
	}


	private IEnumerator Start()
	{
		int day = LoginBonusUtil.GetGainCount( m_responsePacket.dailyLoginBonusInfo.chainGainCount );

		m_rewardBars = new GameObject[7];

		m_selectBar = null;

		for ( int i = 0; i < 7; i++ )
		{
			// Marks days already reached: with day 3, bars for days 1 to 3 get true and days 4 to
			// 7 get false.
			bool first = (day >= i + 1);

			int gainCount = GlobalResources.GLOBAL_RESOURCES.constData.GetEverydayLoginBonus( i + 1 );

			// A non-positive bonus value means no reward for that day, so no bar is made.
			if ( gainCount <= 0 )
				continue;

			ItemElement itemData = GlobalResources.GLOBAL_RESOURCES.itemData.find( gainCount );

			GameObject barObj = ChatWindowExec.CreatePreUI( m_barPrefab, m_scrollBarPanel.BarRoot.transform );

			if ( barObj == null )
				continue;

			LoginRewardBar loginBar = barObj.GetComponent<LoginRewardBar>();
			loginBar.SetInfo( i + 1, itemData.jpName, 1, first );

			m_rewardBars[i] = barObj;

			m_scrollBarPanel.AddBar( barObj );

			// The current day's bar becomes the focus and animation target, with its icon hidden
			// until the animation plays.
			if ( day == i + 1 )
			{
				m_selectBar = m_rewardBars[i];

				loginBar.Icon.gameObject.SetActive( false );
			}
		}

		m_scrollBarPanel.ScrollReset();

		SetFocus();

		// Waiting one frame lets the scroll panel lay out the new bars before Update selects one.
		yield return null;

		m_scrollUpdate = true;

		m_MassegePanel.ScrollReset();
	}


	void Update()
	{
		if ( m_windowDispStart == true )
		{
			m_windowDispStartDelay -= Time.deltaTime;

			if ( m_animationStartDelay <= 0.0f )
			{
				m_windowDispStart = false;

				LoginBonussElement data1 = new LoginBonussElement();
				data1.item_no = GlobalResources.GLOBAL_RESOURCES.constData.GetEverydayLoginBonus( LoginBonusUtil.GetGainCount( m_responsePacket.dailyLoginBonusInfo.chainGainCount ) );
				data1.item_num = 1;

				LoginBonussElement data2 = new LoginBonussElement();
				// data2 shows the next day's reward by using a chain count one higher.
				data2.item_no = GlobalResources.GLOBAL_RESOURCES.constData.GetEverydayLoginBonus( LoginBonusUtil.GetGainCount( m_responsePacket.dailyLoginBonusInfo.chainGainCount + 1 ) );
				data2.item_num = 1;

				m_backEventSkip = true;

				// The callback runs when the notify window finishes; it re-enables the back key
				// and moves the skip button back by the 610 units subtracted below.
				OkWindowLoginBonusNotify ret_window = 
					LoginBonusUtil.CreateOkWindowLoginBonusNotify( ( ret ) =>
					{
						m_backEventSkip = false;

						m_skipButton.transform.localPosition = m_skipButton.transform.localPosition + new Vector3( 0,0,610 );

						return;
					}
					, StringTable.GetStringTable(StringTable.TableData.STRID_0010364)
					, m_responsePacket.dailyLoginBonusInfo.isSendMailBonus, data1, data2, false, m_responsePacket.dailyLoginBonusInfo.chainGainCount, false, false );

				ret_window.transform.localPosition = ret_window.transform.localPosition - new Vector3( 0, 30.0f, 0 );

				m_notifyWindow = ret_window;
				// Pushing the skip button back on z keeps it out of the way while the notify
				// window is shown.
				m_skipButton.transform.localPosition = m_skipButton.transform.localPosition - new Vector3( 0, 0, 610 );
			}
		}

		if ( m_animationStart == true )
		{
			m_animationStartDelay -= Time.deltaTime;

			if ( m_animationStartDelay <= 0.0f )
			{
				m_animationStart = false;

				LoginRewardBar barBase = m_selectBar != null ? m_selectBar.GetComponent<LoginRewardBar>() : null;

				// With no current-day bar, the notify window is opened without any animation.
				if( barBase != null )
				{
					barBase.StartLoginBonusAnimation( () =>
						{
							m_windowDispStart = true;
							m_windowDispStartDelay = 0.0f;

							return;
						} );
				}
				else
				{
					m_windowDispStart = true;
					m_windowDispStartDelay = 0.0f;
				}
			}
		}

		// Start sets this only once, so the selection and the 0.5 second delay happen a single
		// time.
		if ( m_scrollUpdate == true )
		{
			m_scrollUpdate = false;

			m_focusCom.SelectObject( m_selectBar, true );

			m_animationStart = true;
			m_animationStartDelay = 0.5f;
		}
	}
#endregion

#region Other Methods

	public override void OnChildClick( GameObject component )
	{
		string name = component.name;

		if ( name == "ButtonClose_n" )
		{
			OnBackKey();
			return;
		}

		// Cancel closes the panel whatever m_backEventSkip holds, unlike the back key.
		if ( name == "ButtonCancel_n" )
		{
			Destroy( this.gameObject );

			if ( m_notifyWindow != null )
			{
				Destroy( m_notifyWindow.gameObject );
			}
		}
	}

	public override void OnBackKey()
	{
		if ( m_backEventSkip == true )
		{
			return;
		}

		Destroy( this.gameObject );

		if ( m_notifyWindow != null )
		{
			Destroy( m_notifyWindow.gameObject );
		}
	}


	private void SetFocus()
	{
		m_focusCom = UIFocusableComponent.CreateAndSetFocus( GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.ScrollView, gameObject );
		// The cancel key moves focus to the OK button instead of closing.
		m_focusCom.onCancelKeyAction = () => { m_focusCom.SelectObject( m_okButtonLabel.transform.parent.gameObject, false ); };
	}

	private List<GameObject> GetFocusObjList()
	{
		// Null slots for skipped days are added as they are, keeping the order day 1 to 7, then
		// the OK and skip buttons.
		GameObject[] barObjs = m_rewardBars;
		List<GameObject> retList = new List<GameObject>();

		for ( int i = 0; i < barObjs.Length; i++ )
		{
			GameObject bar = barObjs[i];

			retList.Add( bar );
		}

		retList.Add( m_okButtonLabel.transform.parent.gameObject );

		retList.Add( m_skipButton );

		return retList;
	}

	#endregion
}
