using UnityEngine;

public partial class EffectManager
{
	/// <summary>Makes an effect from its row with the defaults of MakeEffect(string, pos, rotation).</summary>
	public GameObject MakeEffect(EffectElement hitEff, Vector3 pos, Quaternion rotation)
	{
		return MakeEffect(hitEff, pos, rotation, 10.0f, 0.0f, 1.0f, null, AvatarUtilBase.GraphicsQualityType.Auto);
	}
}
