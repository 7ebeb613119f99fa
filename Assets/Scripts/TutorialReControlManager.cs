/*
 * Runs a scripted tutorial step as one coroutine started from Start. Awake creates the text list,
 * Start fills it, and then the coroutine reads from it. The coroutine loops a selection panel and
 * shows one paged message per choice until NEXT is picked, which also saves tutorial progress. It
 * then grants potions from the server, registers matching bag items as shortcuts, and asks a
 * yes/no question. On yes it spawns a monster and sets battle progress, then destroys its own
 * GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialReControlManager : MonoBehaviour {

	////////////////////////////////////////////////////////////////////////////////////////////////
	private readonly int POTION_NO = 1010001;
	/// <summary>
	/// Quantity requested in the grant call.
	/// </summary>
	private readonly int POTION_NUM = 5;

	////////////////////////////////////////////////////////////////////////////////////////////////

	// メッセージ文リスト.
	private List<string> m_TextList = null;

	////////////////////////////////////////////////////////////////////////////////////////////////
	// Awake is called when the script instance is being loaded.
	private void Awake() {

		// メッセージ文リスト作成.
		m_TextList = new List<string>();
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// Use this for initialization.
	private void Start() {

		// 取得.
		GetTextList();

		// コルーチンの起動.
		StartCoroutine( StartTask() );
	}
	
	////////////////////////////////////////////////////////////////////////////////////////////////
	// Update is called once per frame.
	private void Update () {
	
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// メッセージ文を取得する.
	private void GetTextList() {

		// 「移動タップ」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_MOVE_POINT").text);
		// 「基本操作、移動をマスター」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_MOVE_MASTER").text);
		// 「ショートカット」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_SHORTCUT").text);
		// 「ショートカットターン中の文１」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_SHORTCUT_POPMOB_EFFECT_01").text);
		// 「ショートカットターン中の文２」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_SHORTCUT_POPMOB_EFFECT_02").text);
		// 「はい部分」テキスト取得.
		m_TextList.Add(GlobalResources.GLOBAL_RESOURCES.tutorialTextData.find("RECONTROL_YES").text);
	}

	////////////////////////////////////////////////////////////////////////////////////////////////
	// コルーチンタスク.
	private IEnumerator StartTask() {

		// Cleared only by the NEXT case, so the selection panel reappears after every other
		// choice.
		bool isSelect = true;

		////////////////////////////////////////////////////
		// 操作選択.
		while (isSelect) {
			// 操作選択ボタン.
			GameObject selectBtn = CommonApiBase.CreateUi("UI_PF_SELECT", "Tutorial/UI_PF_SELECT");
			// Stays null if the key matches no case, and a null window makes the wait at the end
			// of the loop pass at once.
			TutorialPagedMessageWindow messageWindow = null;

			// 選択待ち.
			while (selectBtn.activeSelf)
				yield return null;

			// Read only after the panel has deactivated itself, which TutorialSelectWindow does
			// only on a recognized button click.
			TutorialSelectWindow.ButtonKind key = selectBtn.GetComponent<TutorialSelectWindow>().m_ButtoKind;

			// Maps choices to text indices in GetTextList order: MOVE→0, ATTACK→1, SHORTCUT→2,
			// NEXT→3.
			switch (key) {
			case TutorialSelectWindow.ButtonKind.MOVE:
				messageWindow = TutorialPagedMessageWindow.Create();
				messageWindow.SetMessage(m_TextList[0]);
				break;
			case TutorialSelectWindow.ButtonKind.ATTACK:
				messageWindow = TutorialPagedMessageWindow.Create();
				messageWindow.SetMessage(m_TextList[1]);
				break;
			case TutorialSelectWindow.ButtonKind.SHORTCUT:
				messageWindow = TutorialPagedMessageWindow.Create();
				messageWindow.SetMessage(m_TextList[2]);
				break;
			// Ends the loop, but its message is still shown and waited on below before moving on.
			case TutorialSelectWindow.ButtonKind.NEXT:
				// 次へ.
				isSelect = false;
				messageWindow = TutorialPagedMessageWindow.Create();
				messageWindow.SetMessage(m_TextList[3]);

				// チュートリアル進捗保存.
				TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.BATTLE_TUTORIAL;
				TutorialManager.inst.SaveProgress();
				break;
			}

			// 操作選択ボタンを削除する.
			Destroy(selectBtn);

			// A destroyed Unity object compares as false, so this waits until the message window
			// destroys itself.
			while (messageWindow)
				yield return null;
		}

		////////////////////////////////////////////////////
		// アイテム付与.
		ServerApiResult apiResult = ServerApiResult.NONE;
		// Repeats the server call while the callback leaves the result at NONE.
		while (apiResult == ServerApiResult.NONE) {
			yield return CommonApi.CallTutorialSpecialGetItemStart((res) => { apiResult = res; }, POTION_NO, POTION_NUM);
		}

		// ショートカット登録.
		yield return CommonApi.GetInventoryItemListStart((inventory) => {
			// Every bag entry with POTION_NO is registered, each saved with index 0 and keyed by
			// its unique number.
			for (int i = 0; i < inventory.inBag.Length; i++) {
				if (inventory.inBag[i].itemNo != POTION_NO)
					continue;
				ItemShortcutData itemData = new ItemShortcutData(inventory.inBag[i].itemUniqueNo);
				ShortCutManager.m_inst.ItemInfoCreate(inventory, inventory.inBag[i].itemUniqueNo, ref itemData);
				ShortCutManager.m_inst.ShortcutSave<ItemShortcutData>(itemData, ShortcutKind.Item, 0, inventory.inBag[i].itemUniqueNo.ToString());
				ShortCutManager.m_inst.ShortCutButtonUpdate();
			}
		});

		////////////////////////////////////////////////////
		// 「次へ」ボタン.
		GameObject yesNoObj = CommonApiBase.CreateUi("UI_PF_YES_NO", "Tutorial/UI_PF_YES_NO");
		// The YesNoWindow component is added at runtime rather than taken from the prefab.
		YesNoWindow actYesNo = yesNoObj.AddComponent<YesNoWindow>();
		actYesNo.SetText("TUTORIAL_NEXT_TEXT", "TUTORIAL_NEXT_TEXT_1");
		while (yesNoObj.activeSelf)
			yield return null;

		// The result is read before DestroyImmediate removes the component that holds it.
		bool isBattle = actYesNo.m_result;
		// 次へボタンを消す.
		DestroyImmediate(yesNoObj);

		// Created before the branch so both outcomes share the wait at the end.
		TutorialPagedMessageWindow resultWindow = TutorialPagedMessageWindow.Create();
		if (isBattle) {
			resultWindow.SetMessage(m_TextList[4]);

			// モンスター出現.
			apiResult = ServerApiResult.NONE;
			// Same retry-while-NONE pattern as the item grant; the monster is placed on the z axis
			// at the configured distance.
			while (apiResult == ServerApiResult.NONE) {
				yield return CommonApi.CallTutorialSpecialPopMobStart(
					(res) => { apiResult = res; },
					TutorialManager.inst.TUTORIAL_NORMAL_MONSTER,
					TutorialManager.inst.TUTORIAL_MONSTER_LEVEL,
					new Vector3(0, 0, TutorialManager.inst.TUTORIAL_MONSTER_DISTANCE));
			}

			// バトル開始.
			TutorialManager.inst.m_Progress = TutorialManager.TutorialProgress.BATTLE;
		} else {
			// Index 5 holds the "yes" text.
			resultWindow.SetMessage(m_TextList[5]);
		}

		while (resultWindow)
			yield return null;

		// 破棄.
		Destroy(gameObject);
	}
}
