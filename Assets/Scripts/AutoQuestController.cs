/*
 * Drives automatic questing by feeding synthetic input into the on-screen joystick and the
 * shortcut buttons. The joystick callbacks return the pad axis when it is nonzero, and otherwise
 * return the stored stick direction. The shortcut callbacks are built from pad buttons plus a
 * six-slot virtual key state. UseSkill picks shortcuts round-robin and holds their virtual keys
 * briefly. KeyUpdate must run every frame to advance that key state. AutoQuestStart/AutoQuestEnd
 * and ReStart/Resume subscribe and unsubscribe the same callbacks in pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class AutoQuestController
{
	private Vector2 styckDirectionVector;

	private AutoQuestManager manager;

	/// <summary>
	/// Indexed by shortcut position in RegisterShortCutEvent, so the shortcut list must hold at
	/// most six entries.
	/// </summary>
	private TouchButtonController.ButtonEvent[] keyDownEventArray = new TouchButtonController.ButtonEvent [6];
	private TouchButtonController.ButtonEvent[] keyUpEventArray = new TouchButtonController.ButtonEvent [6];
	private TouchButtonController.ButtonEvent[] keyPressEventArray = new TouchButtonController.ButtonEvent [6];

	/// <summary>
	/// Last shortcut index chosen by UseSkillSelection; -1 makes the next scan start at index 0.
	/// </summary>
	private int prevSkillShortCutID = -1;
	/// <summary>
	/// Caches, per SkillItemNo, whether the skill's first hit area passed the target check; cleared
	/// only by AutoQuestEnd.
	/// </summary>
	private Dictionary<int, bool> useSkillDic = new Dictionary<int, bool>();

	public AutoQuestController(AutoQuestManager manager)
	{
		this.manager = manager;
		keyMane = new keyManager(6);
	}

	public void KeyUpdate()
	{
		keyMane.Refresh();
	}

	public void SetStyckDirection(float x, float y)
	{
		styckDirectionVector.x = x;
		styckDirectionVector.y = y;
	}

	public void AutoQuestStart()
	{
		PreparationRegistEvent();
		RegisterStyckEvent();
		RegisterShortCutEvent();
	}

	public void AutoQuestEnd()
	{
		ReleaseStyckEvent();
		ReleaseShortCutEvent();
		useSkillDic.Clear();
	}
	
	public void Resume()
	{
		ReleaseStyckEvent();
		ReleaseShortCutEvent();
		// Clearing the virtual keys here keeps a half-held key from firing when ReStart subscribes
		// again.
		keyMane.Reset();
	}

	public void ReStart()
	{
		RegisterStyckEvent();
		RegisterShortCutEvent();
	}

	private void RegisterStyckEvent()
	{
		UIManager.playerControlPad.directionJoystick.StyckHorizontalEvent
			+= padInputHorizontal;
		UIManager.playerControlPad.directionJoystick.StyckVerticalEvent
			+= padInputVertical;
	}
	
	private void ReleaseStyckEvent()
	{
		UIManager.playerControlPad.directionJoystick.StyckHorizontalEvent
			-= padInputHorizontal;
		UIManager.playerControlPad.directionJoystick.StyckVerticalEvent
			-= padInputVertical;
	}

	private float padInputHorizontal()
	{
		var axis = PadInput.GetAxis(PadInput.Axes.XAxis);
		// A physical pad axis takes priority; while the joystick is being touched the automatic
		// direction is suppressed and 0 is returned.
		if ( axis != 0 ) return axis;
		return UIManager.playerControlPad.directionJoystick.isPress ? 0f : styckDirectionVector.x;
	}
	
	private float padInputVertical()
	{
		var axis = PadInput.GetAxis(PadInput.Axes.YAxis);
		if ( axis != 0 ) return axis;
		return UIManager.playerControlPad.directionJoystick.isPress ? 0f : styckDirectionVector.y;
	}
	
	public void RegisterShortCutEvent()
	{
		for (int i = 0; i < manager.shortCutButtonList.Count; i++)
		{
			manager.shortCutButtonList[i].ButtonDownEvent
				+= keyDownEventArray[i];
			manager.shortCutButtonList[i].ButtonUpEvent
				+= keyUpEventArray[i];
			manager.shortCutButtonList[i].ButtonPressingEvent
				+= keyPressEventArray[i];
		}
	}
	
	private void ReleaseShortCutEvent()
	{
		for (int i = 0; i < manager.shortCutButtonList.Count; i++)
		{
			manager.shortCutButtonList[i].ButtonUpEvent
				-= keyUpEventArray[i];
			manager.shortCutButtonList[i].ButtonDownEvent
				-= keyDownEventArray[i];
			manager.shortCutButtonList[i].ButtonPressingEvent
				-= keyPressEventArray[i];
		}
	}
	
	private TouchButtonController.ButtonEvent CreateButtonUpEvent(PadInput.Axes keyType, int idx)
	{
		return () =>
		{
			// Reports true if either the pad button or virtual key idx shows the edge, so
			// automatic and manual input share one callback.
			return PadInput.GetButtonUp(keyType) || keyMane.isRelease(idx);
		};
	}
	
	private TouchButtonController.ButtonEvent CreateButtonDownEvent(PadInput.Axes keyType, int idx)
	{
		return () =>
		{
			return PadInput.GetButtonDown(keyType) || keyMane.isPush(idx);
		};
	}
	
	private TouchButtonController.ButtonEvent CreateButtonPressEvent(PadInput.Axes keyType, int idx)
	{
		return () =>
		{
			return PadInput.GetButton(keyType) || keyMane.isPress(idx);
		};
	}

	public void AttackingUpdate(Vector3 targetVec)
	{
		UseSkill();
	}

	private void UseSkill()
	{
		var shortcutIndex = UseSkillSelection();

		if (0 <= shortcutIndex)
		{
			// Holds the key for 0.1 s of unscaled time; Refresh releases it once that interval has
			// passed.
			keyMane.Push(shortcutIndex, 0.1f);
		}
	}
	
	private int UseSkillSelection()
	{
		// Scans up to Count entries starting after the last pick, wrapping to 0. Example: with 4
		// shortcuts and prev 2, it checks 3, 0, 1, 2. Any wrap resets prevSkillShortCutID to -1,
		// so if nothing passes, -1 is returned and UseSkill pushes nothing. An empty list skips
		// the loop and returns the old value.
		var checkShortCutIndex = prevSkillShortCutID + 1;
		for (var i = 0; i < manager.shortCutButtonList.Count; i++)
		{
			if (manager.shortCutButtonList.Count <= checkShortCutIndex)
			{
				prevSkillShortCutID = -1;
				checkShortCutIndex = 0;
			}
			if (CheckUseConditions(manager.shortCutButtonList[checkShortCutIndex]))
			{
				prevSkillShortCutID = checkShortCutIndex;
				return checkShortCutIndex;
			}
			checkShortCutIndex++;
		}

		return prevSkillShortCutID;
	}

	private bool CheckUseConditions(ShortCutTouchButtonController shortCut)
	{
		// Attack shortcuts are always usable. A skill also needs a positive hit group, ready input
		// and a first hit area with hit_target 1.
		if (shortCut.ShortCutKind == ShortcutKind.Attack) return true;
		if (shortCut.SkillInst == null) return false;
		if (shortCut.SkillInst.normalSkill.hit_group_no[0] <= 0) return false;
		if (!shortCut.SkillInst.IsReadyInput) return false;
		// IsReadyInput is tested before this lookup, so readiness is still checked on every call
		// even when the data check is cached.
		if (useSkillDic.ContainsKey(shortCut.SkillInst.SkillItemNo))
		{
			return useSkillDic[shortCut.SkillInst.SkillItemNo];
		}

		var hitGroupElements = GlobalResources.GLOBAL_RESOURCES
			.attackCollisionGroupData.find(shortCut.SkillInst.normalSkill.hit_group_no[0]);
		if (hitGroupElements == null)
		{
			useSkillDic.Add(shortCut.SkillInst.SkillItemNo, false);
			return false;
		}
		var hitAreaElement = GlobalResources.GLOBAL_RESOURCES.attackCollisionData.find(hitGroupElements[0].hit_area_no);
		if (hitAreaElement == null)
		{
			useSkillDic.Add(shortCut.SkillInst.SkillItemNo, false);
			return false;
		}
		var checkResult = hitAreaElement.hit_target == 1;
		useSkillDic.Add(shortCut.SkillInst.SkillItemNo, checkResult);

		return checkResult;
	}
	
	private class keyManager
	{
		/// <summary>
		/// keyCurr is this frame's state and keyPrev is the state before the last Refresh; isPush,
		/// isPress and isRelease are derived from the pair.
		/// </summary>
		private bool[] keyCurr;
		private bool[] keyPrev;

		private int keyNum;

		private float[] keyPressTimeArray;
		private float[] keyPressingIntervalArray;

		public keyManager(int keyNum)
		{
			this.keyNum = keyNum;
			keyCurr = new bool[keyNum];
			keyPrev = new bool[keyNum];

			keyPressTimeArray = new float[keyNum];
			keyPressingIntervalArray = new float[keyNum];
		}

		public static float UnscaledTime
		{
			get { return Time.unscaledTime; }
		}

		public void Reset()
		{
			for (var i = 0; i < keyNum; i++)
			{
				keyCurr[i] = keyPrev[i] = false;
				keyPressTimeArray[i] = keyPressingIntervalArray[i] = 0;
			}
		}

		public void Refresh()
		{
			for (var i = 0; i < keyNum; i++)
			{
				keyPrev[i] = keyCurr[i];

				// A key stays down while less than its interval has elapsed. For example, a push
				// at t=5.0 with 0.1 is cleared at the first Refresh at or after t=5.1. A
				// never-pushed key has interval 0, so it is cleared on every Refresh.
				if (UnscaledTime - keyPressTimeArray[i] < keyPressingIntervalArray[i]) continue;

				keyCurr[i] = false;
				keyPressTimeArray[i] = keyPressingIntervalArray[i] = 0;
			}
		}

		public void Push(int keyIdx, float pressTime)
		{
			// Because keyCurr is set immediately, isPush is true until the next Refresh copies it
			// into keyPrev.
			keyCurr[keyIdx] = true;
			keyPressTimeArray[keyIdx] = UnscaledTime;
			keyPressingIntervalArray[keyIdx] = pressTime;
		}

		public bool isPress(int idx)
		{
			return keyCurr[idx] && keyPrev[idx];
		}
		public bool isRelease(int idx)
		{
			return !keyCurr[idx] && keyPrev[idx];
		}
		public bool isPush(int idx)
		{
			return keyCurr[idx] && !keyPrev[idx];
		}
	}

	private float prevUpdateTime;

	private float playerToTargetLength;

	/// <summary>
	/// Created in the constructor with six keys, matching the three event arrays.
	/// </summary>
	private keyManager keyMane;
}
