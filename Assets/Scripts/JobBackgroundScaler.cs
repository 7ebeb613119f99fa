using UnityEngine;

/// <summary>
/// Rescales the background against camera distance so its on-screen size stays as it was in Awake.
/// </summary>
public class JobBackgroundScaler
: MonoBehaviour
{

	[SerializeField] private Transform _cameraTra = null;

	[SerializeField] private Transform _targetTra = null;

	[SerializeField] private Transform _backgroundTra = null;

	//
	// property
	//

	private Transform cameraTra
	{
		get
		{
			return _cameraTra;
		}
	}

	private Transform targetTra
	{
		get
		{
			return _targetTra;
		}
	}

	private Transform backgroundTra
	{
		get
		{
			return _backgroundTra;
		}
	}

	//
	// property (local)
	//

	private float defaultDistance
	{
		get; set;
	}

	private Vector3 defaultScale
	{
		get; set;
	}

	//
	// MonoBehaviour
	//

	private void Awake()
	{
		// Distance and scale are taken once; later camera moves are measured against them.
		defaultDistance = Vector3.Distance(
			this.cameraTra.position,
			this.targetTra.position
		);
		defaultScale = this.backgroundTra.localScale;
	}

	private void LateUpdate()
	{
		var distance = Vector3.Distance(
			this.cameraTra.position,
			this.targetTra.position
		);
		// Scale follows current/default distance; for example default 10 and current 20 doubles the
		// scale. A default distance of 0 gives an infinite scale.
		this.backgroundTra.localScale = this.defaultScale * (distance / this.defaultDistance);
	}

}
