/*
 * Wraps a NavMeshAgent so a caller can teleport it, set its destination and speed, and stop or
 * resume it. StopTime measures unscaled seconds since the agent was last stopped.
 */
using UnityEngine;
using UnityEngine.AI;

public class AutoQuestNavigateAgent : MonoBehaviour
{
	[SerializeField]
	private NavMeshAgent navAgent;

	private float startStopTime;

	public bool isStop => navAgent.isStopped;

	public float StopTime => Time.unscaledTime - startStopTime;

	private void Awake()
	{
		navAgent.updateRotation = false;
	}

	public void SetPos(Vector3 pos)
	{
		transform.position = pos;
		navAgent.Warp(pos);
	}

	public void SetDestination(Vector3 destinationPos)
	{
		navAgent.SetDestination(destinationPos);
	}

	public void SetSpeed(float speed)
	{
		navAgent.speed = speed;
	}

	public void Stop()
	{
		if (navAgent.isStopped)
		{
			return;
		}
		// The timer is set only when the agent goes from moving to stopped, so repeated Stop calls
		// don't reset StopTime.
		navAgent.isStopped = true;
		startStopTime = Time.unscaledTime;
	}

	public void Resume()
	{
		if (navAgent.isStopped)
		{
			navAgent.isStopped = false;
		}
	}
}
