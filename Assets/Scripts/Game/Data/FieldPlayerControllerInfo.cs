using UnityEngine;

/// <summary>State of a field character that the server sends with it.</summary>
public class FieldPlayerControllerInfo
{
	/// <summary>A long-lasting skill (a placed effect) the character has in use.</summary>
	public struct LongTimeSkillInfo
	{
		public int skillElemId;
		/// <summary>Where the skill's effect stands.</summary>
		public Vector3 pos;
		/// <summary>Time (Time.time) the skill ends.</summary>
		public float endTime;
	}

	/// <summary>The bad states on a character and how long each still lasts (seconds).</summary>
	public struct ConditionInfo
	{
		public float stun_restTime;
		public float sleep_restTime;
		public float poison_restTime;
		public float silence_restTime;
		public float sick_restTime;
		public float frostbite_restTime;
		public float antiHeal_restTime;
		/// <summary>Time the character still resists new bad states.</summary>
		public float resistcond_restTime;
		public bool is_sealed_skill;
		public float longest_restrict_skill_rest_time;
		/// <summary>Sealed skill numbers and the seconds each stays sealed.</summary>
		public CompactDictionary<int, float> restrictSkill;
	}
}
