using UnityEngine;

public partial class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Plays a sound effect without a place in the scene: it is put at the listener, so it is
	/// heard at full volume on both sides.
	/// </summary>
	public static void Play2D(string clip_name)
	{
		if (inst == null || inst.audioListenerTransform == null)
		{
			return;
		}
		inst.AddSound(ctrl => { }, clip_name, inst.audioListenerTransform.position, 0f);
	}
}

public partial class SoundManager
{
	/// <summary>
	/// Puts the BGM back to plain 2D output (no 3D placement) before a direction plays; gives the
	/// spatial blend it had.
	/// </summary>
	public float PostProcessResetMonoral()
	{
		if (m_BgmAudioSource == null)
		{
			return 0f;
		}
		float before = m_BgmAudioSource.spatialBlend;
		m_BgmAudioSource.spatialBlend = 0f;
		return before;
	}
}
