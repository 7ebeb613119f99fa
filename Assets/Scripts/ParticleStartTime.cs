/*
 * Waits m_waitTime_Second after every enable, then plays this object's ParticleSystem.
 */
using System.Collections;
using UnityEngine;

public class ParticleStartTime : MonoBehaviour
{
	[SerializeField]
	private float m_waitTime_Second;

	private void OnEnable ()
	{
		StartCoroutine (StartParticle ());
	}

	private IEnumerator StartParticle ()
	{
		yield return new WaitForSeconds (m_waitTime_Second);

		GetComponent <ParticleSystem> ().Play ();
	}
}
