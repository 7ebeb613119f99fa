/// <summary>
/// Inert implementation: it never reports a floor, always returns zero movement, and every update
/// or reset call does nothing.
/// </summary>
public class MoveFloorDisable : MoveFloor
{
	public override bool onMoveFloor => false;
	public override UnityEngine.Vector3 moveDelta => UnityEngine.Vector3.zero;

	public override void Update() {
	}

	public override void LateUpdate() {
	}

	public override void OnDestroy() {
	}

	public override void ResetPosition() {
	}
}
