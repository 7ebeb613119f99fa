/*
 * Sets each particle's 3D rotation so that its local up points along its velocity.
 */
using UnityEngine;

public class EmissionRotationAdjustment : MonoBehaviour
{

	//パーティクルシステムのインタフェースを持つ参照
	private ParticleSystem ps;

	void Awake()
	{
		//パーティクルの初期化
		ps = GetComponent<ParticleSystem>();
		if (ps != null)
		{
			ps.startRotation3D = Vector3.zero;
		}
		// The component disables itself at wake, so Update runs only if something enables it
		// again.
		this.enabled = false;
	}

	//フレーム毎の処理
	void Update()
	{
		CalcRotation();
	}

	private void CalcRotation()
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.particleCount];
		ps.GetParticles(particles);

		for (var i = 0; i < ps.particleCount; i++)
		{
			var rotation = Quaternion.identity;
			// Rotates Vector3.up onto the velocity.
			rotation.SetFromToRotation(Vector3.up, particles[i].velocity);
			particles[i].rotation3D = rotation.eulerAngles;
		}

		//回転をパーティクルへ反映
		ps.SetParticles(particles, ps.particleCount);
	}
}
