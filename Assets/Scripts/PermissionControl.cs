/*
 * Adds a permission checker one frame after start, waits until it reports IsAllowed, then destroys
 * both the checker and this component.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PermissionControl : MonoBehaviour {
	IEnumerator Start() {

		Component checkPermissionComponent;

		yield return null;

		checkPermissionComponent = gameObject.AddComponent (GetCheckType ());
		ICheckPermission checkPermission = checkPermissionComponent as ICheckPermission;
		yield return new WaitWhile (() => {return !checkPermission.IsAllowed;});

		Destroy (checkPermissionComponent);
		Destroy (this);
	}

	Type GetCheckType(){
		// Always picks the Android checker.
		return typeof(CheckAndroidPermission);
	}
}
