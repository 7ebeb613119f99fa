using UnityEngine;
using Xunit;

// Moving: the HUD's stick, pressed and dragged up as the engine gives a touch, runs the player ahead as the camera
// looks (the player's walk reads the stick's value each frame), and letting go stands it still.
[Collection(StartField.Name)]
public class MoveTests
{
	public MoveTests(StartField field)
	{
		Assert.True(field.entered);
	}

	[Fact]
	public void TheStickRunsThePlayerAheadAndLettingGoStopsIt()
	{
		GameObject stick = UIManager.playerControlPad.directionJoystick.gameObject;
		Transform player = PlayerController.inst.transform;
		Vector3 start = player.position;
		Vector3 point = UICamera.mainCamera.WorldToScreenPoint(stick.transform.position);
		Input.MoveMouse(point);
		Input.pointerObject = stick;
		Input.SetKey("mouse 0", true);
		EngineLoop.RunFrames(2, 1f / 30f);
		Input.MoveMouse(point + new Vector3(0f, 60f, 0f));
		EngineLoop.RunFrames(30, 1f / 30f);
		Input.SetKey("mouse 0", false);
		EngineLoop.RunFrames(5, 1f / 30f);
		Vector3 stopped = player.position;
		EngineLoop.RunFrames(5, 1f / 30f);

		Vector3 ahead = Camera.main.transform.forward;
		Assert.True(Vector3.Dot(stopped - start, new Vector3(ahead.x, 0f, ahead.z).normalized) > 3f);
		Assert.Equal(stopped, player.position);
	}
}
