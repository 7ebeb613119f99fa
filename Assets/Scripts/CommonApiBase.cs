/*
 * Builds UI objects from Resources prefabs or preloaded prefabs under a UI root, places each in
 * front of its siblings, and fills child labels from the wording table. Dialog helpers (message
 * box, yes/no, text input) sit on top of that: each creates its dialog, then a coroutine yields
 * once per frame until the dialog object is destroyed. Each dialog call checks
 * UGUI.UIUtil.enableNGUI to pick the NGUI or UGUI path. A static list holds GameObjects queued for
 * destruction in one batch, and there are small recursive transform helpers and a response-text
 * decoder. The rest of the file is plain data structs for player, field, ranking, quest, mail and
 * item records, a few with properties derived from DateTime.Now.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UGUI;

//===========================================================================
/// <summary>
/// 汎用処理
/// CommonUtilBaseから分割
/// </summary>
//===========================================================================
public partial class CommonApiBase : CommonUtilBase
{
	/// <summary>
	/// UI作成
	/// </summary>
	/// <param name="resoucePath">リソース パス</param>
	/// <param name="multipleOk">複数配置OK?</param>
	/// <returns>作成したUI</returns>
	static public GameObject CreateUi(string resoucePath)
	{
		// Every string-path overload ends in the four-argument CreateUi with a null parentObj, so
		// the parent is looked up by root name there; a null root name picks the default root
		// path.
		return CreateUi(null, resoucePath, false);
	}

	static public GameObject CreateUi(string resoucePath, bool multipleOk)
	{
		return CreateUi(null, resoucePath, multipleOk);
	}
	/// <summary>
	/// UI作成
	/// </summary>
	/// <param name="uiRootName">UIRoot名(未指定ならデフォルト)</param>
	/// <param name="resoucePath">リソース パス</param>
	/// <param name="multipleOk">複数配置OK?</param>
	/// <returns>作成したUI</returns>
	static public GameObject CreateUi(string uiRootName, string resoucePath)
	{
		return CreateUi(uiRootName, resoucePath, false);
	}
	static public GameObject CreateUi(string uiRootName, string resoucePath, bool multipleOk)
	{
		// Passing null for parentObj makes the full overload resolve the parent from uiRootName.
		return CreateUi( null, uiRootName, resoucePath, multipleOk );
	}

	/// <summary>
	/// UI作成
	/// </summary>
	/// <param name="uiRootName">UIRoot名(未指定ならデフォルト)</param>
	/// <param name="resoucePath">リソース パス</param>
	/// <param name="multipleOk">複数配置OK?</param>
	/// <returns>作成したUI</returns>
	static public GameObject CreateUi(GameObject parentObj, string uiRootName, string resoucePath, bool multipleOk)
	{
		// The parent is resolved in this order: the explicit parentObj, then GameObject.Find on
		// the root name, then the first UIRoot found by FindUnityGameObject. When parentObj is
		// given, uiRootName is never read.
		GameObject parent = parentObj;
		if (parent == null)
		{
			uiRootName = uiRootName ?? "GameSystem/UI Root (2D)";
			parent = GameObject.Find(uiRootName);
		}
		//UI Rootの名前が変わったときでもUIが作れるように、一番上の階層のUIRootコンポーネントが貼られているものを探す
		if (parent == null)
		{
			parent = FindUnityGameObject<UIRoot>();
		}
		// The path must resolve to a loadable prefab, because its name is read on the next line
		// without a null check.
		UnityEngine.Object prefab = Resources.Load(resoucePath);
		// When multipleOk is false, an object already in the scene with the prefab's name is
		// reused instead of creating a second one. The Z and text steps below still run on the
		// reused object.
		GameObject uiObject = multipleOk ? null : GameObject.Find(prefab.name);
		if (uiObject == null)
		{
			// Only a new instance is renamed and reparented. Naming it exactly after the prefab
			// drops Unity's "(Clone)" suffix, so a later non-multiple call finds it by this name.
			uiObject = (GameObject)GameObject.Instantiate(prefab);
			// Local scale, position and rotation are saved before reparenting and written back
			// after it. Assigning transform.parent keeps the world transform, so without this step
			// the local values would shift relative to the new parent.
			var scale = uiObject.transform.localScale;
			var pos = uiObject.transform.localPosition;
			var angle = uiObject.transform.localEulerAngles;
			uiObject.name = prefab.name;
			uiObject.transform.parent = parent.transform;
			uiObject.transform.localScale = scale;
			uiObject.transform.localPosition = pos;
			uiObject.transform.localEulerAngles = angle;
		}

		//Z値調整
		float minZ = 0.0f;
		// minZ starts at 0, so it never rises above 0. Example: siblings at z = 0, -3 and -6 give
		// minZ = -6, and the UI is set to z = -9. A reused object is moved forward again on each
		// call.
		foreach (Transform t in parent.transform)
		{
			//対象は除外
			if (t.gameObject == uiObject ||
				t.gameObject.name == "ConnectingDialog" ||
				t.gameObject.name == "GainItemWindow") continue;

			minZ = Mathf.Min(minZ, t.localPosition.z);
		}
		{
			var pos = uiObject.transform.localPosition;
			pos.z = minZ - 3.0f;	  // 見栄えのためにちょっとだけ手前に。
			uiObject.transform.localPosition = pos;
		}

		//BJMのテキスト設定
		GameObject[] parentsChildren = UIUtil.GetUiChildList(uiObject);
		// Each UI child gets a lookup key "@<prefab name>/<child name>", for example
		// "@YesNoDialog/Title", mapped through StringTable.GetDefined. A child whose key has no
		// wording entry keeps the text from the prefab.
		foreach (var one in parentsChildren)
		{
			string key = string.Format("@{0}/{1}", prefab.name, one.name);
			key = StringTable.GetDefined(key);

			string textBjm;
			if (StringTable.WordingDataDictionary.TryGetValue(key, out textBjm))
			{
				UIUtil.SetUiChildStringValue(uiObject, one.name, textBjm);
			}
		}

		return uiObject;
	}

	/// <summary>
	/// UI作成
	/// </summary>
	/// <param name="uiRootName">UIRoot名</param>
	/// <param name="uiPrefab">あらかじめセットで取得しておいたprefab</param>
	/// <param name="multipleOk">複数配置OK?</param>
	/// <returns>作成したUI</returns>
	static public GameObject CreateUi(GameObject parentObj, GameObject uiPrefab, bool multipleOk)
	{
		// Uses the same parent resolution as the path overload, but always with the default root
		// name.
		GameObject parent = parentObj;
		if (parent == null)
		{
			string uiRootName = "GameSystem/UI Root (2D)";
			parent = GameObject.Find(uiRootName);
		}
		//UI Rootの名前が変わったときでもUIが作れるように、一番上の階層のUIRootコンポーネントが貼られているものを探す
		if (parent == null)
		{
			parent = FindUnityGameObject<UIRoot>();
		}

		// This overload differs from the path version in three ways: it does no Resources load, it
		// excludes no named siblings from the Z pass, and it does no wording-table text setup.
		GameObject uiObject = multipleOk ? null : GameObject.Find(uiPrefab.name);
		if (uiObject == null)
		{
			uiObject = GameObject.Instantiate(uiPrefab);
			var scale = uiObject.transform.localScale;
			var pos = uiObject.transform.localPosition;
			var angle = uiObject.transform.localEulerAngles;
			uiObject.name = uiPrefab.name;
			uiObject.transform.parent = parent.transform;
			uiObject.transform.localScale = scale;
			uiObject.transform.localPosition = pos;
			uiObject.transform.localEulerAngles = angle;
		}

		//Z値調整
		float minZ = 0.0f;
		// Enumerating a Transform yields plain objects here, which is why each element is cast
		// back to Transform.
		foreach (var t in parent.transform)
		{
			//対象は除外
			if ((t as Transform).gameObject == uiObject) continue;

			minZ = Mathf.Min(minZ, (t as Transform).localPosition.z);
		}
		{
			var pos = uiObject.transform.localPosition;
			pos.z = minZ - 3.0f;	  // 見栄えのためにちょっとだけ手前に。
			uiObject.transform.localPosition = pos;
		}


		return uiObject;
	}

	/// <summary>
	/// ネットワークなどに影響のないだけのPre-UIを構築します. つまりそれはキャラチュートリアルじゃない!
	/// </summary>
	static public GameObject CreatePreUI( GameObject uiPre, Transform in_parent )
	{
		// Unlike CreateUi, this does no name lookup, Z adjustment or text setup. SetParent with
		// false keeps the prefab's local position, rotation and scale relative to in_parent.
		GameObject val = GameObject.Instantiate(uiPre) as GameObject;

		val.transform.SetParent(in_parent, false);

		return val;
	}


	/// <summary>
	/// GeneralPanelControl 用UIを作成する
	/// </summary>
	/// <param name="handler">ここで指定したdelegateにUIコンポーネントのタッチイベントをフックさせる</param>
	/// <param name="path"> ResourcesフォルダからのPREFABへのパス [例]"ui/hogeUI"</param>
	/// <returns> 作成したUI </returns>
	static public GameObject CreateGeneralUi(Action<GameObject, GameObject> handler, string path)
	{
		return CreateGeneralUi(handler, null, path);
	}

	static public GameObject CreateGeneralUi(Action<GameObject, GameObject> handler, string root, string path)
	{
		// Goes through CreateUi with multipleOk false, so if an object named like the prefab
		// already exists, it is reused and its click handler is replaced.
		GameObject ui = CreateUi(root, path);

		// GeneralPanelControl is added only when the prefab lacks one. Assigning onClickAction
		// then overwrites any earlier handler.
		GeneralPanelControl panelCtrl = ui.GetComponent<GeneralPanelControl>();
		if (panelCtrl == null)
		{
			panelCtrl = ui.AddComponent<GeneralPanelControl>();
		}
		panelCtrl.onClickAction = handler;

		return ui;
	}

	//========================================================
	//	メッセージボックス
	//========================================================
	/// <summary>
	/// メッセージボックスを呼び出す
	/// </summary>
	/// <param name="message">メッセージ</param>
	/// <returns></returns>
	public static Coroutine AlertBoxStart(string message)
	{
		// The AlertBox variants pass isModal true, while MessageBoxStart without the flag passes
		// false. All of them run the task through CommonUtilBase.StartCoroutine, so a caller can
		// yield the returned Coroutine to wait until the box is dismissed.
		return CommonUtilBase.StartCoroutine(MessageBoxTask(null, message,
			true));
	}
	public static Coroutine AlertBoxStart(Action act, string message)
	{
		return CommonUtilBase.StartCoroutine(MessageBoxTask(act, message,
			true));
	}
	public static Coroutine MessageBoxStart(string message)
	{
		return CommonUtilBase.StartCoroutine(MessageBoxTask(null, message,
			false));
	}
	public static Coroutine MessageBoxStart(string message, bool isModal)
	{
		return CommonUtilBase.StartCoroutine(MessageBoxTask(null, message,
			isModal));
	}
	public static Coroutine MessageBoxStart(Action act, string title, string message, bool isModal)
	{
		return CommonUtilBase.StartCoroutine(MessageBoxTask(act, title, message,
			isModal));
	}
	public static Coroutine MessageBoxStart(Action act, string message)
	{
		return CommonUtilBase.StartCoroutine(MessageBoxTask(act, message,
			false));
	}

	/// <summary>
	/// メッセージボックスのタスク
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">メッセージ</param>
	/// <param name="isModal">true=ほかをブロックして表示、false=手前に表示するのみで他をブロックしない。</param>
	/// <returns></returns>
	public static IEnumerator MessageBoxTask
		(Action act,
		string message,
		bool isModal)
	{
		// The shorter overloads fill in the missing values: an empty title,
		// GameSystemBase.AnchorCenter as parent, a null okLabel, a null msgBgHeight and back key
		// enabled.
		return MessageBoxTask(act, string.Empty, message, isModal);
	}
	public static IEnumerator MessageBoxTask
		(Action act, string title, string message, bool isModal)
	{
		return MessageBoxTask(act, title, message, isModal,
		GameSystemBase.AnchorCenter.gameObject);
	}
	public static IEnumerator MessageBoxTask
		(Action act, string title, string message, bool isModal, GameObject parentObj)
	{
		return MessageBoxTask(act, title, message, null, isModal, parentObj, null, true);
	}

	public static IEnumerator MessageBoxTask
	(
		Action act,
		string title,
		string message,
		string okLabel,
		bool isModal,
		GameObject parentObj,
		float? msgBgHeight,
		bool backKeyEnable = true
	)
	{
		GameObject ui = null;

		// enableNGUI is read on every call, so switching it affects only dialogs opened
		// afterwards.
		if (UGUI.UIUtil.enableNGUI)
		{
			ui = MessageBox_NGUI(act, title, message, okLabel, isModal, parentObj, msgBgHeight, backKeyEnable);
		}
		else
		{
			ui = MessageBox_UGUI(act, title, message, okLabel, isModal, parentObj, msgBgHeight, backKeyEnable);
		}

		// A destroyed GameObject converts to false through Unity's bool operator. The loop
		// therefore waits one frame at a time until the dialog closes itself; this coroutine never
		// destroys it.
		while (ui)
		{
			yield return null;
		}
	}



	/// <summary>
	/// メッセージボックス	NGUI
	/// </summary>
	public static GameObject MessageBox_NGUI
	(
		Action act,
		string title,
		string message,
		string okLabel,
		bool isModal,
		GameObject parentObj,
		float? msgBgHeight,
		bool backKeyEnable = true
	)
	{
		// A parent is always set here, so the "UI Root (2D)" name passed to CreateUi is never used
		// for lookup.
		if (parentObj == null)
		{
			parentObj = GameSystemBase.AnchorCenter.gameObject;
		}
		YesNoDialogControl ctrl =
		CreateUi(parentObj, "UI Root (2D)", "ui/YesNoDialog", true).GetComponentInChildren<YesNoDialogControl>();
		// Setting buttonCount to 1 turns the yes/no dialog prefab into a single-button box.
		ctrl.buttonCount = 1;
		ctrl.message = message;
		ctrl.title = title;
		ctrl.isModal = isModal;
		ctrl.isCenteringOnStart = true;
		ctrl.BackKeyEnable = backKeyEnable;
		if (msgBgHeight != null)
		{
			ctrl.messageBgHeight = msgBgHeight.Value;
		}
		// okLabel is passed through even when null; the UGUI path instead substitutes table text
		// for a null or empty label.
		ctrl.okButtonTextOnStart = okLabel;

		// The layer is applied to the whole dialog hierarchy so every part renders on the overlay
		// UI layer.
		GameObjecExtension.SetLayerIncludeChild( ctrl.gameObject, AvabelLayerMask.inst.OVERLAY_UI );

		if (act != null)
		{
			// The wrapper ignores the dialog's result value, because an OK-only box has just one
			// outcome.
			ctrl.action = (val) =>
			{
				act();
			};
		}
		return ctrl.gameObject;
	}

	public static GameObject MessageBox_UGUI
	(
		Action act,
		string title,
		string message,
		string okLabel,
		bool isModal,
		GameObject parentObj,
		float? msgBgHeight,
		bool backKeyEnable = true
	)
	{
		// _act stays null when no callback is given, and that null is what OkDialog.Create
		// receives.
		Action<bool> _act = null;
		if (act != null)
		{
			_act = (res) =>
			{
				act();
			};
		}

		// A null or empty label is replaced with the OkUI1 table string.
		okLabel = String.IsNullOrEmpty(okLabel) ? StringTable.GetStringTable(StringTable.TableData.OkUI1) : okLabel;
		// isModal selects BackgroundType.Modal or BackgroundType.None, and the dialog always goes
		// on the Alert layer.
		OkDialog ok =
		(OkDialog)OkDialog.Create(_act, title, message, okLabel, isModal ? DialogBase.BackgroundType.Modal : DialogBase.BackgroundType.None, UGUI.UIManager.Layer.Alert);
		return ok.gameObject;
	}

	/// <summary>
	/// YesNoダイアログを呼び出す
	/// </summary>
	/// <param name="act">YesかNoが選ばれた時に呼ばれるデリゲート</param>
	/// <param name="message">メッセージ</param>
	/// <returns></returns>
	public static Coroutine YesNoDialogStart(Action<bool> act, string message)
	{
		// Overloads without labels go through the four-argument task, which supplies "Yes" and
		// "No". Overloads without isModal pass false.
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, null, message,
			false));
	}
	public static Coroutine YesNoDialogStart(Action<bool> act, string message, bool isModal)
	{
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, null, message,
			isModal));
	}
	public static Coroutine YesNoDialogStart(Action<bool> act, string title, string message)
	{
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, title, message,
			false));
	}
	public static Coroutine YesNoDialogStart(Action<bool> act, string title, string message,
				string yesLabel, string noLabel, bool isModal)
	{
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, title, message,
			yesLabel, noLabel, isModal, null));
	}
	public static Coroutine YesNoDialogStart(Action<bool> act, string title, string message,
				string yesLabel, string noLabel, bool isModal, GameObject parentObj)
	{
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, title, message,
			yesLabel, noLabel, isModal, parentObj));
	}
	public static Coroutine YesNoDialogStart(Action<bool> act, string title, string message,
		string yesLabel, string noLabel, bool isModal, GameObject parentObj, float? msgBgHeight, UIWidget.Pivot? msg_pivot)
	{
		// This is the only Start overload that forwards msg_pivot and msgBgHeight. Back key
		// handling and back key action are both on.
		return CommonUtilBase.StartCoroutine(YesNoDialogTask(act, title, message,
			yesLabel, noLabel, isModal, parentObj, msgBgHeight, msg_pivot, true, true));
	}

	public static IEnumerator YesNoDialogTask(Action<bool> act, string message)
	{
		return YesNoDialogTask(act, null, message, false);
	}
	public static IEnumerator YesNoDialogTask(Action<bool> act, string title, string message, bool isModal)
	{
		// The fixed English labels "Yes" and "No" are used whenever the caller gives none.
		return YesNoDialogTask(act, title, message,
		"Yes", "No", isModal, null);
	}
	public static IEnumerator YesNoDialogTask(Action<bool> act, string title, string message,
		string yesLabel, string noLabel, bool isModal, GameObject parentObj)
	{
		return YesNoDialogTask(act, title, message, yesLabel, noLabel, isModal,
		parentObj,
		null);
	}
	public static IEnumerator YesNoDialogTask(Action<bool> act, string title, string message,
		string yesLabel, string noLabel, bool isModal, GameObject parentObj, float? msgBgHeight)
	{
		// Fills the pivot with null and turns both back key flags on.
		return YesNoDialogTask(act, title, message, yesLabel, noLabel, isModal, parentObj, msgBgHeight, null, true, true);
	}

	/// <summary>
	/// YesNoダイアログのタスク
	/// </summary>
	/// <param name="message">メッセージ</param>
	/// <param name="title">タイトル</param>
	/// <returns></returns>
	public static IEnumerator YesNoDialogTask(Action<bool> act,
		string title,
		string message,
			string yesLabel, string noLabel,
			bool isModal,
			GameObject parentObj,
			float? msgBgHeight,
			UIWidget.Pivot? msg_pivot,
			bool backKeyEnable,
			bool backKeyAction = true)
	{
		GameObject ui = null;

		if (UGUI.UIUtil.enableNGUI)
		{
			ui = YesNoDialog_NGUI(act, title, message, yesLabel, noLabel, isModal, parentObj, msgBgHeight, msg_pivot, backKeyEnable, backKeyAction);
		}
		else
		{
			ui = YesNoDialog_UGUI(act, title, message, yesLabel, noLabel, isModal, parentObj, msgBgHeight, msg_pivot, backKeyEnable, backKeyAction);
		}

		// Waits for destruction the same way as the message box task.
		while (ui)
		{
			yield return null;
		}
	}

	public static GameObject YesNoDialog_NGUI(Action<bool> act,
		string title,
		string message,
			string yesLabel, string noLabel,
			bool isModal,
			GameObject parentObj,
			float? msgBgHeight,
			UIWidget.Pivot? msg_pivot,
			bool backKeyEnable,
			bool backKeyAction = true)
	{

		if (parentObj == null)
		{
			parentObj = GameSystemBase.AnchorCenter.gameObject;
		}

		// Always parented, so the root name here is ignored, as in the message box path.
		// multipleOk true lets dialogs stack.
		YesNoDialogControl ctrl =
		CommonApiBase.CreateUi(parentObj, "UI Root (2D)", "ui/YesNoDialog", true).GetComponentInChildren<YesNoDialogControl>();
		ctrl.message = message;
		// A null title becomes an empty string, while message is passed through as given.
		ctrl.title = title ?? string.Empty;
		// Unlike the message box wrapper, act receives the yes/no result directly.
		ctrl.action = act;
		ctrl.isModal = isModal;
		ctrl.isCenteringOnStart = true;
		ctrl.msgPivot = msg_pivot;
		if (msgBgHeight != null)
		{
			ctrl.messageBgHeight = msgBgHeight.Value;
		}
		ctrl.BackKeyEnable = backKeyEnable;
		ctrl.BackKeyAction = backKeyAction;

		// ボタンの表示前にラベルをセットして、中央寄りがおかしくならないようにする.
		ctrl.SetButtonText(yesLabel, noLabel);
		ctrl.UpdateButtonPosition();
		// Sets the overlay layer on the whole hierarchy after the buttons are placed.
		GameObjecExtension.SetLayerIncludeChild(ctrl.gameObject, AvabelLayerMask.inst.OVERLAY_UI);

		return ctrl.gameObject;
	}

	public static GameObject YesNoDialog_UGUI(Action<bool> act,
		string title,
		string message,
			string yesLabel, string noLabel,
			bool isModal,
			GameObject parentObj,
			float? msgBgHeight,
			UIWidget.Pivot? msg_pivot,
			bool backKeyEnable,
			bool backKeyAction = true)
	{
		// The UGUI path maps isModal to the background type and always uses the Alert layer.
		YesNoDialog ret = (YesNoDialog)YesNoDialog.Create(act, title, message, yesLabel, noLabel, isModal ? DialogBase.BackgroundType.Modal : DialogBase.BackgroundType.None, UGUI.UIManager.Layer.Alert);
		return ret.gameObject;
	}

	/// <summary>
	/// テキスト入力ダイアログを呼び出す
	/// </summary>
	/// <param name="act">OK/CANCELが選ばれた時に呼ばれるデリゲート</param>
	/// <param name="message">メッセージ</param>
	/// <param name="text">初期テキスト</param>
	/// <returns></returns>
	public static Coroutine InputTextStart(Action<string> act, string message, string text)
	{
		return CommonUtilBase.StartCoroutine(InputTextTask(act, message, text
			));
	}


	/// <summary>
	/// 文字入力ダイアログのタスク
	/// </summary>
	/// <param name="message">メッセージ</param>
	/// <param name="title">タイトル</param>
	/// <param name="text">初期テキスト</param>
	/// <returns></returns>
	public static IEnumerator InputTextTask(Action<string> act, string message, string text)
	{
		// multipleOk is false here, so an InputTextBox already in the scene is reused and its
		// fields are overwritten. The title is always cleared.
		TextInputControl ctrl =
		CreateUi("UI Root (2D)", "ui/InputTextBox").GetComponentInChildren<TextInputControl>();
		ctrl.message = message;
		ctrl.title = string.Empty;
		ctrl.action = act;
		ctrl.inputText = text;

		// OKかキャンセルが押されて消えるまで
		while (ctrl)
		{
			// ctrl is a component and turns false once its object is destroyed, which ends the
			// wait.
			yield return null;
		}

	}

	/// <summary>
	/// テキスト入力ダイアログを呼び出す
	/// </summary>
	/// <param name="act">OK/CANCELが選ばれた時に呼ばれるデリゲート</param>
	/// <param name="message">メッセージ</param>
	/// <param name="text">初期テキスト</param>
	/// <returns></returns>
	public static Coroutine InputDialogStart(
		Action<bool, string> act,
		string title,
		string message,
		string okLabel,
		string cancelLabel,
		int inputMaxChars,
		string initSelVal,
		UIInput.KeyboardType keyboardType,
		float? msgBgHeight,
		GameObject parent = null
		)
	{
		// parent defaults to null, so CreateUi falls back to looking up the root by name.
		return CommonUtilBase.StartCoroutine(
			InputDialogTask(act, title, message, okLabel, cancelLabel, inputMaxChars, initSelVal, keyboardType, msgBgHeight, parent));
	}

	public static IEnumerator InputDialogTask(
		Action<bool, string> act,
		string title,
		string message,
		string okLabel,
		string cancelLabel,
		int inputMaxChars,
		string initSelVal,
		UIInput.KeyboardType keyboardType,
		float? msgBgHeight,
		GameObject parent)
	{
		// With multipleOk false, an existing InputDialog is reused. When parent is non-null, the
		// root name is not used.
		InputDialogControl ctrl =
		 CreateUi(parent, "UI Root (2D)", "ui/InputDialog", false).GetComponentInChildren<InputDialogControl>();

		ctrl.action = act;
		ctrl.title = title;
		ctrl.message = message;
		if (msgBgHeight != null)
		{
			ctrl.messageBgHeight = msgBgHeight.Value;
		}
		ctrl.inputMaxChars = inputMaxChars;
		ctrl.inputText = initSelVal;
		ctrl.inputKeyboardType = keyboardType;
		// Button labels are set after the other fields, so the dialog already holds its text and
		// limits when the labels are applied.
		ctrl.SetButtonText(okLabel, cancelLabel);
		// OKかキャンセルが押されて消えるまで
		while (ctrl)
		{
			yield return null;
		}


	}


	/// <summary>
	/// 配列配列指定して、objectをDeleteする
	/// １フレームくっつけているとビジーの表示が残ってしまう為実装
	/// </summary>
	/// 引数：
	///			UIObject				：	オブジェクト複数を格納した配列
	/// 返却値：
	///			なし
	/// 
	private static List<GameObject> DeleteUIList = new List<GameObject>();
	/// <summary>
	/// Queued objects stay alive until AllDeleteUIObject runs. Nothing prevents the same object
	/// from being added twice.
	/// </summary>
	static public void AddDeleteUIObject(GameObject UIObject)
	{
		DeleteUIList.Add(UIObject);
	}

	/// <summary>
	/// 配列指定して、objectをDeleteする
	/// ３フレームくっつけているとビジーの表示が残ってしまう為実装
	/// </summary>
	/// 引数：
	///			UIObject				：	オブジェクト複数を格納した配列
	/// 返却値：
	///			なし
	/// 
	static public void AllDeleteUIObject()
	{
		// Each entry is passed to Destroy and its slot is nulled. The list is then trimmed and
		// cleared, so the next batch starts empty. Unity carries out Destroy at the end of the
		// current frame, not immediately.
		for (int i = 0; i < DeleteUIList.Count; i++)
		{
			GameObject.Destroy(DeleteUIList[i].gameObject);
			GameObject.Destroy(DeleteUIList[i]);
			DeleteUIList[i] = null;
		}
		DeleteUIList.TrimExcess();
		DeleteUIList.Clear();
	}



	/// <summary>
	/// UISpriteの色・スプライト名を更新
	/// </summary>
	/// <param name="sprite">対象のスプライト</param>
	/// <param name="is_selected">選択状態かどうか</param>
	static public void ChangeBarColor(UISprite sprite, bool is_selected)
	{
		// Unselected bars use the black frame with a plain white tint. Selected bars use the white
		// frame tinted green at alpha 0x80, which is 128 of 255, about half opacity.
		string sprite_name = "windowFrameBlack";
		Color color = Color.white;

		if (is_selected)
		{
			sprite_name = "windowFrameWhite";
			color = new Color32(0x54, 0xff, 0x00, 0x80);
		}

		sprite.spriteName = sprite_name;
		sprite.color = color;
	}

	public static void SetLayer(Transform transform, int layer)
	{
		// Sets the layer on this transform first, then on every descendant depth-first, walking
		// children from the last index down.
		transform.gameObject.layer = layer;
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			SetLayer(transform.GetChild(i), layer);
		}
	}

	public static void DoActionRecursivelyChildren(System.Action<Transform> action, Transform transform)
	{
		// Visits descendants only, not the starting transform. Each child is handled before its
		// own subtree, and siblings are taken from the last index down.
		for (int i = transform.childCount - 1; i >= 0; --i)
		{
			Transform child = transform.GetChild(i);
			action(child);
			DoActionRecursivelyChildren(action, child);
		}
	}

	public static void DoActionRecursivelyParent(System.Action<Transform> action, Transform transform)
	{
		// Visits each ancestor from the nearest parent up to the scene root, but not the transform
		// itself. It stops as soon as parent is null.
		Transform parent = transform.parent;
		if (parent == null) return;
		action(parent);
		DoActionRecursivelyParent(action, parent);
	}

	// API応答用の改行の扱いを補正する
	static public string GetWebAPIResponseText(string text)
	{
		//文字コードが問題見たい
		string replaceText = text.Replace("\\", "%");

		// \\n とかって帰ってくるので、それを%0a%0dに読み替え
		string retTxt = Uri.UnescapeDataString(replaceText);

		// Unityのタグとかと被りにくいように(br)が帰ってくるので、改めて改行テキストに読み替え
		return retTxt.Replace("(br)", "\n");
	}
}


/// <summary>
/// プレイヤー情報
/// </summary>
public struct PlayerInfo
{
	/// <summary>
	/// この時点でゲームとして意味のある情報を持っている関数
	///ゲームの内容としてボーダーが不明瞭なところがあるように感じる. native -> GameUtilで処理をしろでよろしく
	/// </summary>
	/// <param name="loginCharaInfo">ログインしてくるときに</param>
	/// <returns></returns>
	public void SetInfo(ChrListResponsePacket.LoginCharacterInfo loginCharaInfo)
	{
		// Fills the identity and progress fields from the login list. A null inFieldNo becomes map
		// 0. PlayerInfo is a struct, so calling SetInfo on a copy (for example one read from a
		// list element or property) leaves the stored value unchanged.
		PlayerNo = loginCharaInfo.inCharaNo;
		JobNo = loginCharaInfo.inJobNo;
		CountryNumber = loginCharaInfo.inCountryNo;
		Lv = loginCharaInfo.inLv;
		mapNo = loginCharaInfo.inFieldNo ?? 0;
	}
	/// <param name="charaAvatar2Info"></param>
	public void SetInfo(ChrAvatar2ResponsePacket charaAvatar2Info)
	{
		// Fills the name, appearance and equipment fields. These are separate from the ones set by
		// the login overload, so the two overloads can run in either order without overwriting
		// each other.
		CharaName = charaAvatar2Info.inName;
		SexNo = charaAvatar2Info.inSex_no;
		Face = charaAvatar2Info.inFace_no;
		HairStyle = charaAvatar2Info.inHair_no;
		HairColor = charaAvatar2Info.inHair_color_no;
		BodyColor = charaAvatar2Info.inBody_color_no;
		EquipTop = charaAvatar2Info.inTops_no;
		EquipBottom = charaAvatar2Info.inBottoms_no;
		EquipWeapon1 = charaAvatar2Info.inRightweapon_no;
		EquipWeapon2 = charaAvatar2Info.inLeftweapon_no;
        EquipCap    = charaAvatar2Info.inHead_no;

        // アバターモード時のアバターNO
        avatarHead_no = charaAvatar2Info.avatarHead_no;
		// The avatar-mode numbers are copied separately from the equip fields above, so both sets
		// are kept side by side.
		avatarTops_no = charaAvatar2Info.avatarTops_no;
		avatarBottoms_no = charaAvatar2Info.avatarBottoms_no;
		avatarRightweapon_no = charaAvatar2Info.avatarRightweapon_no;
        avatarLeftweapon_no  = charaAvatar2Info.avatarLeftweapon_no;
        avatarAccessoryA_no  = charaAvatar2Info.avatarAccessoryA_no;
        avatarAccessoryB_no  = charaAvatar2Info.avatarAccessoryB_no;
        avatarAccessoryC_no  = charaAvatar2Info.avatarAccessoryC_no;
        avatarAccessoryD_no  = charaAvatar2Info.avatarAccessoryD_no;
	}

	/// <summary>
	/// PlayerNo, JobNo, CountryNumber and Lv are written only by the login-packet overload.
	/// </summary>
	public int PlayerNo;
	public byte JobNo;
	public byte CountryNumber;
	public short Lv;

	/// <summary>
	/// From CharaName through EquipCap, fields are written only by the ChrAvatar2ResponsePacket
	/// overload.
	/// </summary>
	public string CharaName;
	public int SexNo;
	public int Face;
	public int HairStyle;
	public int EquipTop;
	public int EquipBottom;
	public int HairColor;
	public int BodyColor;
	public int EquipWeapon1;
	public int EquipWeapon2;
    public int EquipCap;

    /// <summary>
    /// Set to 0 when the login packet carries no field number.
    /// </summary>
    public int mapNo;

	// アバター
	public int avatarHead_no;
	public int avatarTops_no;
	public int avatarBottoms_no;
	public int avatarRightweapon_no;
	public int avatarLeftweapon_no;
	public int avatarAccessoryA_no;
	public int avatarAccessoryB_no;
	public int avatarAccessoryC_no;
	public int avatarAccessoryD_no;


}

/// <summary>
/// 座席のNo,,,.
/// ないあひゅーまんすたっっくわ...
/// </summary>
public partial struct SeatNo
{
	/// <summary>
	/// Wraps an int that converts implicitly in both directions. ++ and -- return new values
	/// without range checks; for example, SeatNo s = 3; s++ leaves s at 4.
	/// </summary>
	private int seatNo;

	private SeatNo(int no)
	{
		seatNo = no;
	}

	public static implicit operator int(SeatNo inst)
	{
		return inst.seatNo;
	}

	/// <summary>
	/// The constructor is private, so this conversion is how outside code builds a SeatNo. A
	/// default SeatNo holds 0.
	/// </summary>
	public static implicit operator SeatNo(int inst)
	{
		return new SeatNo(inst);
	}

	public static SeatNo operator ++(SeatNo inst)
	{
		SeatNo a = new SeatNo(inst.seatNo + 1);
		return a;
	}

	public static SeatNo operator --(SeatNo inst)
	{
		SeatNo a = new SeatNo(inst.seatNo - 1);
		return a;
	}

	public override string ToString()
	{
		return seatNo.ToString();
	}
}

public struct WvWFieldInfo
{
	public int field_no;
	public int field_pc_num;
	public int[] force_no;
	public int[] force_pc_num;
	public int force_num;

	/// <summary>
	/// 勢力所属人数
	/// </summary>
	public int GetForcePcNum(int force_type)
	{
		// Takes the first force_no entry equal to force_type, and reads force_pc_num only when
		// that index is below force_num. Example: force_no {2, 5, 7}, force_num 2 and force_type 7
		// give idx 2, which is not below 2, so the result is 0. A null force_no makes
		// Array.FindIndex throw ArgumentNullException.
		int idx = System.Array.FindIndex(force_no, no => no == force_type);
		if (idx >= 0 && idx < force_num)
		{
			return force_pc_num[idx];
		}
		return 0;
	}
}

public struct WvWFieldOBj
{
	public int id;
	public int damege;
	public int field_no;
	public int mhp;

	public override string ToString()
	{
		// Ends with a newline so the strings for several objects can be joined into a readable
		// list.
		return string.Format("id:{0} field_no:{1} damege:{2} mhp:{3}\n", id, field_no, damege, mhp);
	}
}

/// <summary>
/// 中央にあるギミックの詳細情報
/// </summary>
public struct WvWObjectMenuInfo
{
	public WvWForceInfo[] force_infoS;
	public DateTime occupy_start_time;
	public bool is_dead;
	public int mhp;
	public int hp;
	public int add_mhp;
	public int add_def;
	public int add_mdef;
	public int lv1_summon_crystal_stock;
	public int lv2_summon_crystal_stock;
	public int lv3_summon_crystal_stock;
	public DateTime charge_time;
	public int add_defmdef_lv;
	public int lv1_add_defmdef_stock;
	public int lv2_add_defmdef_stock;
	public int lv3_add_defmdef_stock;
	public override string ToString()
	{
		// Builds debug text that lists each force as team<no>(total,today), followed by the
		// remaining fields. force_infoS must be non-null because its Length is read.
		string s = string.Empty;
		s += "score(";
		for (int i = 0; i < force_infoS.Length; i++)
		{
			s += string.Format("team{0}({1},{2}) ", force_infoS[i].force_no, force_infoS[i].total_score, force_infoS[i].today_score);
		}
		s += ")\n";
		s += string.Format("occupy_start_time:{0}\nis_dead:{1} mhp:{2} hp:{3} add_mhp:{4} add_def:{5} add_mdef:{6}\nlv1_stock:{7} lv2_stock:{8} lv3_stock:{9}\ncharge_time:{10}\nadd_defmdef_lv:{11} lv1_add_defmdef_stock:{12} lv2_add_defmdef_stock:{13} lv3_add_defmdef_stock:{14}\n",
			occupy_start_time, is_dead, mhp, hp, add_mhp, add_def, add_mdef, lv1_summon_crystal_stock, lv2_summon_crystal_stock, lv3_summon_crystal_stock, charge_time, add_defmdef_lv, lv1_add_defmdef_stock, lv2_add_defmdef_stock, lv3_add_defmdef_stock);
		return s;
	}
}

public struct MissionTotalRankingSingle
{
	public int character_no;
	public int job_no;
	public int level;
	public string name;

	public int clear_time_ms;
	/// <summary>
	/// Returns clear_time_ms as is; no conversion is applied.
	/// </summary>
	public int time_score { get { return clear_time_ms; } }// run.

}

public struct MissionTotalRankingGuild
{
	public int guild_no;
	public string name;
	public int clear_time_ms;
	public int time_score { get { return clear_time_ms; } }// run.
}

public struct MissionTotalRankingParty
{
	public Info[] memberS;
	public int clear_time_ms;
	/// <summary>
	/// Returns clear_time_ms as is, with no conversion.
	/// </summary>
	public int time_score_sec { get { return clear_time_ms; } }	//run.

	public struct Info
	{
		public int character_no;
		public int job_no;
		public int level;
		public string name;
	}
}

//クリア済みのインスタンスダンジョン情報
public struct MissionClearInfo
{
	public int mission_no;
	public int best_clear_time_ms;
	/// <summary>
	/// Returns best_clear_time_ms as is, with no conversion.
	/// </summary>
	public int best_time_score_sec { get { return best_clear_time_ms; } }
}

//クリア済みのインスタンスダンジョン情報
public struct DungeonClearInfo
{
	public int mission_no;
	public int best_clear_time_ms;
	public int best_time_score_sec { get { return best_clear_time_ms; } }
}

public struct MissionBestRankingInfo
{
	public int mission_no;
	public int best_clear_time_ms;
	public int best_time_score_sec { get { return best_clear_time_ms; } }
}

/// <summary>
/// ギルドスタイル使用可能情報
/// </summary>
public struct GuildStyleEnableInfo
{
	public int style_no;
	public DateTime rest_time;
	public bool isCancel;

	/// <summary>
	/// 残り日数
	/// </summary>
	public int RestDay
	{
		get
		{
			int restDay = 0;
			// Measured against local DateTime.Now. For a rest_time 30 hours ahead, Days is 1. For
			// 5 hours ahead, Days is 0 but Ticks is positive, so the result is 1. For two days in
			// the past, the result is -2.
			TimeSpan TimeRest = rest_time - DateTime.Now;
			restDay = TimeRest.Days;
			if (restDay <= 0 && TimeRest.Ticks > 0)
			{		// ２４時間以内の場合は、日数が０になってしまうので残り時間ありの場合は１日扱いにする
				restDay = 1;
			}
			return restDay;
		}
	}

}

/// <summary>
/// クエスト受諾情報
/// </summary>
public struct QuestAcceptInfo
{
	public int quest_id;
	public int mob1_defeat;
	public int mob2_defeat;
	public int mob3_defeat;
	public DateTime enable_time;
	public bool clear_reserve;
	public int world_item1_total_col;
	public int world_item2_total_col;
	public int world_item3_total_col;
	public bool world_clear;
	public bool accept_reserve;

	public QuestWorldAcceptInfo world_accept_info;		//ワールドクエスト進行度
	public QuestWorldServerStatusInfo world_server_info;		//ワールドクエストサーバー進行度
	public int graid_quest_progress;                    // big quest progress

	/// <summary>
	/// クエスト使用可能 (現在時刻開始指定クエストの場合のみ現在が指定時刻後化)
	/// </summary>
	public bool isEnableQuest
	{
		get
		{
			bool isEnable = true;
			// Zero Ticks, which is what a default DateTime has, means no start time, and the quest
			// counts as enabled. Otherwise the result is true only while enable_time is later than
			// DateTime.Now.
			if (enable_time.Ticks > 0)
			{
				isEnable = DateTime.Compare(enable_time, System.DateTime.Now) > 0;
			}
			return isEnable;
		}
	}

	/// <summary>
	/// クエスト使用可能によって比較する(時間補正のため)
	/// </summary>
	/// <param name="compareTime"></param>
	/// <returns>使用可能かどうか</returns>
	public bool IsEnableQuest(DateTime compareTime)
	{
		// Applies the same rule as isEnableQuest, but against a time the caller supplies instead
		// of DateTime.Now.
		if (enable_time.Ticks <= 0)
			return true;

		return System.DateTime.Compare(enable_time, compareTime) > 0;
	}
}

/// <summary>
/// mail に関する情報 の為の 組だよ.
/// </summary>
public struct MailInfo
{
	public MailGroup group;
	public long mail_no;
	public string title;
	public string player_name;
	public int player_no;
	public string messsage;
	public bool protected_flg;
	public int appended_item_no;
	public int appended_item_count;
	public bool is_already_read;
	public DateTime create_time;
	public int src_append_item_no;
	public bool multi_post_flg;
	public bool is_conserve;		//一定期間保存中か
	public bool is_failed;
	public bool isConverseAttachmentMail; // サーバーからの返却値が両

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="group">メールグループ</param>
	/// <param name="mailNo">メールNo</param>
	/// <param name="title">タイトル</param>
	/// <param name="playerName">プレイヤー名</param>
	/// <param name="playerNo">プレイヤーNo</param>
	/// <param name="message">メッセージ本文</param>
	/// <param name="protectedFlg">保護フラグ</param>
	/// <param name="appendedItemNo">添付アイテムNo</param>	
	/// <param name="appendedItemCount">添付アイテム数</param>
	/// <param name="already">既読</param>
	/// <param name="createTime">作成時刻</param>
	/// <param name="srcAppendItemNo">添付アイテムNo(替え玉対応前のItem)</param>
	/// <param name="multiPostFlg">複数送信か?</param>
	/// <param name="isConserve">一定期間保存中か?</param>
	/// <param name="isFailed">保存失敗か?</param>
	/// <param name="isConserveSendMulti">サーバーからの返却値が両</param>

	public MailInfo(MailGroup group, long mailNo, string title, string playerName, int playerNo,
		string message, bool protectedFlg, int appendedItemNo, int appendedItemCount, bool already,
		DateTime createTime, int srcAppendItemNo, bool multiPostFlg, bool isConserve, bool isFailed, bool isConserveSendMulti = false)
	{
		// Copies each argument into its field. isConserveSendMulti defaults to false and is stored
		// in isConverseAttachmentMail.
		this.group = group;
		mail_no = mailNo;
		this.title = title;
		player_name = playerName;
		player_no = playerNo;
		this.messsage = message;
		protected_flg = protectedFlg;
		appended_item_no = appendedItemNo;
		appended_item_count = appendedItemCount;
		is_already_read = already;
		create_time = createTime;
		src_append_item_no = srcAppendItemNo;
		multi_post_flg = multiPostFlg;
		is_conserve = isConserve;
		is_failed = isFailed;
		isConverseAttachmentMail = isConserveSendMulti;
	}
}

/// <summary>
/// 最小限のアイテム情報／アイテムUID,アイテム数
/// </summary>
public struct MinimumItemInfo
{
	public long item_uid;
	public int item_no;
	public int item_amount;


	// 鞄整理用の特別なコンストラクタ
	public MinimumItemInfo(int item_no, int item_amount)
	{
		// This constructor sets item_uid to 0, so only the item number and amount are carried.
		this.item_uid = 0;
		this.item_no = item_no;
		this.item_amount = item_amount;
	}
}
/// <summary>
/// アイテムNoとアイテム数
/// </summary>
public struct AmountItemInfo
{
	public int item_no;
	public int item_amount;

	public AmountItemInfo(int item_no, int item_amount)
	{
		// Stores the item number and amount exactly as given, with no validation.
		this.item_no = item_no;
		this.item_amount = item_amount;
	}
}

/// <summary>
/// アイテムUIDと個数
/// </summary>
public struct AmountStackInfo
{
	public long item_uid;
	public int item_amount;

	public AmountStackInfo(long item_uid, int item_amount)
	{
		// Stores the uid and amount exactly as given, with no validation.
		this.item_uid = item_uid;
		this.item_amount = item_amount;
	}
}
