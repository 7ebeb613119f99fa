using UnityEngine;

public partial class FieldPlayerController
{
	private Transform m_CachedTransform;

	/// <summary>This player's transform, looked up once.</summary>
	protected Transform cachedTransform
	{
		get
		{
			if (m_CachedTransform == null)
			{
				m_CachedTransform = transform;
			}
			return m_CachedTransform;
		}
	}

	/// <summary>Where this player stands in the world.</summary>
	public Vector3 CachedTransformPosition
	{
		get { return cachedTransform.position; }
	}
}
