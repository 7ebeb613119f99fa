/*
 * Coroutine that cross-fades this NPC into a named animation, borrowing the clip from the player's
 * animations when the NPC lacks it. It then waits briefly.
 */
using System.Collections;
using UnityEngine;

public partial class NPCController : FieldPlayerController
{
	public IEnumerator PlayNPCMotion(string mosion_name, bool wait_motion_play)
	{
		if (charAnim == null)
		{
			yield break;
		}
		if (string.IsNullOrEmpty(mosion_name))
		{
			yield break;
		}
		string motion_name = string.Empty;
		float time = 0f;
		WrapMode wrapMode = WrapMode.Default;
		foreach (AnimationState s in charAnim)
		{
			if (s.name == mosion_name)
			{
				motion_name = mosion_name;
				time = s.length;
				wrapMode = s.wrapMode;
			}
		}
		// Borrowing is skipped for object NPCs and LOD models, so a missing motion ends the
		// coroutine for them.
		if (motion_name == string.Empty && !isObjNPC && !isLodModel)
		{
			AnimationState state = PlayerController.inst.charAnim[mosion_name];
			if (state != null && state.clip != null)
			{
				charAnim.AddClip(state.clip, mosion_name);
				motion_name = mosion_name;
				time = state.length;
				wrapMode = state.wrapMode;
			}
		}
		if (motion_name == string.Empty)
		{
			yield break;
		}
		if (time <= 0f)
		{
			yield break;
		}
		// The wait is capped, so a 2.0s clip waits 0.5s and a 0.3s clip waits 0.3s.
		time = Mathf.Min(0.5f, time);
		charAnim.CrossFade(motion_name);
		if (wait_motion_play || wrapMode == WrapMode.Once)
		{
			// Queues the default clip so that the motion returns to it after playing.
			charAnim.CrossFadeQueued(charAnim.clip.name);
		}
		yield return new WaitForSeconds(time);
	}
}
