/*
 * Reports the permission as always granted; the private setter ignores any value.
 */
using UnityEngine;

public class CheckPermission : MonoBehaviour,ICheckPermission {
	public bool IsAllowed { get { return true; } private set{} }
}
