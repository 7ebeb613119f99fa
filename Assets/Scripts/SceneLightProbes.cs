/*
 * Applies the stored LightProbes to the scene's lightmap settings on Start. SaveLightProbesSetting
 * captures a copy of the current probes with Instantiate.
 */
using UnityEngine;

public class SceneLightProbes : MonoBehaviour {
	public LightProbes lightProbes;

	void Start () {
		SetLightProbes ();
	}
	
	public void SetLightProbes()
	{
		LightmapSettings.lightProbes = lightProbes;
	}

	public void SaveLightProbesSetting()
	{
		lightProbes = Instantiate(LightmapSettings.lightProbes);
	}

	public void FromLightProbes()
	{
	}
}
