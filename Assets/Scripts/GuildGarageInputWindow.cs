/*
 * Routes clicks and holds on a garage input panel to GuildGarageManager's garageInput. Ok awaits
 * OkExec in a coroutine, Move calls GarageWindowMove, submitting InputField runs CountCheck, and
 * Up/Down step the number. Holding Up or Down sets pressFlag, and FixedUpdate then repeats
 * NumberChange on an interval that shortens the longer it is held.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildGarageInputWindow : UiPanelControl
{
	float countTime;
	float speadUpTime;
	bool pressFlag;
	bool upDownFlag;

	/// <summary>
	/// Repeat interval in seconds for a held Up/Down button.
	/// </summary>
	float timeMax = 0.25f;

	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}

	private System.Collections.IEnumerator OnClickTask(GameObject component)
	{
		string compName = component.name;

		if (compName == "Ok")
		{
			yield return GuildGarageManager.m_inst.garageInput.OkExec();
		}
		else if (compName == "Move")
		{
			GuildGarageManager.m_inst.GarageWindowMove();
		}
		else if (compName == "Up")
		{
			// A click arriving while the hold flag is set only clears the flag, so it adds no
			// extra step.
			if (pressFlag == true)
			{
				pressFlag = false;
			}
			else
			{
				GuildGarageManager.m_inst.garageInput.NumberChange(true);
			}
		}
		else if (compName == "Down")
		{
			if (pressFlag == true)
			{
				pressFlag = false;
			}
			else
			{
				GuildGarageManager.m_inst.garageInput.NumberChange(false);
			}
		}
	}

	public override void OnChildSubmit(GameObject component)
	{
		if (component.name == "InputField")
		{
			GuildGarageManager.m_inst.garageInput.CountCheck();
		}
	}

	void FixedUpdate()
	{
		if (pressFlag == true)
		{
			CountPress(upDownFlag);
		}
		else if (countTime != 0f || speadUpTime != 0f)
		{
			countTime = 0f;
			speadUpTime = 0f;
			timeMax = 0.25f;
		}
	}

	public override void OnChildPress(GameObject component, bool isPressed)
	{
		OnPressTask(component, isPressed);
	}

	void OnPressTask(GameObject component, bool isPressed)
	{
		string compName = component.name;

		if (isPressed == true)
		{
			if (compName == "Up")
			{
				pressFlag = isPressed;
				upDownFlag = true;
			}
			else if (compName == "Down")
			{
				pressFlag = isPressed;
				upDownFlag = false;
			}
		}

		else if (isPressed == false)
		{
			pressFlag = isPressed;
		}
	}

	void CountPress(bool in_UpDownFlag)
	{
		countTime += Time.deltaTime;
		speadUpTime += Time.deltaTime;

		if (countTime >= timeMax)
		{
			GuildGarageManager.m_inst.garageInput.NumberChange(in_UpDownFlag);
			countTime = 0f;
		}

		// After 3 s held, each tick trims 0.003 s until the interval is just under 0.1, about 50
		// ticks from 0.25.
		if (speadUpTime >= 3f)
		{
			if (timeMax >= 0.1f)
			{
				timeMax -= 0.003f;
			}
		}
	}
}
