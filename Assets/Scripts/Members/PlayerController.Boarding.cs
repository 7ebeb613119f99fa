public partial class PlayerController
{
	/// <summary>Set by Boarding once the boarding emotion is sent; Deplaning ends it and clears the flag.</summary>
	bool requestNetEmotion;

	/// <summary>What UpdateBoardingTouchSkill reports to when its caller gives no delegate: the result is dropped.</summary>
	static void DefaultTouchSkillAction(SkillInstance skillInstance, float touchedTime)
	{
	}
}
