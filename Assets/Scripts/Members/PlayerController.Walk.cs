using UnityEngine;

/// <summary>
/// The player's walk by the stick (the pad's first stick, which the movement keys also tilt): its direction as seen
/// from the camera walks or runs the player (DoWalking, which sends the position), letting go stands it still
/// (DoIdling, which sends where it stopped), and each frame the move is made, pushed off the field's characters
/// (AdjustVelocity). An action under way (a skill, a step, an item, an emotion) moves the player by itself; a skill's
/// stop ends once the stick is held (moveCancelTime).
/// </summary>
public partial class PlayerController
{
	void WalkByInput()
	{
		Vector3 input = GetInputDirection();
		// How long the stick has been held (a skill's end waits for 0.2 s of it: the walk cancels the skill's stop).
		moveCancelTime = input.magnitude > 0.1f ? moveCancelTime + Time.deltaTime : 0f;
		if (isAnyAction() || isJumping)
		{
			return;
		}
		if (input.magnitude > 0.1f && Camera.main != null)
		{
			DoWalking(Quaternion.Euler(0f, Camera.main.transform.eulerAngles.y, 0f) * input);
		}
		else if (moveDirection != Vector3.zero)
		{
			DoIdling();
		}
		Vector3 vel = moveDirection * Time.deltaTime;
		if (vel != Vector3.zero)
		{
			AdjustVelocity(ref vel);
			charCtrl.Move(vel);
		}
	}
}
