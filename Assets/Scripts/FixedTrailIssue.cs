/*
 * Clears the assigned TrailRenderer each time this component is enabled, which drops trail points
 * recorded before then.
 */
using UnityEngine;

public class FixedTrailIssue : MonoBehaviour
{
	[SerializeField]
	private TrailRenderer _targetTrailRenderer;

	public TrailRenderer targetTrailRenderer
	{
		get
		{
			return _targetTrailRenderer;
		}
		set
		{
			_targetTrailRenderer = value;
		}
	}

	private void OnEnable()
	{
		if (targetTrailRenderer)
		{
			targetTrailRenderer.Clear();
		}
	}
}
