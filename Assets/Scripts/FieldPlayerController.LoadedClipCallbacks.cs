/*
 * Runs the field player's steps that wait on loaded assets: it adds loaded animation clips and
 * cross-fades or queues them, starts a motion voice for the own player, wraps avatar building in a
 * counter, attaches emotion effects, switches renderers for hiding, and adds life bar icons once
 * the panel exists. charAnim, generatingAvatarInfo, updateSetAvatarCount and
 * isChangedModelDisplayForHide are shared across these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class FieldPlayerController : MonoBehaviour
{
#region defvar	
#endregion

	private void PlayLoadedMotionClip(AnimationClip animation_clip, string motionName, float? fadeTime)
	{
		// Under Unity's overloaded comparison, this == null is true once the component is
		// destroyed, so a late callback stops here.
		if (this == null || charAnim == null || animation_clip == null)
		{
			return;
		}
		// The clip is added under its own name, but CrossFade looks up motionName, so the two
		// names must match for this clip to play.
		charAnim.AddClip(animation_clip, animation_clip.name);
		// With no fadeTime, the Animation component's default fade length is used.
		if (!fadeTime.HasValue)
		{
			charAnim.CrossFade(motionName);
		}
		else
		{
			charAnim.CrossFade(motionName, fadeTime.Value);
		}
	}

	private void PlayLoadedSysmotionClip(AnimationClip animation_clip, SysmotionElement ele, float? fadeTime)
	{
		if (this == null)
		{
			return;
		}
		charAnim.AddClip(animation_clip, animation_clip.name);
		if (!fadeTime.HasValue)
		{
			charAnim.CrossFade(ele.motion_name);
		}
		else
		{
			charAnim.CrossFade(ele.motion_name, fadeTime.Value);
		}
		// A voice is played only for the own player, when the motion has a voice type and
		// fixedAvatarType is 0.
		if (isOwnPC && !string.IsNullOrEmpty(ele.voiceType) && fixedAvatarType == 0)
		{
			StartCoroutine(PlayMotionVoice(ele));
		}
	}

	private void QueueLoadedSysmotionClip(AnimationClip animation_clip, SysmotionElement ele, float? fadeTime)
	{
		if (this == null)
		{
			return;
		}
		charAnim.AddClip(animation_clip, animation_clip.name);
		if (!fadeTime.HasValue)
		{
			// The queued fade starts after the animations now playing finish.
			charAnim.CrossFadeQueued(ele.motion_name);
		}
		else
		{
			charAnim.CrossFadeQueued(ele.motion_name, fadeTime.Value);
		}
		if (isOwnPC && !string.IsNullOrEmpty(ele.voiceType) && fixedAvatarType == 0)
		{
			StartCoroutine(PlayMotionVoice(ele));
		}
	}

	private IEnumerator PlayMotionVoice(SysmotionElement ele)
	{
		AnimationClip clip = charAnim.GetClip(ele.motion_name);
		if (clip == null)
		{
			yield break;
		}
		// Looping motions get no voice.
		if (clip.wrapMode == WrapMode.Loop)
		{
			yield break;
		}
		string voiceName = VoiceSoundManager.PlayVoiceName(VoiceID, ele.voiceType);
		// The voice resource is downloaded first if the check fails, then played at the player's
		// position from voiceStartTime.
		if (!VoiceSoundManager.IsResourceCheck(voiceName))
		{
			yield return VoiceSoundManager.DownloadResourceCoroutine(voiceName, VoiceID, null);
		}
		bool played = VoiceSoundManager.Play(voiceName, fieldPlayer.playerNo, transform.position, ele.voiceStartTime, true);
		if (played)
		{
			// Voice info is sent only when Play reports success.
			VoiceSoundManager.SendVoiceInfo(VoiceID, voiceName, ele.voiceStartTime);
		}
	}

	private IEnumerator SetAvatarCoroutine(AvatarInfo avatarInfo)
	{
		generatingAvatarInfo = avatarInfo;
		// The counter stays above zero while an avatar load is running.
		updateSetAvatarCount++;
		if (PvController.m_inst != null && PvController.m_inst.IsUseFixedAvatar(fieldPlayer.teamType))
		{
			yield return PvController.m_inst.LoadFixedAvatar(this);
		}
		else
		{
			yield return AvatarUtil.SetAvatarTask(this, avatarInfo.avaDisp, avatarInfo.weaponCate, byte.MaxValue, avatarInfo.gQuality);
		}
		updateSetAvatarCount--;
		generatingAvatarInfo = null;
		// tempAvatarSexNo is kept only for High and Highest quality.
		if (avatarInfo.gQuality != AvatarUtilBase.GraphicsQualityType.High && avatarInfo.gQuality != AvatarUtilBase.GraphicsQualityType.Highest)
		{
			tempAvatarSexNo = null;
		}
	}

	private void OnEmotionEffectLoaded(EffectController result, EmotionElement in_emotionEle)
	{
		if (result == null)
		{
			return;
		}
		if (this == null)
		{
			return;
		}
		result.transform.parent = transform;
		result.transform.localPosition = Vector3.zero;
		result.transform.localRotation = new Quaternion();
		// Looping emotions are kept alive, and m_emotion_effect keeps a reference to the effect.
		if (in_emotionEle.loopFlag)
		{
			result.autoDestroy = false;
		}
		m_emotion_effect = result;
	}

	private IEnumerator UpdateHideModelDisplay()
	{
		// Mobs are handled only while mob hiding is switched on.
		if (fieldPlayer.playerType == GameConstants.PlayerType.Mob)
		{
			if (SceneManager.mobManager == null || !SceneManager.mobManager.IsMobHideOnOff)
			{
				yield break;
			}
		}
		// The flag records that renderers were switched for hiding, so the switch is applied once
		// and undone when hiding ends.
		if (isRendering && isHiding && !isChangedModelDisplayForHide)
		{
			isChangedModelDisplayForHide = true;
			ChangeModelRendererForHide(true);
		}
		else if (isRendering && !isHiding && (viewModelRenderer == null || !viewModelRenderer.enabled) && isChangedModelDisplayForHide)
		{
			ChangeModelRendererForHide(false);
		}
		else if (!isRendering && !isHiding && isChangedModelDisplayForHide)
		{
			isChangedModelDisplayForHide = false;
			WeaponTrailDispChange(true);
		}
	}

	private IEnumerator CreateGeneralIconCoroutine(UIAtlas atlas, string name, Vector2 scale)
	{
		// Waits a frame at a time until lifeBarPanel is assigned.
		while (lifeBarPanel == null)
		{
			yield return null;
		}
		if (lifeBarPanel != null)
		{
			lifeBarPanel.CreateGeneralIcon(atlas, name, scale);
		}
	}
}
