/*
 * Shows a list of transport destinations for the current field and reports the player's choice
 * through a callback. Create instantiates the prefab and stores the callback, Awake sets the label
 * text, and the Start coroutine waits for area info, filters the field's transport entries, builds
 * one bar per remaining entry and registers the focus targets. Button clicks and the back key
 * invoke the callback with the selected entry, or with null on cancel, then destroy the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

//--------------------------------------------------
// WVO輸送ウィンドウ
//--------------------------------------------------
public class WvWObjectConsoleTransportWindow : UiPanelControl
{
	//--------------------
	// SerializeField（インスペクターから入力）
	//--------------------
	[SerializeField] private UILabel m_TitleLabel;
	[SerializeField] private UILabel m_UseButtonLabel;
	[SerializeField] private UILabel m_CancelButtonLabel;
	[SerializeField] private ScrollBarPanel m_BarScrollPanel;
	[SerializeField] private UISprite m_UseButtonSprite;
	[SerializeField] private BoxCollider m_UseButtonCol;

	//--------------------
	// フィールド
	//--------------------
	private List<WvWObjectConsoleTransportBar> m_BarList;					// バーリスト
	private WvWObjectConsoleTransportBar m_SelectBar;						// 選択バー
	private Action<WvWTransportElement> m_Result;							// 結果

	private UIFocusableComponent m_FocusCom;								// フォーカスコンポーネント

	//--------------------
	// クリエイト
	//--------------------
	public static WvWObjectConsoleTransportWindow Create(Action<WvWTransportElement> result)
	{
		// m_Result must be non-null, because every closing path invokes it without a check.
		WvWObjectConsoleTransportWindow window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "WvWObjectConsoleTransportWindow").GetComponent<WvWObjectConsoleTransportWindow>();
		window.m_Result = result;
		return window;
	}

	//--------------------
	// 起動時処理
	//--------------------
	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.HEADER_MAP_TELEPORT_CONSOLE);
		m_UseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.HEADER_MAP_TELEPORT_CONSOLE_USE);
		m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BUTTON_CANCEL);
		// Starting with an empty list lets the focus loop in Start run safely when no bars are
		// created.
		m_BarList = new List<WvWObjectConsoleTransportBar>();
	}

	//--------------------
	// 削除
	//--------------------
	private void Delete()
	{
		Destroy(gameObject);
	}

	//--------------------
	// スタート起動時処理
	//--------------------
	private IEnumerator Start()
	{
		// 領域情報取得
		WvWAreaInfo[] areaInfos = null;
		// If the callback never supplies an array, areaInfos stays null and every entry is
		// skipped, so no bars are built.
		yield return CommonApi.WvWGetAreaInfo(
			(WvWAreaInfo[] resArr) =>
			{
				areaInfos = resArr;
			}
		);
		// 条件取得
		int fieldNo = NetManager.inst.channelFieldNo;
		WvWTransportElement[] transportElemArray = GlobalResources.GLOBAL_RESOURCES.wvwTransportData.find_list(fieldNo);
		// リストを作成
		int transportCount = transportElemArray.Length;
		List<WvWTransportElement> transportList = new List<WvWTransportElement>();
		for (int i = 0; i < transportCount; ++i)
		{
			// 輸送メニューが無効ならとばす
			if (!transportElemArray[i].transport_menu_enable) continue;
			// 領域情報が取得できていない場合も一旦とばす
			if (areaInfos == null) continue;
			// 移動先フィールドが自チームだった場合もとばす
			bool isOwnField = false;
			// An entry is dropped when any area with the player's team number also has the entry's
			// destination field. For example, with team 2 and an area {force_no 2, field_no 5}, an
			// entry with trans_field 5 is skipped.
			for (int areaInfoIdx = 0; areaInfoIdx < areaInfos.Length; ++areaInfoIdx)
			{
				// チームクラスが一致しなかったらとばす
				if ((int)NetManager.inst.mainPlayer.teamType != areaInfos[areaInfoIdx].force_no) continue;
				// マップ情報フィールドが一致したらとばす
				if (transportElemArray[i].trans_field == areaInfos[areaInfoIdx].field_no) { isOwnField = true; break; }
			}
			if (isOwnField) continue;
			transportList.Add(transportElemArray[i]);
		}
		// バーリスト生成
		int barNum = transportList.Count;
		if (barNum > 0)
		{
			// The per-bar callback gets an index into transportList, since barNum bars are
			// requested. The completion callback replaces the empty m_BarList with the created
			// bars.
			m_BarScrollPanel.CreateAndSetBar<WvWObjectConsoleTransportBar>(
				(bar, idx) =>
				{
					// 名前変更
					bar.name = "Bar_" + idx;
					// パラメータ設定
					bar.SetParameter(transportList[idx]);
					// 先頭要素の場合は一旦選択状態にする
					if (idx == 0)
					{
						// Preselecting the first bar means the enabled use button always has a
						// target.
						SelectBar_Set(bar);
					}
				},
				(listComp) => m_BarList = listComp, barNum, WvWObjectConsoleTransportBar.ResPath, this
			);
			// 輸送コンソールを使用ボタンを起動
			m_UseButtonCol.enabled = true;
			m_UseButtonSprite.color = Color.white;
			m_UseButtonLabel.color = Color.white;
		}
		// 一つも要素がない場合は輸送コンソールボタンを無効
		else
		{
			m_UseButtonCol.enabled = false;
			// The grey colour with full alpha marks the button as unusable, and the disabled
			// collider blocks clicks on it.
			m_UseButtonSprite.color = new Color32(121, 121, 121, byte.MaxValue);
			m_UseButtonLabel.color = new Color32(121, 121, 121, byte.MaxValue);
		}
		// ボタンイベント追加
		m_UseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		m_CancelButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
		// フォーカスハンドラーを設定
		List<GameObject> objList = new List<GameObject>();
		foreach (WvWObjectConsoleTransportBar bar in m_BarList)
		{
			objList.Add(bar.gameObject);
		}
		objList.Add(m_UseButtonLabel.transform.parent.gameObject);
		objList.Add(m_CancelButtonLabel.transform.parent.gameObject);
		// The focus order is the bars, then the use button, then the cancel button.
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(objList.ToArray(), UIFocusableComponent.OperationMode.CANVAS_DIRECT, gameObject);
	}

	//--------------------
	// 親が子の入力を受けた際の処理
	//--------------------
	public override void OnChildClick(GameObject component)
	{
		StartCoroutine(OnClickTask(component));
	}
	private IEnumerator OnClickTask(GameObject component)
	{
		// The click is dispatched on the object's name; any other name does nothing.
		string name = component.name;
		// 戻るボタンを押した
		if (name == "BackButton")
		{
			m_Result.Invoke(null);
			Delete();
		}
		// 輸送コンソールを使用ボタンを押した
		else if (name == "UseButton")
		{
			// With no bar selected, pressing the use button leaves the window open and does not
			// invoke the callback.
			if (m_SelectBar != null)
			{
				m_Result.Invoke(m_SelectBar.TransportElem);
				Delete();
			}
		}
		// キャンセルボタンを押した
		else if (name == "CancelButton")
		{
			m_Result.Invoke(null);
			Delete();
		}
		yield break;
	}

	//--------------------
	// 戻るボタンを押した際の処理
	//--------------------
	public override void OnBackKey()
	{
		m_Result.Invoke(null);
		Delete();
	}

	//--------------------
	// 選択しているバーのセット
	//--------------------
	private void SelectBar_Set(WvWObjectConsoleTransportBar bar)
	{
		// Reselecting the current bar returns early, so its colour is not reset. Otherwise the
		// previous bar returns to its normal colour before the new one is highlighted.
		if (m_SelectBar == bar) return;
		if (m_SelectBar != null)
		{
			m_SelectBar.ChangeNormalColor();
		}
		m_SelectBar = bar;
		m_SelectBar.ChangeSelectColor();
	}
}
