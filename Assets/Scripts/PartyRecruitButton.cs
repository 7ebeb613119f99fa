/*
 * A button anchored in the world that floats above a recruiting player and opens the party join
 * window when clicked. SetData binds it to a recruitment record and a player. Each frame, Update
 * destroys it once the player is gone or the session is logged out, and cancels the recruitment
 * when the player dies or the member count leaves range. Otherwise DispCalc either hides it or has
 * SetPos project the point above the player onto the UI root. ChildActiveChange toggles the
 * children and collider, and the visible flag tracks their state.
 */
using UnityEngine;
using System;

public class PartyRecruitButton : MonoBehaviour {
	readonly float DISP_DISTANCE = 20f;
	readonly float OFFSET_Y = 2.2f;
	[SerializeField]	private UILabel		m_Comment;
	[SerializeField] private UISlicedSprite m_KeyTexture;

	PartyAcceptInfo m_PartyInfo;
	public PartyAcceptInfo PartyInfo { get{ return m_PartyInfo; } }

	Camera mainCamera;
	Vector3 pos = Vector3.zero;
	bool visible = true;
	bool m_dispEnable = true;
	public bool DispEnable{ set{ m_dispEnable = value; } }
	FieldPlayerController RecruitPlayer;
	PartyManager partyMane;
	
	/// <summary>
	/// visible starts true, so this call really hides the children and collider until the first
	/// position pass shows them.
	/// </summary>
	void Awake() {
		mainCamera = Camera.main;
		partyMane = PartyManager.inst;
		m_KeyTexture.enabled = false;
		ChildActiveChange(false);
	}

	void Update(){
		if( RecruitPlayer == null ||
			!NetManager.inst.isLogin )
		{
			DestroyImmediate ( gameObject , true );
			return;
		}
		if( mainCamera == null || !mainCamera.enabled )
		{
			return;
		}
		// An amount outside 1..PARTY_MEMBER_MAX cancels the recruitment. The object is destroyed
		// only when it does not belong to the local player's own character.
		if( m_PartyInfo.amount <= 0 ||
			m_PartyInfo.amount > PartyManager.PARTY_MEMBER_MAX )
		{
			partyMane.CancelRecruit ( m_PartyInfo );
			if( !RecruitPlayer.isOwnPC && gameObject )
			{
				DestroyImmediate ( gameObject );
			}
			return;
		}
		if( RecruitPlayer.isDead )
		{
			partyMane.CancelRecruit ( m_PartyInfo );
			DestroyImmediate ( gameObject );
			return;
		}
		DispCalc();
	}
	
	/// <summary>
	/// Clicks are ignored on the player's own recruitment (same seat), while the chat window is
	/// hidden, or in portrait mode. Otherwise the main UI is hidden, and the callback restores it
	/// when the join window returns.
	/// </summary>
	void OnClick() {
		if (partyMane.myPartyAcceptInfo.HasValue && m_PartyInfo.seatNo == partyMane.myPartyAcceptInfo.Value.seatNo)
		{
			return;
		}

		if (!Chat.ChatWindow.Visible)
		{
			return;
		}

		if (PortraitMode.instance)
		{
			return;
		}

		Action<bool> _func = null;
		_func = res =>
		{
			UIManager.MainUIVisible = true;
		};
		
		UIManager.MainUIVisible = false;

		PartyJoinCheckWithMemberWindow.Create(_func, m_PartyInfo);
	}

    public void SetData(PartyAcceptInfo in_PartyInfo, FieldPlayerController recruitPlayer)
    {
        //追加によるスケールリセット
        transform.localScale = new Vector3(1f, 1f, 1f);

        m_PartyInfo = in_PartyInfo;
        m_Comment.text = in_PartyInfo.comment;
        RecruitPlayer = recruitPlayer;

		if( m_PartyInfo.seatNo == NetManager.inst.mainPlayer.SeatId && !partyMane.recruitFlag )
		{
			DestroyImmediate ( gameObject );
			return;
		}
		if( RecruitPlayer == null ||
			( m_PartyInfo.amount <= 0 && m_PartyInfo.amount >= PartyManager.PARTY_MEMBER_MAX ) ||
			!NetManager.inst.isLogin )
		{
			DestroyImmediate ( gameObject );
			return;
		}

		if( m_PartyInfo.password != string.Empty )
			m_KeyTexture.enabled = true;
		
		DispCalc ();
	}

	void ChildActiveChange( bool in_active )
	{
		// Calls with the current state do nothing, so the per-frame calls from DispCalc and SetPos
		// stay cheap.
		if( visible != in_active )
		{
			for( int i = 0 ; i < transform.childCount ; i++ )
			{
				var go = transform.GetChild ( i ).gameObject;
				CommonUtilBase.SetActiveRecursively ( go , in_active );
			}
			gameObject.GetComponent<Collider>().enabled = in_active;
			visible = in_active;
		}
	}

	void SetPos()
	{
		Vector3 outPos = new Vector3();
		var wPos = mainCamera.WorldToScreenPoint ( pos );
		var posOnRoot = GameSystemBase.GetPositionOnUIRoot (wPos);
		// A point behind the camera (z <= 0) or outside the UI root bounds hides the button
		// instead of placing it.
		if ( wPos.z <= 0f || posOnRoot.x < 0f || posOnRoot.y < 0 || GameSystemBase.UIRootWidth <= posOnRoot.x || GameSystemBase.UIRootHeight <= posOnRoot.y ) {
			ChildActiveChange ( false );
		} else {
			outPos = posOnRoot;
			outPos.y += 50;
			outPos.z = 9f;//ClickCollider Plane の Z位置 + PartyRecruit部のGameObject数
			transform.localPosition = outPos;
			ChildActiveChange ( true );
		}
	}

    private void DispCalc()
    {
		pos = RecruitPlayer.transform.position + new Vector3 ( 0f , OFFSET_Y , 0f );

		if( !m_dispEnable )
		{
			ChildActiveChange(false);
			return;
		}

		if( NetManager.inst.isEventing ||
            !RecruitPlayer.isRendering ||
            !CommonUtilBase.IsInDistance( DISP_DISTANCE, mainCamera.transform.position, pos, false) )
        {
			ChildActiveChange(false);
			return;
		}

		SetPos ();
	}
}
