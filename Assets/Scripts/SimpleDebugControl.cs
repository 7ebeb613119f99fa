/*
 * A debug panel whose buttons are filled by reflection. At Start, each non-public instance method
 * that reflection returns and that is not on the ignore list is given to the next child named
 * i_button_func0, i_button_func1 and so on. That child is renamed to the method and labelled with
 * it, and the remaining slots up to 10 are hidden. A click looks the method up again by the
 * child's name and invokes it, starting it as a coroutine when it returns IEnumerator. The close
 * button or a middle-mouse release destroys the panel.
 */
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class SimpleDebugControl : UiPanelControl {
	private static Action<bool> summonghostCallback;
	protected void summonghost() {
		// The callback is cached in a static field, so every panel instance reuses one delegate.
		if (summonghostCallback == null) {
			summonghostCallback = (isYes) => {
				if (isYes) {
					GameCommandApi.RequestDebugCommand("summonghost");
				}
			};
		}
		CommonApiBase.YesNoDialogStart(summonghostCallback, string.Empty, "summonghost を実行しますか？");
	}

	private static Action<bool> forceCrashCallback;
	protected void force_crash() {
		if (forceCrashCallback == null) {
			forceCrashCallback = (isYes) => {
				if (isYes) {
					// Confirming builds a material from a shader that is not loaded and reads a
					// null-named property, which raises an exception.
					new Material((Shader)Resources.Load("this_shader_does_not_exist")).GetFloat(null);
				}
			};
		}
		CommonApiBase.YesNoDialogStart(forceCrashCallback, string.Empty, "force_crash を実行しますか？");
	}
	
	void Start() {
		var ignoreList = new string[] {
			"Start", "Update", "OnChildClick", "summonghost", "force_crash", "Shout"};
		int i = 0;
		MethodInfo info;
		foreach (var itor in this.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)) {
			info = itor;
			if (Array.IndexOf(ignoreList, info.Name) >= 0) {
				continue;
			}
			GameObject buttonObject = transform.Find("i_button_func" + i).gameObject;
			i++;
			// The rename lets OnChildClick find the method from the clicked object's name.
			buttonObject.name = info.Name;
			buttonObject.GetComponentInChildren<UILabel>().text = info.Name;
		}
		for (; i < 10; ++i) {
			GameObject buttonObject = transform.Find("i_button_func" + i).gameObject;
			CommonUtilBase.SetActiveRecursively(buttonObject, false);
		}
	}

	void Update(){
		if(Input.GetMouseButtonUp(2)){
			// Mouse button 2 is the middle button.
			DestroyImmediate(gameObject, true);
		}
	}	

	public override void OnChildClick(GameObject component) {
		bool closePanel = false;
		switch (component.name) {
		case "i_button_close":
			closePanel = true;
			break;
		default:
			MethodInfo info = this.GetType().GetMethod(component.name, BindingFlags.Instance | BindingFlags.NonPublic);
			// Coroutine methods must be started rather than just invoked, or their body would
			// never run.
			if (info.ReturnType == typeof(IEnumerator)) {
				IEnumerator ie = (IEnumerator)info.Invoke(this, new object[] {});
				CommonUtilBase.StartCoroutine(ie);
			} else {
				info.Invoke(this, new object[] {});
			}
			break;
		}

		if (closePanel) {
			DestroyImmediate(gameObject, true);
		}
	}

	protected IEnumerator ShoutAsGameMaster() {
		string msg = null;
		yield return CommonApiBase.InputTextStart((inputText) => msg = inputText, "慎重に入力する", string.Empty);

		// Stops when the input step delivered no text.
		if (msg == null) {
			yield break;
		}

		// The entered text is shown again for a yes/no check before it is sent to the whole
		// server.
		CommonApiBase.YesNoDialogStart((isYes) => {
			if (isYes) {
				NetManager.inst.SendPacket(new ChatRequestPacket("gmchat", msg, 5), true);
			}
		}, "サーバー全体に言わせます。", msg);
	}

	protected IEnumerator SayWvWFixed() {
		string msg = null;
		yield return CommonApiBase.InputTextStart((inputText) => msg = inputText, "慎重に入力する", "Shout可能な文字: ?_abc...");

		if (msg == null) {
			yield break;
		}

		CommonApi.ChatSay(10, msg);
	}

	protected void GetMobBookList() {
		StartCoroutine(CommonApi.MobBookListGetAll((result, list) => {
		}));
	}

}
