/*
 * Preview character for the select screen. Start runs Init and recentres any shadow, and the frame
 * methods are empty.
 */
using UnityEngine;

public class CharacterSelectPlayer : FieldPlayerController 
{
	protected override void Start()
	{
		Init();

		if( shadowObj )
		{
            shadowObj.transform.localPosition = Vector3.zero;
		}
	}
	
	void Update()
	{
	}

	void FixedUpdate()
	{
	}
	/// <summary>
	/// キャラクター武器の収納している状態に変更.
	/// </summary>
	public void ChangeSheatheState()
	{
		SheatheWeapon( true );
		SheatheWeapon( false );

		// Flags are set after both calls so the standby motion plays in the stowed state.
		isSheathe = true;
		isSheathMotion = false;
		AnimPlayWrapper( GetSysMotion( ActionAnimationType.Standby ) );
	}
}
