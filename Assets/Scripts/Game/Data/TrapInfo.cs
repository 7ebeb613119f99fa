using UnityEngine;

/// <summary>A trap placed on the field: the skill it fires, who placed it, when and where.</summary>
public class TrapInfo
{
	public int trap_uid;
	public int skill_id;
	public GameConstants.TeamType owner_teamType;
	public SeatNo owner_seatId;
	/// <summary>Time the trap's skill starts.</summary>
	public float invokeStartTime;
	public Vector3 position;
	/// <summary>The owner chose the target position.</summary>
	public bool ownerTargetPostSelected;
}
