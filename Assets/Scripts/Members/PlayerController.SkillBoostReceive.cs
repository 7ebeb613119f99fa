using System.Collections;
using UnityEngine;

public partial class PlayerController
{
	/// <summary>Ending of the resource path of a motion's animation prefab.</summary>
	const string ANIM_SUFFIX = "_anim";

	/// <summary>True from sending the skill boost request until its answer (or its failure) has come.</summary>
	bool isWaitReceive;

	/// <summary>Sends the field's skill boost requests.</summary>
	GameWebAPI.FieldManager fieldManager = new GameWebAPI.FieldManager();

	/// <summary>The player's name (messages of the auto guide).</summary>
	public string nickname
	{
		get { return fieldPlayer.playerName; }
	}

	/// <summary>
	/// True when the derived (counter) skill cannot be reserved again: the skill has no derived
	/// skill, or a counter is already reserved.
	/// </summary>
	bool IsDerivationAttribute(int derivation_skill_id)
	{
		return derivation_skill_id == 0 || reservedCounterSkill;
	}

	/// <summary>A portal touched during the tutorial shows the window of the tutorial's current step instead of moving.</summary>
	IEnumerator TutorialPortalTask()
	{
		yield return StartCoroutine(TutorialManager.inst.CreateWindow());
	}

	/// <summary>
	/// After a failed answer (code) the login is checked again and dst gets the result; with
	/// reload, the skill boost is asked for again once the check succeeds.
	/// </summary>
	void RetryReceive(GameWebAPI.common_errorcode code, System.Action<GameWebAPI.common_errorcode> dst, bool reload = false)
	{
		StartCoroutine(GameWebAPI.GetUserAuth(res =>
		{
			dst(res);
			if (reload && res == GameWebAPI.common_errorcode.RESPONSE_SUCCESS)
			{
				StartCoroutine(LoadSkillBoostList());
			}
		}));
	}

	/// <summary>Starts the skill of a used item at a charge level (SkillManager.ApplyItem).</summary>
	public bool StartItemSkill(SkillInstance skill, int charge_lv)
	{
		return StartSkill(skill, charge_lv, null);
	}

	/// <summary>The boost has ended: its icon goes and the boost list of the last answer is dropped.</summary>
	void ClearSkillBoostState()
	{
		EndSkillBoost();
		fieldPlayer.skillBoostInfoPacket = null;
	}

	/// <summary>Ends the wait for the skill boost answer.</summary>
	void OnEndReceive()
	{
		isWaitReceive = false;
	}
}
