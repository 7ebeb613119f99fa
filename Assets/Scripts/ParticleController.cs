/*
 * Collects the ParticleSystems found below this object once in Awake, then each frame destroys the
 * whole object when AutoDestroy is set and none of them is still alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleController : MonoBehaviour
{
	const int NestLimit = 10;
	public bool AutoDestroy = false;
	public float ParticleScale = 1.0f;
	ParticleSystem[] ParticleSystemTable;
	List<ParticleSystem> ParticleSystemList;
	int NestLevel;
	float PrevParticleScale;

	void Awake () {
		this.NestLevel = 0;
		this.ParticleSystemList = new List<ParticleSystem>();
		CreateTable(this.transform);
		this.ParticleSystemTable = this.ParticleSystemList.ToArray();
		// The array is fixed after Awake, so systems added later are never checked.
		this.ParticleSystemList = null;
		this.PrevParticleScale = this.ParticleScale;
	}

	void Start () {
	}
	
	void Update () {
		UpdateScale();
		CheckDestroy();
	}

	void CreateTable(Transform self) {
		this.NestLevel ++;
		// The root call is level 1, so descendants one to nine levels deep are scanned; the root's
		// own ParticleSystem is not collected.
		if (this.NestLevel < NestLimit)
		{
			int child_count = 0;
			while (child_count < self.childCount)
			{
				Transform child = self.GetChild(child_count);
				ParticleSystem particle = child.GetComponent <ParticleSystem>();
				if (particle != null)
				{
					this.ParticleSystemList.Add(particle);
				}
				CreateTable (child);
				child_count ++;
			}
		}
		this.NestLevel --;
	}

	void CheckDestroy () {
		// With an empty table the loop never returns, so the object is destroyed on its first
		// Update.
		if (this.AutoDestroy) {
			foreach (ParticleSystem particle in this.ParticleSystemTable) {
				if (particle.IsAlive ()) {
					return;
				}
			}
			Destroy (this.gameObject);
		}
	}

	void UpdateScale () {
	}

	void ScaleShurikenSystems (float scale_factor) {
	}

	void ScaleLegacySystems (float scale_factor) {
	}

	void ScaleTrailRenderers (float scale_factor) {
		foreach (var renderer in this.GetComponentsInChildren <TrailRenderer>()) {
			// Multiplies current widths, so calls compound: factor 2 twice gives four times the
			// width.
			renderer.startWidth *= scale_factor;
			renderer.endWidth *= scale_factor;
		}
	}
}
