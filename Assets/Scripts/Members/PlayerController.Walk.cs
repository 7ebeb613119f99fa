using UnityEngine;

/// <summary>
/// The player's walk by the stick (the pad's first stick, which the movement keys also tilt): its direction as seen
/// from the camera walks or runs the player (DoWalking, which sends the position), letting go stands it still
/// (DoIdling, which sends where it stopped), and each frame the move is made, pushed off the field's characters
/// (AdjustVelocity). An action under way (a skill, a step, an item, an emotion) moves the player by itself; a skill's
/// stop ends 0.2 s after the stick was last tilted (moveCancelTime), at once when it was left alone.
/// </summary>
public partial class PlayerController
{
	bool moveCancelStickHeld;

	void WalkByInput()
	{
		Vector3 input = GetInputDirection();
		// The time since the stick was last tilted: a skill's stop waits for 0.2 s of it (a walk begun in it waits
		// that long); standing, it has passed, so the skill ends and its chain with it (the skill can be cast again).
		bool held = input.magnitude > 0.1f;
		moveCancelTime = held && !moveCancelStickHeld ? 0f : moveCancelTime + Time.deltaTime;
		moveCancelStickHeld = held;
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
