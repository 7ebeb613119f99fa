/*
 * Hands the shared player camera to a target and fixed limits while enabled. A static counter
 * shared across instances lets only the first enable save the camera distance and the last disable
 * restore it.
 */
using UnityEngine;

public class CameraEffectAttach : MonoBehaviour
{
	private static int effectAttachCounter;

	private Transform _target;

	public Transform target
	{
		get
		{
			if (_target != null)
			{
				return _target;
			}
			// Unassigned, the camera follows this object.
			return base.transform;
		}
		set
		{
			_target = value;
		}
	}

	public float fixedDistance { get; set; }

	public float fixedRotateXMin { get; set; }

	public float fixedRotateXMax { get; set; }

	public float fixedDistanceMin { get; set; }

	public float fixedDistanceMax { get; set; }

	protected void OnEnable()
	{
		if (effectAttachCounter == 0)
		{
			PlayerCamera.inst.SaveCurrentDistance();
		}
		effectAttachCounter++;
		PlayerCamera.inst.SetEventTarget(target);
		PlayerCamera.inst.SetFixedCameraData(fixedDistance, fixedRotateXMin, fixedRotateXMax, fixedDistanceMin, fixedDistanceMax);
	}

	protected void OnDisable()
	{
		effectAttachCounter--;
		if (effectAttachCounter <= 0)
		{
			PlayerCamera.inst.LoadSavedDistance();
			// Reset so extra disables can't leave the count negative.
			effectAttachCounter = 0;
		}
		PlayerCamera.inst.CheckFixedCameraMode(NetManager.inst.channelFieldNo);
		PlayerCamera.inst.SetEventTarget(null);
	}
}
