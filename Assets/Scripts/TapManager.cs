/*
 * Detects single taps from touch input using static state. OnUpdate runs each frame: it records
 * each new finger in one of ten slots with its start time and position, then tracks its latest
 * position. When the finger lifts or disappears, it counts a tap if the touch lasted under
 * tapSpeed seconds and moved under tapDist pixels. That result lasts only until the next OnUpdate.
 * GetTapPosition reads it on touch devices and uses a left mouse button release otherwise, and
 * GetTapObject raycasts from that point.
 */
using UnityEngine;
using System;

/// <summary>
/// タッチの制御
/// </summary>
public partial class TapManager
{
	/// <summary>
	/// これ以上時間がかかったらスワイプ判定しない(sec).
	/// </summary>
	static float tapSpeed;
	/// <summary>
	/// いくら距離が開いたらスワイプ判定しない(Pixel).
	/// </summary>
	static float tapDist;

	/// <summary>
	/// タッチ検知しているID.
	/// </summary>
	static int[] tapStartFingerIds;

	/// <summary>
	/// タッチし始めた時間.
	/// </summary>
	static float[] tapStartTimes;

	/// <summary>
	/// タッチし始めた位置.
	/// </summary>
	static Vector2[] tapStartPoss;

	/// <summary>
	/// 今のタッチ位置.
	/// </summary>
	static Vector2[] tapUpdatePoss;

	/// <summary>
	/// Set by OnUpdate for at most one finger per frame, and cleared in the next OnUpdate before
	/// that frame's releases are checked.
	/// </summary>
	static bool isTaped;

	static Vector2 tapPos;

	/// <summary>
	/// 静的コンストラクタ.
	/// </summary>
	static TapManager()
	{
		tapSpeed = 1f;
		tapDist = 30;

		tapStartFingerIds = new int[10];
		tapStartTimes = new float[10];
		tapStartPoss = new Vector2[10];
		tapUpdatePoss = new Vector2[10];
		for( int i = 0; i < tapStartFingerIds.Length; ++i)
		{
			// A negative id marks a free slot.
			tapStartFingerIds[i] = -1;
		}
	}

	/// <summary>
	/// 更新.
	/// </summary>
	public static void OnUpdate()
	{
		for (int i = 0; i < Input.touchCount; ++i)
		{
			var touch = Input.GetTouch(i);
			
			if(touch.phase == TouchPhase.Began)
			{
				// すでに入ってたらバグってるので返す.
				if (ContainsFingerId (touch.fingerId)) {
					continue;
				}
				// If all ten slots already hold fingers, the new touch is not registered and can
				// never produce a tap.
				for (int index = 0; index < tapStartFingerIds.Length; ++index) {
					// まだ登録されてないところに開始地点を登録する.
					if (tapStartFingerIds [index] < 0) {
						tapStartFingerIds [index] = touch.fingerId;
						tapStartTimes [index] = Time.time;
						tapStartPoss [index] = touch.position;
						tapUpdatePoss [index] = touch.position;
						break;
					}
				}
			}
		}

		isTaped = false;
		// A slot is freed when its finger is Ended or Canceled or missing from Input's touch list.
		// A finger that began and ended in the same frame is registered above and released here in
		// that same frame.
		for (int j = 0; j < tapStartFingerIds.Length; ++j) {
			if (tapStartFingerIds [j] < 0) {
				continue;
			}

			bool isTouching = false;
			for (int i = 0; i < Input.touchCount; ++i) {
				var touch = Input.GetTouch(i);
				if (touch.fingerId == tapStartFingerIds [j]) {
					// タッチしているので毎回更新する.
					tapUpdatePoss[j] = touch.position;
					if (touch.phase != TouchPhase.Ended &&
					    touch.phase != TouchPhase.Canceled) {
						isTouching = true;
					}
					break;
				}
			}

			if (isTouching == true) {
				continue;
			}

			// 速度というか時間が早い.
			// 距離が近い.
			if (isTaped == false &&
			    Time.time < tapStartTimes [j] + tapSpeed &&
			    Vector2.Distance (tapStartPoss [j], tapUpdatePoss [j]) < tapDist) {
				tapPos = tapUpdatePoss[j];
				isTaped = true;
			}
			tapStartFingerIds     [j] = -1;
		}
	}

	/// <summary>
	/// すでに登録されている entry か.
	/// </summary>
	/// <returns><c>true</c> if is registered the specified entry; otherwise, <c>false</c>.</returns>
	static bool ContainsFingerId(int fid)
	{
		for (int i = 0; i < tapStartFingerIds.Length; ++i) {
			if( tapStartFingerIds[i] == fid) {
				return true;
			}
		}
		return false;
	}
		
	/// <summary>
	/// タップした位置を取得.
	/// </summary>
	/// <returns><c>true</c>, if tap position was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pos">Position.</param>
	public static bool GetTapPosition( out Vector2 pos)
	{
		// On touch devices the result comes from OnUpdate. With a mouse, a release of the left
		// button counts as a tap with no duration or distance check.
		if (CommonUtilBase.IsTouchDevice == true) {
			if (isTaped == true) {
				// 返す値をセット.
				pos = tapPos;
				return true;
			}
		}
		else {
			if( Input.GetMouseButtonUp(0) == true) {
				pos = Input.mousePosition;
				return true;
			}
		}
		// その他.
		pos = Vector2.zero;
		return false;
	}

	/// <summary>
	/// これ以降なかったことになる.
	/// </summary>
	public static void Reset()
	{
		isTaped = false;
		
		// Clearing the slots means fingers still held down produce no tap when lifted.
		for (int i = 0; i < tapStartFingerIds.Length; ++i)
		{
			tapStartFingerIds[i] = -1;
		}
	}

	/// <summary>
	/// タップした位置にあるオブジェクトを取得.
	/// </summary>
	/// <returns>The tap object.</returns>
	public static GameObject GetTapObject( float distance, Predicate<GameObject> dst)
	{
		Vector2 pos;
		if( GetTapPosition( out pos)) {
			// Returns the first hit, in array order, that dst accepts. It returns null when there
			// is no tap or no hit matches, and it needs Camera.main.
			var hits = Physics.RaycastAll ( Camera.main.ScreenPointToRay( new Vector3(pos.x, pos.y, 0f)), distance);
			for( int i = 0; i < hits.Length; ++i)
			{
				var hit = hits[i];
				if( hit.transform != null)
				{
					// 判定.
					if (dst (hit.transform.gameObject) == true) {
						return hit.transform.gameObject;
					}
				}
			}
		}
		
		return null;
	}
}
