using System;
using System.Collections;
using UnityEngine;

public partial class NPCController
{
	private MotionPlayer m_robot_npc;

	/// <summary>Plays the motions of the NPC's model (AnimationPlay).</summary>
	public MotionPlayer robotNPC
	{
		get
		{
			if (m_robot_npc == null)
			{
				m_robot_npc = new MotionPlayer(this);
			}
			return m_robot_npc;
		}
	}

	/// <summary>The NPC's position in the world.</summary>
	public Vector3 GetWorldPos()
	{
		return transform.position;
	}

	/// <summary>Plays one named motion on the NPC's animation and tells when it has finished.</summary>
	public class MotionPlayer
	{
		private readonly NPCController m_owner;
		private string m_motion_name;

		public MotionPlayer(NPCController owner)
		{
			m_owner = owner;
		}

		public void SetPlayMotionName(string motion_name)
		{
			m_motion_name = motion_name;
			if (m_owner.charAnim != null)
			{
				m_owner.charAnim.Play(motion_name);
			}
		}

		/// <summary>Waits while the motion plays, then calls dst.</summary>
		public IEnumerator CallBackOnFinish(Action dst)
		{
			while (m_owner != null && m_owner.charAnim != null && m_owner.charAnim.IsPlaying(m_motion_name))
			{
				yield return null;
			}
			dst();
		}
	}
}
