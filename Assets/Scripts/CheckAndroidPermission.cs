/*
 * Shows a native alert and an in-game message box asking for a permission, then waits for a
 * callback to move state out of WAIT. Start runs CheckStart to its end and only then sets
 * IsAllowed, so IsAllowed stays false while the question is still open.
 */
using System.Collections;
using UnityEngine;

public class CheckAndroidPermission : MonoBehaviour,ICheckPermission {
	public bool IsAllowed { get; private set; }
	/// <summary>
	/// WAIT is -1 and the answers count up from 0; only SUCCESS makes IsAllowed true.
	/// </summary>
	private enum PROCESS_STATE{
		WAIT = -1,
		SUCCESS,
		FAILED,
		CLOSE_SETTINGS,
	}

	PROCESS_STATE state = PROCESS_STATE.WAIT;

	IEnumerator Start() {
		yield return StartCoroutine (CheckStart ());
		IsAllowed = state == PROCESS_STATE.SUCCESS;
	}

	IEnumerator CheckStart() {
		using (AndroidJavaClass class1 = new AndroidJavaClass(ClassName.INFO))
		using (AndroidJavaObject activity = class1.GetStatic<AndroidJavaObject>("currentActivity"))
		{
			GameObject uiRootObject = GameObject.Find (GameObjectName.UI_ROOT);
			UIRoot root = uiRootObject.GetComponent<UIRoot> ();

			activity.CallStatic(MethodName.SHOW_ALERT_WINDOW, this.gameObject.name, root.gameObject.name);

			bool isActiveCloseSettingsButton = false;
			yield return StartCoroutine(
				CommonApiBase.MessageBoxTask(
					()=>{
					},
					AlertMessages.GetTxt(SendIds.eUI_LOC.eUI_LOC_DIALOGUE_TITLE),
					AlertMessages.GetTxt(SendIds.eUI_LOC.eUI_LOC_DIALOGUE_MSG_A_PERMISSION_ALERT),
					false,
					root.gameObject
				)
			);
			// Any callback ends the wait, including a denial; Start then sets IsAllowed
			// from the answer.
			yield return new WaitWhile (()=> state == PROCESS_STATE.WAIT );
			// Runs only after an answer arrives, while the Java references from the using blocks
			// are still open.
			activity.CallStatic(MethodName.DISABLED_ALERT_WINDOW_PERMISSION_ALERT);
		}
	}

	void OnGranted(string message){
		state = PROCESS_STATE.SUCCESS;
	}

	void OnDenied(string message){
		state = PROCESS_STATE.FAILED;
	}

	void OnCloseSettings(string message){
		state = PROCESS_STATE.CLOSE_SETTINGS;
	}
}
