using UnityEngine;

namespace UGUI
{
/// <summary>
/// フリック情報クラス
/// </summary>
public class FlickInfo : TouchInfo
{
	/// <summary>
	/// 横方向として認識する角度(右)
	/// </summary>
	public const float HorixontalAngleRight = 15;

	/// <summary>
	/// 横方向として認識する角度(左)
	/// </summary>
	public const float HorixontalAngleLeft = 180 - HorixontalAngleRight;

	/// <summary>
	/// フリック情報
	/// </summary>
	/// <param name="touchStartPositon">タッチした場所</param>
	/// <param name="prevPosition">前回入力された場所</param>
	/// <param name="currentPositon">現在の場所</param>
	/// <param name="touchTime">タッチ時間</param>
	/// <param name="touchId">タッチID</param>
	/// <param name="flickStartPositon">フリックを開始した場所</param>
	/// <param name="currentSpeed">フリックしている速度</param>
	/// <param name="flickTime">フリック時間</param>
	public FlickInfo (Vector3 touchStartPositon,
		Vector3 prevPosition, Vector3 currentPositon, float touchTime, int touchId,
		Vector3 flickStartPositon, float currentSpeed, float flickTime) : 
		base (touchStartPositon, prevPosition, currentPositon, touchTime, touchId)
	{
		// The flick start can differ from the touch start held by the base class.
		this.flickStartPositon = flickStartPositon;
		this.currentSpeed = currentSpeed;
		this.flickTime = flickTime;
	}

	/// <summary>
	/// フリックを開始した場所
	/// </summary>
	public Vector3 flickStartPositon { get; protected set; }

	/// <summary>
	/// フリックしているの速度
	/// </summary>
	public float currentSpeed { get; protected set; }

	/// <summary>
	/// フリック時間
	/// </summary>
	public float flickTime { get; protected set; }

	/// <summary>
	/// フリックした方向
	/// </summary>
	/// <value>The direction.</value>
	public Vector3 flickDirection 
	{
		get
		{
			// Points from the current position back to the flick start, so it is opposite to the
			// finger's movement; CalcDir and CalcAngle receive this reversed vector.
			return this.flickStartPositon - this.currentPositon;
		}
	}

	/// <summary>
	/// フリックの方向（4方向）
	/// </summary>
	/// <value>The direction4.</value>
	public TouchInfo.Dir4 flickDirection4 {
		get {
			return CalcDir (flickDirection);
		}
	}

	/// <summary>
	/// フリックの角度
	/// </summary>
	public float flickAngle 
	{
		get {
			return CalcAngle (flickDirection);
		}
	}

	/// <summary>
	/// フリックの方向が横向きか？
	/// </summary>
	public bool flickIsHorizontal()
	{
		// Horizontal means an angle under 15 or over 165 degrees, the angles measured from this
		// reversed direction.
		if( this.flickAngle < HorixontalAngleRight) return true;
		if( this.flickAngle > HorixontalAngleLeft) return true;
		return false;
	}

	/// <summary>
	/// フリックした距離
	/// </summary>
	public float flickDistance
	{
		get {
			// Length of the same vector, so it is the straight-line distance between start and
			// current point, not the path length.
			return this.flickDirection.magnitude;
		}
	}

	/// <summary>
	/// フリックした平均速度
	/// </summary>
	public float averageSpeed 
	{
		get {
			// Divides by flickTime with no guard; a zero flick time gives infinity, or NaN when
			// the distance is also zero.
			return this.flickDistance / this.flickTime;
		}
	}
}
}
