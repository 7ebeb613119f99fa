/// <summary>
/// Keeps a transform riding a moving floor. Each Update casts a ray downward against the
/// moving-floor layer. On first contact, a hidden locator object is parented to the floor at the
/// transform's pose. On later frames, the transform snaps to the locator and turns by the floor's
/// change in yaw. LateUpdate re-bases the locator, the stored position and the stored yaw, so
/// moveDelta measures only floor motion since that reset.
/// </summary>
public class MoveFloorEnable : MoveFloor
{
	private const float groundNearThreshold = 0.2f;  // 許容誤差

	protected UnityEngine.Transform transform;

	protected UnityEngine.RaycastHit moveFloorHit;
	protected UnityEngine.Transform moveFloorTra => moveFloorHit.transform;  // 動く床の座標変換
	protected UnityEngine.Vector3 moveFloorPos;				// 動く床の位置
	protected float moveFloorAngleY;						// 動く床のy軸回転
	private UnityEngine.Transform _floorLocator;			// 動く床の位置(床の移動に合わせて非表示のオブジェクトが動く)
	protected UnityEngine.Transform floorLocator {			// 上記プロパティ(初期化が必要)
		get {
			// The locator is created lazily under the transform, with local pose kept, so it
			// starts exactly at the transform.
			if (_floorLocator == null) {
				_floorLocator = new UnityEngine.GameObject("Locator").transform;
				_floorLocator.SetParent(transform, false);
			}
			return _floorLocator;
		}
	}

	public MoveFloorEnable(UnityEngine.Transform transform) {
		this.transform = transform;
	}


	public override bool onMoveFloor => moveFloorTra != null;

	public override UnityEngine.Vector3 moveDelta {
		get {
			if (moveFloorTra == null) {
				return UnityEngine.Vector3.zero;
			}
			return floorLocator.position - moveFloorPos;
		}
	}


	public override void Update() {
		UnityEngine.Vector3 pos, angle;

		UnityEngine.Transform oldMoveFloor = moveFloorTra;

		pos = transform.position;
		pos.y += groundNearThreshold;  // プレイヤーが若干埋まっているかもしれないから上に上げてから
		// The ray starts 0.2 above the transform and is 0.4 long, so it detects floors down to 0.2
		// below it.
		if(UnityEngine.Physics.Raycast(pos, new UnityEngine.Vector3(0, -1, 0), out moveFloorHit, 0.4f, 1 << AvabelLayerMask.inst.MOVE_FLOOR)) {
			// A parent mismatch means a new floor was touched, so the locator is attached to it at
			// the transform's current pose.
			if (floorLocator.parent != moveFloorTra) {
				floorLocator.SetParent(moveFloorTra);
				floorLocator.position = moveFloorPos = transform.position;
				floorLocator.rotation = transform.rotation;
			} else {
				// 位置・角度を動く床に合わせる
				transform.position = floorLocator.position;

				angle = transform.eulerAngles;
				// Example: if the floor's yaw went from 30 to 35 since the last reset, the
				// transform's yaw gains 5.
				angle.y += floorLocator.eulerAngles.y - moveFloorAngleY;
				transform.eulerAngles = angle;
			}
		} else if (oldMoveFloor != null) {
			floorLocator.SetParent(transform);
			floorLocator.localPosition = UnityEngine.Vector3.zero;
			floorLocator.localRotation = UnityEngine.Quaternion.identity;
		}
	}

	public override void LateUpdate() {
		// Re-basing only while on a floor keeps the next frame's delta relative to this frame's
		// pose.
		if (moveFloorTra != null) {
			ResetPosition();
		}
	}

	public override void OnDestroy() {
		if (_floorLocator != null) {
			UnityEngine.Object.Destroy(_floorLocator.gameObject);
		}
	}
	public override void ResetPosition() {
		floorLocator.position = transform.position;
		moveFloorPos = floorLocator.position;
		moveFloorAngleY = floorLocator.eulerAngles.y;
	}
}
