/// <summary>A state effect on a field player that may forbid actions.</summary>
public interface ICondition
{
	void UpdateCondition(float delta_time);
	bool IsAnyCondition();
	bool IsNotAction();
	/// <summary>Ends the effect and removes what it shows.</summary>
	void EndCondition();
	/// <summary>What started the effect (1: a skill of the player).</summary>
	int condition_trigger_type { get; }
}
