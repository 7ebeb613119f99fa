public partial class FieldPlayerController
{
	/// <summary>
	/// Per-frame work common to every kind of field player, run after the frame's input has been
	/// handled: as the boarding player's own task does, its attack hits are checked while it lives and the skill
	/// under way steps on (casting, invoking, which send their requests), and an emotion played ends. The player's own character
	/// (PlayerController) extends it to keep its skill chain and target up to date.
	/// </summary>
	protected virtual void updateCommonTask()
	{
		if (!isDead)
		{
			attackCollisionManager.Update();
		}
		skillContoroler.Update();
		// An emotion ends once its motion has played (a looping one's end motion, once ended).
		if (isEmotioning && isEmotionEnding && emotionEndTime <= UnityEngine.Time.time)
		{
			EmotionInit();
		}
	}
}
