/*
 * Handles the boarding emotion, leaving an installed weapon, equip and avatar set switches,
 * moving-floor handler swaps and skill-boost loading. Equip and avatar switches share guards
 * (fixed-avatar match, pending avatar set) before a coroutine waits while isSkillBoost stays true.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class PlayerController : FieldPlayerController
{
	void BoardingEmotionExec()
	{
		if( isEmotioning == false )
		{
			// Start the emotion locally and send it over the network.
			StartEmotion( boardingEmotion );
			SendStartEmotion( boardingEmotion );
		}
		else if( emotionIdlingResTime < Time.time )
		{
			// Once the emotion is running and its idle time has passed, resend position, weapon
			// rotation and emotion.
			if( boardingEmotion != null )
			{
				SendBoardingNetWork( transform.position, boardingWeapon.rotate );
				SendStartEmotion( boardingEmotion );
			}
		}
	}

	void StartDeplaning()
	{
		// Stays true until the deplaning coroutine invokes its completion callback.
		isDeplaningNow = true;
		StartCoroutine( InstallationWeapon.InstallationWeaponExec.DeplaningExec( () =>
				{
					isDeplaningNow = false;
				} ) );
	}

	bool CheckBoardingBackKey()
	{
		if( UIManager.MainUIEnabled )
		{
			// Escape counts only while the main UI is enabled and no connecting dialog exists.
			if( !ConnectingDialogBase.Inst && Input.GetKeyUp( KeyCode.Escape ) )
			{
				return true;
			}
		}
		return false;
	}

	void StartChangeEquipSet( SkillInstance inputSkillInst )
	{
		// Skills whose trigger is not 12 return without switching.
		if( inputSkillInst.skillitem.trigger != 12 )
		{
			return;
		}

		if( PvController.m_inst )
		{
			if( PvController.m_inst.IsUseFixedAvatar( fieldPlayer.teamType ) )
			{
				return;
			}
		}

		if( waitAvaterSet == true )
		{
			return;
		}

		StartCoroutine( StartChangeEquipSetInternal() );
	}

	IEnumerator StartChangeEquipSetInternal()
	{
		while( isSkillBoost )
		{
			yield return null;
		}
	}

	void StartChangeAvatarSet()
	{
		if( PvController.m_inst )
		{
			if( PvController.m_inst.IsUseFixedAvatar( fieldPlayer.teamType ) )
			{
				return;
			}
		}

		if( waitAvaterSet == true )
		{
			return;
		}

		StartCoroutine( StartChangeAvatarSetInternal() );
	}

	IEnumerator StartChangeAvatarSetInternal()
	{
		while( isSkillBoost )
		{
			yield return null;
		}
	}

	public void UpdateMoveFloorController( bool hasMoveFloor )
	{
		// The old handler's OnDestroy runs before it is replaced.
		moveFloor.OnDestroy();
		if( hasMoveFloor )
			moveFloor = new MoveFloorEnable( transform );
		else
			moveFloor = new MoveFloorDisable();
	}

	[System.Diagnostics.Conditional( "UNITY_EDITOR" )]
	void BoostDebug()
	{
	}

	IEnumerator LoadSkillBoost()
	{
		yield return LoadSkillBoost( () => { } );

		if( isSkillBoost )
		{
			ShortCutManager.m_inst.InformSkillBoost( true );
		}
	}

	IEnumerator LoadSkillBoostInfo( Action dst )
	{
		// On WvW servers the info request is skipped, but dst is still called.
		if( GameConstants.IsWvWServer( ServerInfo.currentServerInfo.worldNo ) )
		{
			dst();
			yield break;
		}

		yield return SkillBoost.SkillBoostExec.TransfergetSkillBoostInfoList( ( SkillBoostInfoResponsePacket res ) =>
		{
			skillBoostInfo.SetSkillBoostInfo( res );
		} );

		dst();
	}
}
