/*
 * Turns an object to face a camera every frame, using the mode chosen in BillBoardType. Start
 * fills in the object and camera when they are left empty, and Update passes them to the static
 * BillBoardRotation, which calls one Rotation method for each mode. The Parallel modes follow the
 * camera's forward vector, so all such billboards share one orientation. The LookAt modes aim at
 * the camera's position, so each billboard turns according to where it sits.
 */
using UnityEngine;

public class CustomBillBoardObject : MonoBehaviour
{
	public enum BillBoardType
	{
		Parallel,
		//平行 カメラ方向ベクトルをそのまま使用して回転
		ParallelSyncUp,
		//平行 カメラ方向ベクトルをそのまま使用して回転 向きがカメラと同等になる
		ParallelX,
		//平行 X軸方向だけ回転
		ParallelY,
		//平行 y軸方向だけ回転
		LookAt,
		//全軸方向回転
		LookAtSyncUp,
		//全軸方向回転 向きがカメラと同等になる
		LookAtAxisX,
		//LookAtのX軸方向だけ回転
		LookAtAxisY,
		//LookAtのY軸方向だけ回転
	}

	[SerializeField]
	private GameObject m_billBoardObject;
	//カメラ方向を向くオブジェクト

	[SerializeField]
	private GameObject m_targetCameraObject;
	//m_billBoardObjectを向かせるカメラ

	[SerializeField]
	private BillBoardType m_billBoardType = BillBoardType.ParallelSyncUp;
	//BillBoardの種別

	private void Start()
	{
		// Empty fields fall back to this GameObject and the main camera. Camera.main is read only
		// once, so a later change of main camera is not picked up.
		if (!m_billBoardObject)
		{
			m_billBoardObject = base.gameObject;
		}
		if (!m_targetCameraObject)
		{
			m_targetCameraObject = Camera.main.gameObject;
		}
	}

	private void Update()
	{
		BillBoardRotation(m_billBoardObject, m_targetCameraObject, m_billBoardType);
	}

	/// <summary>
	/// Because it is multiplied on the right, this maps the object's local Z onto the
	/// LookRotation's up axis (toward the camera) and its local Y onto the LookRotation's forward
	/// axis (the camera's up).
	/// </summary>
	private static Quaternion LOOK_AT_SYNC_UP_BASE = Quaternion.FromToRotation(new Vector3(0f, 0f, 1f), new Vector3(0f, 1f, 0f)) * Quaternion.AngleAxis(-180f, new Vector3(1f, 0f, 0f)) * Quaternion.AngleAxis(180f, new Vector3(0f, 1f, 0f));
	//UpdateLookAtSyncUpで使用する回転のベース


	/// <summary>
	/// BillBoardTypeに引き当てつつ回転を行う
	/// </summary>
	public static void BillBoardRotation(GameObject billBoardObject, GameObject targetCameraObject, BillBoardType billBoardType)
	{
		switch (billBoardType)
		{
			case BillBoardType.ParallelSyncUp:
				RotationParallelSyncUp(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.Parallel:
				RotationParallel(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.ParallelY:
				RotationParallelY(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.ParallelX:
				RotationParallelX(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.LookAtSyncUp:
				RotationLookAtSyncUp(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.LookAt:
				RotationLookAt(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.LookAtAxisY:
				RotationLookAtAxisY(billBoardObject, targetCameraObject);
				break;
			case BillBoardType.LookAtAxisX:
				RotationLookAtAxisX(billBoardObject, targetCameraObject);
				break;
		}
	}

	/// <summary>
	/// カメラと同じ方向を向かせる
	/// </summary>
	public static void RotationParallelSyncUp(GameObject billBoardObject, GameObject targetCameraObject)
	{
		// Subtracting the camera's forward from the position gives a point one unit along the
		// reversed view direction. The object's forward therefore ends up opposite the camera's
		// forward, and the camera's up keeps its roll matched.
		var targetDirection = billBoardObject.transform.position - targetCameraObject.transform.forward;
		billBoardObject.transform.LookAt(targetDirection, targetCameraObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// </summary>
	public static void RotationParallel(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var targetDirection = billBoardObject.transform.position - targetCameraObject.transform.forward;
		// The object's own current up is the hint here, so its roll is not taken from the camera.
		billBoardObject.transform.LookAt(targetDirection, billBoardObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// Xだけ回転させる
	/// </summary>
	public static void RotationParallelX(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var targetDirection = billBoardObject.transform.position - targetCameraObject.transform.forward;
		// Replacing X with the object's own X removes any sideways offset from the look direction.
		// For example, camera forward (0.6, 0, 0.8) at the origin gives target (0, 0, -0.8).
		targetDirection.x = billBoardObject.transform.position.x;
		billBoardObject.transform.LookAt(targetDirection, billBoardObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// Yだけ回転させる
	/// </summary>
	public static void RotationParallelY(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var targetDirection = billBoardObject.transform.position - targetCameraObject.transform.forward;
		// With the Y offset removed, the look direction stays level and has no vertical tilt.
		targetDirection.y = billBoardObject.transform.position.y;
		billBoardObject.transform.LookAt(targetDirection, billBoardObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// ただしカメラの向きと同等
	/// </summary>
	public static void RotationLookAtSyncUp(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var vectorToTarget = (targetCameraObject.transform.position - billBoardObject.transform.position).normalized; //向かせる方向
		// The object's up becomes exactly the camera's up, and LookRotation turns the direction to
		// the camera so that it lies perpendicular to that up.
		billBoardObject.transform.rotation = Quaternion.LookRotation(targetCameraObject.transform.up, vectorToTarget) * LOOK_AT_SYNC_UP_BASE;
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// </summary>
	public static void RotationLookAt(GameObject billBoardObject, GameObject targetCameraObject)
	{
		billBoardObject.transform.LookAt(targetCameraObject.transform.position, billBoardObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// Xだけ回転させる
	/// </summary>
	public static void RotationLookAtAxisX(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var targetCameraPosition = targetCameraObject.transform.position;
		// With X matched, the object follows the camera's height and depth but ignores its
		// sideways offset.
		targetCameraPosition.x = billBoardObject.transform.position.x;

		billBoardObject.transform.LookAt(targetCameraPosition, billBoardObject.transform.up);
	}

	/// <summary>
	/// カメラベクトルの方向を向かせる
	/// Yだけ回転させる
	/// </summary>
	public static void RotationLookAtAxisY(GameObject billBoardObject, GameObject targetCameraObject)
	{
		var targetCameraPosition = targetCameraObject.transform.position;
		// For example, an object at (0, 0, 0) and a camera at (3, 5, 4) give target (3, 0, 4), so
		// the object aims level without tilting.
		targetCameraPosition.y = billBoardObject.transform.position.y;
		billBoardObject.transform.LookAt(targetCameraPosition, billBoardObject.transform.up);
	}
}
