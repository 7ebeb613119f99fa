/*
 * Each frame, after the base update, writes the base Value clamped to 0–1 into the _Cutoff float
 * of the first Renderer's material, found on this object or its children.
 */
using Designer;
using UnityEngine;

namespace Designer {
public class DissolveAnimationController : AnimationCurveController
{
	private Material DissolveMaterial;
	//ディゾルブに使用するマテリアル
	private int _Cutoff;
	private float CutoffValue;
	//_Cutoffの値

	protected override void Start()
	{
		base.Start();
		DissolveMaterial = GetComponentInChildren<Renderer>().material;
		if (DissolveMaterial)
		{
			_Cutoff = Shader.PropertyToID("_Cutoff");
		}
	}

	protected override void Update()
	{
		base.Update();
		if (DissolveMaterial)
		{
			// A Value of -0.3 is written as 0 and 1.4 as 1.
			DissolveMaterial.SetFloat(_Cutoff, Mathf.Clamp(base.Value, 0, 1));
		}
	}
}
}
