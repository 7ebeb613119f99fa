/// <summary>
/// Contract for carrying an object on a moving floor through per-frame Update and LateUpdate calls.
/// </summary>
public abstract class MoveFloor
{
	public abstract bool onMoveFloor { get; }
	public abstract UnityEngine.Vector3 moveDelta { get; }

	public abstract void Update();
	public abstract void LateUpdate();
	public abstract void OnDestroy();
	public abstract void ResetPosition();
}
