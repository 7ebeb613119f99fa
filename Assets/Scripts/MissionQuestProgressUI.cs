/// <summary>
/// クエストパネル制御クラス.
/// </summary>
public class MissionQuestProgressUI : QuestInfoPanelManager
{
	///--------------------------------------------------------------------------------
	/// 静的インスタンス
	///--------------------------------------------------------------------------------
	private static MissionQuestProgressUI static_instance = null;

	///--------------------------------------------------------------------------------
	/// クエスト情報表示オブジェクト.
	///--------------------------------------------------------------------------------
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject	m_display_object = null;

	///--------------------------------------------------------------------------------
	/// クエスト表示領域のドラッグ無効化コライダー.
	///--------------------------------------------------------------------------------
	[UnityEngine.SerializeField]
	private	UnityEngine.Collider	m_drag_collider = null;

	///--------------------------------------------------------------------------------
	/// ミッション表示領域.
	///--------------------------------------------------------------------------------
	[UnityEngine.SerializeField]
	private GuideLineMissionDescPanel m_mission_display = null;

	///--------------------------------------------------------------------------------
	/// クエスト表示領域.
	///--------------------------------------------------------------------------------
	[UnityEngine.SerializeField]
	private	UnityEngine.GameObject	m_quest_display = null;

	/// 表示フラグ
	private	bool	m_visible = false;

	/// <summary>
	/// 唯一のインスタンスにアクセスする静的プロパティ.
	/// </summary>
	public static MissionQuestProgressUI inst
	{
		// Null until an instance's Awake has run; if several instances awaken, the last one wins.
		get
		{
			return static_instance;
		}
	}

	public override bool Visible
	{
		set
		{
			// The quest part shows only when it is requested and both the field and setting flags
			// allow it; for example, value true, field true, setting false hides it.
			bool isAdjustVisible = value && isCanQuestInfoVisibleField && isCanQuestInfoVisibleSetting;
			m_quest_display.SetActive( isAdjustVisible );
			bool isMissionField;
			// The mission part counts as shown only when its panel is visible and the field flag
			// allows quest info.
			if (m_mission_display.visible)
			{
				isMissionField = isCanQuestInfoVisibleField;
			}
			else
			{
				isMissionField = false;
			}
			// Stores the requested value, not the adjusted one, so InitMission and
			// SetMissionEnabled can reapply it later.
			m_visible = value;
			// The shared container stays active if either part shows, so a visible mission keeps
			// it on even when the quest part is hidden.
			m_display_object.SetActive( isMissionField || isAdjustVisible );

			AdjustQuestDisplay();
		}
	}

    public bool is_permit_show_mission
    {
        set{
            m_mission_display.IsPermitShow = value;
        }
    }

	///--------------------------------------------------------------------------------
	/// 初期化.
	///--------------------------------------------------------------------------------
	protected override void Awake()
	{
		base.Awake();

		static_instance = this;

		//	ドラッグコンポーネントを設定.
		m_drag_collider.gameObject.AddComponent< UiComponentControl >().panelControll = this;
	}

	/// <summary>
	/// 開始処理.
	/// </summary>
	private void Start()
	{
		// Starts with the mission part off and both parts hidden, whatever state the scene had.
		m_mission_display.SetActive( false );
		Visible = false;
	}

	///--------------------------------------------------------------------------------
	/// 子要素クリック時の処理.
	///--------------------------------------------------------------------------------
	public override void OnChildClick( UnityEngine.GameObject _component )
	{
		// Clicks are forwarded only while the quest part is active and the panel is not already in
		// the Open state.
		if( m_quest_display.activeSelf )
		{
			if( this.m_eState != QuestInfoPanelManager.eState.Open )
			{
				base.OnChildClick( _component );
			}
		}
	}


	///--------------------------------------------------------------------------------
	/// ミッション文章設定.
	/// @param	text				ミッション文章.
	/// @param	is_permit_show	見せてもいいか.
	///--------------------------------------------------------------------------------
	public void InitMission( string text, bool is_permit_show )
	{
		m_mission_display.Init( text, is_permit_show );
		// Reapplies the stored flag so the container and quest part reflect the new mission
		// content.
		Visible = m_visible;
	}

	///--------------------------------------------------------------------------------
	/// ミッション表示テキスト有効化設定.
	/// @param	enabled	フラグ.
	///--------------------------------------------------------------------------------
	public void SetMissionEnabled( bool enabled )
	{
		m_mission_display.SetActive( enabled );
		// Recomputes visibility with the stored flag, since the mission part's state feeds the
		// container check.
		Visible = m_visible;
	}

	/// <summary>
	/// クエスト内容表示の位置を調整.
	/// </summary>
	private void AdjustQuestDisplay()
	{
		// When the quest and mission parts are both shown, the global guide line is turned off;
		// otherwise it is left as it is.
		if( m_quest_display.activeSelf )
		{
			if( m_mission_display.visible )
			{
				GameSystem.inst.guideLineManager.Visible = false;
			}
		}
	}

	///--------------------------------------------------------------------------------
	/// 削除.
	///--------------------------------------------------------------------------------
	public void Delete()
	{
		// Clears the text while keeping the current show permission, then switches the mission
		// part off, which also reapplies visibility.
		m_mission_display.Init( string.Empty, m_mission_display.IsPermitShow );
		SetMissionEnabled( false );
	}
}
