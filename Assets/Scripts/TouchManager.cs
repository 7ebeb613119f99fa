/*
 * Tracks which touch finger ids callers have claimed, in a static ten-slot table, and records
 * mouse movement each frame. Callers claim an id with AddUsedFingerId and release it with
 * RemoveUsedFingerId. LateUpdate frees any slot whose finger is no longer touching the screen.
 */
using UnityEngine;
using System.Diagnostics;

public class TouchManager : MonoBehaviour
{
	/// <summary>
	/// A value of -1 marks a free slot. Awake must run before any static method uses this table.
	/// </summary>
	static int[] fingerIds;
	public Vector3? oldMousePos = Vector3.zero;
	public Vector3 deltaMousePos = Vector3.zero;

	void Awake()
	{
		fingerIds = new int[10];
		for(int i=0; i<fingerIds.Length; i++)
		{
			fingerIds[i] = -1;
		}
	}

	void LateUpdate()
	{
		// The delta is nonzero only if the button was held last frame. For example, a position of
		// (10,5,0) last frame and (13,9,0) now gives (3,4,0).
		deltaMousePos = (oldMousePos != null) ? Input.mousePosition - oldMousePos.Value : Vector3.zero;
		oldMousePos = Input.GetMouseButton(0) ? (Vector3?)Input.mousePosition : null;

		int touchCount = Input.touchCount;
		int[] prevFingerIds = new int[touchCount];
		if(touchCount > 0)
		{
			for(int i=0; i<touchCount; ++i)
			{
				UnityEngine.Touch t = Input.GetTouch(i);
				prevFingerIds[i] = t.fingerId;
			}
		}
		// A slot is freed when its id is not among the current touches, so a lifted finger's id is
		// released even without RemoveUsedFingerId.
		for(int i=0; i<fingerIds.Length; i++)
		{
			bool isSearched = false;
			for(int j=0; j<prevFingerIds.Length; j++)
			{
				if(prevFingerIds[j] == fingerIds[i])
				{
					isSearched = true;
				}
			}
			if(!isSearched)
			{
				fingerIds[i] = -1;
			}
		}
	}

	public static bool ContainsFingerId(int fid)
	{
		for(int i=0; i<fingerIds.Length; i++)
		{
			if(fingerIds[i] == fid)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true if the id is already held or has just been stored. Returns false only when all
	/// ten slots are taken.
	/// </summary>
	public static bool AddUsedFingerId(int fid)
	{
		if(ContainsFingerId(fid))
		{
			return true;
		}
		else
		{
			for(int i=0; i<fingerIds.Length; i++)
			{
				if(fingerIds[i] < 0)
				{
					fingerIds[i] = fid;
					return true;
				}
			}
			return false;
		}
	}

	public static void RemoveUsedFingerId(int fid)
	{
		// Skipping negative ids keeps the -1 free markers from being matched.
		if(fid >= 0)
		{
			for(int i=0; i<fingerIds.Length; i++)
			{
				if(fingerIds[i] == fid)
				{
					fingerIds[i] = -1;
				}
			}
		}
	}

	public static bool GetTouchBegan(out Vector2 pos)
	{
		if(CommonUtilBase.IsTouchDevice)
		{
			for(int i=0; i<Input.touchCount; ++i)
			{
				UnityEngine.Touch t = Input.GetTouch(i);
				if(t.phase == TouchPhase.Began)
				{
					pos = t.position;
					return true;
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				pos = Input.mousePosition;
				return true;
			}
		}
		pos = Vector2.zero;
		return false;
	}

	[Conditional("DEBUG_LOG")]
	public static void DebugLog()
	{
		string str = "TouchManager.fingerIds = ";
		for(int i=0; i<fingerIds.Length; ++i)
		{
			str += fingerIds[i] + ", ";
		}
	}
}
