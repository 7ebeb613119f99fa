/*
 * The default implementation reports failure immediately with empty text and returns no coroutine.
 */
using UnityEngine;
using System;

public abstract class Screenshot : MonoBehaviour
{
	public virtual Coroutine StartScreenshot( Action<bool, string> dst )
	{
		dst( false, string.Empty ); 

		return null;
	}
}
