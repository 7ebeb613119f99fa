/*
 * Shows a full-screen "searching" panel loaded from a prefab while a caller-supplied search
 * coroutine runs. Create optionally stores a result callback. Awake sizes the blocking collider
 * and sets pad focus on the break button. Update animates dots after the searching text. A click
 * on the break button only sets an interruption flag that the panel keeps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PartySearchingWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel;
	[SerializeField]
	private UILabel m_BreakButtonLabel;
	[SerializeField]
	private UILabel m_TextLabel;
	[SerializeField]
	private UILabel m_SearchingLabel;
	[SerializeField]
	private UISprite m_SearchingSprite;
	[SerializeField]
	private BoxCollider m_Collider;

	private readonly int DOT_MAX = 4;
	private readonly float DOT_INTERVAL = 0.7f;
	private readonly char DOT_CHAR = '・';

	private float m_DotTimer = 0;
	private int m_DotCount = 0;
	/// <summary>
	/// Holds the text without dots; Update rebuilds the label from it on each animation step.
	/// </summary>
	private string m_BaseText = String.Empty;

	private bool m_InterruptionFlag = false;

	public string TitleText { set { this.m_TitleLabel.text = value; } }

	public string BreakButtonText { set { this.m_BreakButtonLabel.text = value; } }

	public string MessageText { set { this.m_TextLabel.text = value; } }

	public string SearchingText 
	{
		// This shows the bare text at once, but m_DotCount is not reset, so the next step
		// continues from the old count.
		set {
			this.m_BaseText = value;
			this.m_SearchingLabel.text = this.m_BaseText;
		}
	}

	public enum SearchResult : byte
	{
		Faild = 0,
		OK = 1,	
		Break = 2,
		NotExist = 3,
	}

	public delegate IEnumerator SearchingHandler<T>(Action<T> dst, int roop_count, float limitTime, float waitTime);
	public Action<SearchResult, PartyAcceptInfo[]> m_Result;

	/// <summary>
	/// The callback-taking overload loads from PREFAB_PATH, while the parameterless one loads the
	/// same prefab from "FriendSearch/" and leaves m_Result null.
	/// </summary>
	public static PartySearchingWindow Create(Action<SearchResult, PartyAcceptInfo[]> result)
	{
		var window = CommonApiBase.CreateUi(PartyConst.Resources.PREFAB_PATH, PartyConst.Resources.PARTY_SEARCHING_PATH_PREFAB).GetComponent<PartySearchingWindow>();
		window.m_Result = result;
		return window;
	}

	public static PartySearchingWindow Create()
	{
		var window = CommonApiBase.CreateUi("FriendSearch/", PartyConst.Resources.PARTY_SEARCHING_PATH_PREFAB).GetComponent<PartySearchingWindow>();
		return window;
	}

	private void ColliderSet()
	{
		// Sizes the collider to the whole UI root with zero depth, so it covers the full screen.
		this.m_Collider.size = new Vector3(GameSystemBase.UIRootWidth
			, GameSystemBase.UIRootHeight, 0);
	}

	protected override void Awake()
	{
		base.Awake();
		this.ColliderSet();
		this.SetFocus();
	}

	private void Update()
	{
		m_DotTimer += Time.deltaTime;
		// With a 0.7 s interval and DOT_MAX 4, the label cycles base, base plus 1, 2 and 3 dots,
		// then back to base. Resetting the timer to 0 drops any overshoot past the interval.
		if (m_DotTimer > DOT_INTERVAL)
		{
			m_DotTimer = 0;
			m_DotCount++;
			if (m_DotCount >= DOT_MAX)
			{
				m_DotCount = 0;
			}
			m_SearchingLabel.text = m_BaseText;
			for(int i = 0; i < m_DotCount; ++i)
			{
				m_SearchingLabel.text = m_SearchingLabel.text + DOT_CHAR;
			}
		}
	}

	public Coroutine SeartingStart<T>(SearchingHandler<T> method, Action<T> dst, int roop_count, float limitTime, float waitTime)
	{
		// Calls the handler to build the enumerator and runs it on this component, so it stops if
		// this window's GameObject is destroyed.
		return StartCoroutine(method(dst, roop_count, limitTime, waitTime));
	}

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	protected virtual IEnumerator OnClickTask(UnityEngine.GameObject component)
	{
		// Buttons are told apart by GameObject name.
		if(component.name == PartyConst.UI.PARTY_INVITE_BREAK_BUTTON)
		{
			// 中断
			m_InterruptionFlag = true;
		}
		yield return null;
	}

	private void SetFocus()
	{
		// The break button's parent is the only focusable object.
		var project_name_focus_objs = new GameObject[]{
			m_BreakButtonLabel.transform.parent.gameObject
		};
		UIFocusableComponent.CreateAndSetFocus(project_name_focus_objs, UIFocusableComponent.OperationMode.Horizontal,
			gameObject);
	}
}
