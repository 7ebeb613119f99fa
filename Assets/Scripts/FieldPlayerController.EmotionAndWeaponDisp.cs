/*
 * Runs the player's emotion (emote) animations from start to finish and switches held weapons on
 * or off. StartEmotion hides weapons unless the emotion shows them while they are sheathed, plays
 * the first motion, sets emotionEndTime and finally sets isEmotioning. EndEmotion either returns a
 * non-looping emotion to standby at once, or plays the closing motion and queues standby.
 * EmotionInit clears the shared flags, shows the weapons again and removes the effect. The weapon
 * helpers first call FindWeaponObject, which finds and caches the first child under the "WepR" and
 * "WepL" bones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class FieldPlayerController : MonoBehaviour
{
	//--------------------------------------------------------
	// EM START
	public void StartEmotion( EmotionElement in_emotionEle)
	{
		SysmotionElement motionEle;
		byte rightWeaponCategory;
		byte leftWeaponCategory;
		string animMotionName = null;
		float  motion1playtime = 0.0f;

		// If standby is already playing, the emotion has finished, so the stale flag is cleared
		// and a new emotion can start.
		if (isEmotioning)
		{
			if (charAnim.IsPlaying(GetAnimationName(ActionAnimationType.Standby)))
			{
				isEmotioning = false;
			}
		}

		if (isEmotioning)
		{
			return;
		}

		if (in_emotionEle == null)
		{
			return;
		}

		moveDirection = Vector3.zero;

		// Weapons are hidden unless the emotion shows them and they are sheathed. If no weapon
		// object exists, the emotion is aborted, but moveDirection has already been zeroed.
		if (!(in_emotionEle.weapon_Disp && isSheathe))
		{
			if (!WeaponDispChange(false))
			{
				return;
			}
		}

		charAnim.Stop();
		InitWeaponTrans();

		// A nonzero weapon_category looks up the motion with right category 255 and left 0;
		// otherwise the avatar's current right and dual weapon types are used.
		if (in_emotionEle.weapon_category != 0)
		{
			rightWeaponCategory = 255;
			leftWeaponCategory = 0;
		}
		else
		{
			rightWeaponCategory = rightAvatarWeaponType;
			leftWeaponCategory = dualAvatarWeaponType;
		}

		motionEle = gr.sysMotionData.GetSysMotionData((byte)ava.sex_no, rightWeaponCategory, leftWeaponCategory, in_emotionEle.motion_type1);

		if (motionEle != null)
		{
			animMotionName = motionEle.motion_name;
		}

		// motion1_playTime is only a fallback, replaced below by the length of any animation state
		// whose name matches the motion.
		motion1playtime = in_emotionEle.motion1_playTime;

		AnimPlayWrapper(motionEle);

		//playの引数に今の時間+motionの長さを渡す
		foreach (AnimationState state in charAnim)
		{
			if (state.name == animMotionName)
			{
				motion1playtime = state.length;
			}
		}

		// For example, Time.time 10.0 and a clip length of 2.5 give an emotionEndTime of 12.5.
		emotionEndTime = Time.time+motion1playtime;

		// A non-looping emotion is marked as ending at once, with standby queued to follow the
		// motion.
		if (!in_emotionEle.loopFlag)
		{
			isEmotionEnding = true;
			AnimCrossFadeQueuedWrapper(GetSysMotion(ActionAnimationType.Standby));
		}

		emotionEle = in_emotionEle;

		// If an object with this tag lies within 2.0 units and is a Chair, the player snaps to the
		// seat position and takes the chair's rotation.
		if (emotionEle.action_tag_name != string.Empty)
		{
			GameObject ret_obj = SceneManager.objectManager.GetNearPosObject(gameObject.transform.position, 2.0f, emotionEle.action_tag_name);
			if (ret_obj != null)
			{
				ObjectManager.ObjType obj_type = ObjectManager.GetObjType(emotionEle.action_tag_name);
				if(obj_type == ObjectManager.ObjType.Chair)
				{
					Vector3 move_vec = ObjectManager.GetSitInChairPos(ret_obj.transform);
					Quaternion rot = ret_obj.transform.rotation;
					SetMoveImmediate(move_vec, rot.eulerAngles);
				}
			}
		}

		//エフェクト開始
		EmotionEffectElement effect_ele = emotionEle.GetRandomStartEffect(m_emotion_effect_random_value);
		if( effect_ele != null)
		{
			// The callback stores the controller so that EmotionEffectInit can remove the effect
			// later.
			EffectManager.StartEffect(
				(EffectController controller) => { m_emotion_effect = controller; }
				, effect_ele.effect_id,effect_ele.play_time
				);

		}

		// This flag is set last, so any early return above leaves isEmotioning false.
		isEmotioning = true;
	}

	//--------------------------------------------------------
	// EMOTION INIT
	public void EmotionInit()
	{
		if(emotionEle != null)
		{
			emotionEle = null;
		}

		// Both flags are reset together, so EndEmotion's checks for a running or ending emotion
		// see nothing in progress.
		isEmotioning = false;
		isEmotionEnding = false;

		//武器表示の変更
		WeaponDispChange(true);

		isEmotionBreakUsable = false;

		EmotionEffectInit();
	}

	//--------------------------------------------------------
	// EMOTION INIT
	public void EmotionEffectInit()
	{
		// Removes only the effect captured by StartEmotion's callback.
		if( m_emotion_effect != null)
		{
			EffectManager.inst.RemoveEffect( m_emotion_effect);
		}
	}

	//--------------------------------------------------------
	// EM END
	public void EndEmotion()
	{
		byte rightWeaponCategory;
		byte leftWeaponCategory;
		string animMotionName = null;
		float	 motion3playtime = 0.0f;

		// The effect is removed even when no emotion is running.
		EmotionEffectInit();

		if (!isEmotioning)
		{
			return;
		}

		if (emotionEle == null)
		{
			return;
		}

		// A non-looping emotion cross-fades to standby and is reset at once, without a closing
		// motion.
		if (!emotionEle.loopFlag)
		{
			AnimCrossFadeWrapper(GetSysMotion(ActionAnimationType.Standby));
			EmotionInit();
			return;
		}

		// A looping emotion that is already ending is left alone, so its closing motion is not
		// restarted.
		if (isEmotionEnding)
		{
			return;
		}

		// Mobs hand the ending to OnEndMimesisEmotion and change no local state here.
		if (isMob)
		{
			//send command
			this.OnEndMimesisEmotion();
			return;
		}

		if (emotionEle.weapon_category != 0)
		{
			rightWeaponCategory = 255;
			leftWeaponCategory = 0;
		}
		else
		{
			rightWeaponCategory = rightAvatarWeaponType;
			leftWeaponCategory = dualAvatarWeaponType;
		}

		// As in StartEmotion, the matching clip's length overrides this fallback, but only when a
		// motion element is found.
		motion3playtime = emotionEle.motion3_playTime;

		SysmotionElement motionEle = gr.sysMotionData.GetSysMotionData((byte)ava.sex_no, rightWeaponCategory, leftWeaponCategory, emotionEle.motion_type3);

		if(motionEle != null)
		{
			animMotionName = motionEle.motion_name;

			//playの引数に今の時間+motion3playtime
			foreach (AnimationState state in charAnim)
			{
				if (state.name == animMotionName)
				{
					motion3playtime = state.length;
				}
			}

			AnimPlayWrapper(motionEle);
		}

		isEmotionEnding = true;

		emotionEndTime = Time.time+motion3playtime;

		// Standby is queued to play after the closing motion.
		AnimCrossFadeQueuedWrapper(GetSysMotion(ActionAnimationType.Standby));
	}

	//--------------------------------------------------------
	// EM IDLING
	public void EmotionIdling()
	{
		// 再生時間更新
		ResetAliveTime();
	}


	//--------------------------------------------------------
	// ONATTACH EQUIP TARGET
	Transform findMasterBone()
	{
		// Returns the first transform in the hierarchy, the root included, whose name contains
		// "position", or null if none does.
		Transform lhand = null;

		// 装備品探査
		Transform[] tf_items = transform.GetComponentsInChildren<Transform>();

		int i = 0;
		while (i < tf_items.Length)
		{
			Transform tmp = tf_items[i];
			if( tmp.name.Contains("position"))
			{
				lhand = tmp;
				break;
			}

			++i;
		}

		return lhand;
	}

	public void RemoveAllMasterAnimClip()
	{
		// anim
		if(masterAnim != null)
		{
			// Names are collected first because removing clips while enumerating the Animation
			// would change the collection being looped over.
			List<string> clipNames = new List<string>();
			foreach(AnimationState state in masterAnim)
			{
				clipNames.Add(state.clip.name);
			}

			foreach(string clipname in clipNames)
			{
				masterAnim.RemoveClip(clipname);
			}
		}
	}

    private void TransformWarp( Vector3 in_pos)
    {
        // Snaps only for large gaps: a target 9 units away jumps, one 5 units away leaves the
        // position unchanged.
        if( ( in_pos - transform.position).magnitude > 8.0f)
        {
            transform.position = in_pos;
        }
    }

	public void SetStandbyAnimation()
	{
		//1	stand
		InitWeaponTrans();

		AnimPlayWrapper(GetSysMotion(ActionAnimationType.Standby));
	}

	//--------------------------------------------------------------------------------
	// WEP CHANGE
	public bool WeaponDispChange(bool enable)
	{
		// The lookup runs when the right weapon is missing, or when a dual weapon is expected but
		// the left one is missing. Returns true only if a right weapon exists.
		if (weaponObj == null || (dual_weapon_type != 0 && leftWeaponObj == null))
		{
			FindWeaponObject();
		}

		if (weaponObj != null)
		{
			SetObjDisp(weaponObj, enable);

			if (leftWeaponObj != null)
			{
				SetObjDisp(leftWeaponObj, enable);
			}

			return true;
		}

		return false;
	}

	void WeaponTrailDispChange(bool enable)
	{
		MeleeWeaponTrail weaponTrailComp;

		// Sets Use on the first MeleeWeaponTrail found under each weapon; the left one is changed
		// only if present.
		if (weaponObj == null || (dual_weapon_type != 0 && leftWeaponObj == null))
		{
			FindWeaponObject();
		}

		if (weaponObj == null)
		{
			return;
		}

		{ // right weapon
			weaponTrailComp = weaponObj.GetComponentInChildren<MeleeWeaponTrail>();

			if (weaponTrailComp != null)
			{
				weaponTrailComp.Use = enable;
			}
		}

		{ // left weapon
			
			if (leftWeaponObj != null)
			{

				weaponTrailComp = leftWeaponObj.GetComponentInChildren<MeleeWeaponTrail>();
				if (weaponTrailComp != null)
				{
					weaponTrailComp.Use = enable;
				}
			}
		}
			
	}

	//オブジェクトのみ（シェーダは変更しない
	void SetObjDisp( GameObject obj, bool enable)
	{
		// Toggles the renderer on obj itself but only the active state of its direct children;
		// deeper descendants follow their parents.
		if( obj != null)
		{
			obj.GetComponent<Renderer>().enabled	= enable;

			foreach(Transform t in obj.transform)
			{
				t.gameObject.SetActive(enable);
			}
		}
	}

	//==========================================================================================
	// CPP
	protected void FindWeaponObject()
	{
		if (rightWeaponTrans == null)
		{
			rightWeaponTrans = getBone("WepR");
		}

		if (weaponObj == null)
		{
			if (rightWeaponTrans != null)
			{
				// Only the bone's first child counts as the weapon, and cached objects are never
				// replaced here.
				if (rightWeaponTrans.childCount >= 1)
				{
					weaponObj = rightWeaponTrans.GetChild(0).gameObject;
					weaponObjRenderer = weaponObj.GetComponent<Renderer>();
				}
			}
		}

		if (leftWeaponTrans == null)
		{
			leftWeaponTrans = getBone("WepL");
		}

		if (leftWeaponObj == null)
		{
			if (leftWeaponTrans != null)
			{
				if (leftWeaponTrans.childCount >= 1)
				{
					leftWeaponObj = leftWeaponTrans.GetChild(0).gameObject;
					leftWeaponObjRenderer = leftWeaponObj.GetComponent<Renderer>();
				}
			}
		}
	}
}
