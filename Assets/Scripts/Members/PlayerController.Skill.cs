/// <summary>
/// The player's skills by the shortcut buttons, as BoardingSkillExec does aboard a weapon: the skill of a released
/// skill button (the job's default attack for an attack button), or the one the auto guide puts in, is booked
/// (BookingSkill: a chain while attacking) and started (StartSkill, which sends it). A released emotion button plays
/// its emotion when no action is under way (SetEmotionStartFrom) and sends it to the others (SendStartEmotion).
/// </summary>
public partial class PlayerController
{
	void SkillByInput()
	{
		SkillInstance touchSkill = null;
		EmotionElement touchEmotion = null;
		float touchTime = 0f;
		for (int i = 0; i < shortcutButtonS.Length; i++)
		{
			ShortCutTouchButtonController button = shortcutButtonS[i];
			if (button == null)
			{
				continue;
			}
			SkillInstance skill = button.ShortCutKind == ShortcutKind.Skill ? button.SkillInst : button.ShortCutKind == ShortcutKind.Attack ? defAttackSkill : null;
			if (skill != null && button.isActiveAndEnabled && TouchButtonManager.Off((TouchButtonManager.ButtonType)(1 + i))
				&& !button.CancelFlag && !button.IsUnavailable && !button.NotUseButton)
			{
				touchSkill = skill;
				touchTime = button.TouchedTime;
			}
			else if (button.ShortCutKind == ShortcutKind.Emotion && TouchButtonManager.Off((TouchButtonManager.ButtonType)(1 + i)) && !button.CancelFlag)
			{
				touchEmotion = button.EmotionEle;
			}
		}
		TouchButtonManager.ButtonRefresh();
		if (touchEmotion != null && !isAnyAction())
		{
			SetEmotionStartFrom(touchEmotion.emotion_no, UnityEngine.Random.Range(0, int.MaxValue));
			if (isEmotioning)
			{
				SendStartEmotion(emotionEle);
			}
		}
		if (autoGuideController.IsRunning && autoGuideController.SimulateInputSkill != null)
		{
			touchSkill = autoGuideController.SimulateInputSkill;
		}
		if (touchSkill == null || !touchSkill.IsReadyInput)
		{
			return;
		}
		StartSkill(touchSkill, BookingSkill(touchSkill, touchTime), null);
	}
}
