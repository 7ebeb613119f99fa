/*
 * Shows a pop-up list of fixed chat phrases for the world or map channel and sends the chosen one
 * to chat after a confirmation. Awake builds one phrase dictionary per kind from the string table
 * and wires page changes to Update_Bar. Start shows a one-time guide message, creates a pool of
 * ten reusable bars and fills them for the current page. Clicks go through OnClickTask, which
 * toggles the kind, selects a bar, closes the window, or confirms and sends the selected bar's
 * word index. Delete restores the main UI and game input, then destroys the window.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class WvWFixedChatSelectWindow : UiPanelControl
{
	//--------------------------------------------
	// 変数
	//--------------------------------------------

	// ラベル
	[SerializeField] UILabel m_TitleLabel;
	[SerializeField] UILabel m_OKButtonLabel;
	[SerializeField] UILabel m_CloseButtonLabel;
	[SerializeField] UILabel m_SelectButtonLabel;

	// スクロールバー
	[SerializeField] ScrollBarPanel m_BarScrollPanel;

	[SerializeField] BarPageControl m_BarPageCtrl;

	private List<WvWFixedChatSelectBar> m_BarList;

	/// <summary>
	/// The highlighted bar whose WordIndex is sent on OK; SelectBar_Set keeps exactly this bar in
	/// the select color.
	/// </summary>
	private WvWFixedChatSelectBar m_SelectBar;
	/// <summary>
	/// Starts as MAP because that is the enum's zero value.
	/// </summary>
	private SELECT_KIND m_SelectKind;

	/// <summary>
	/// Phrase number (the numeric suffix of the string-table key) mapped to its text.
	/// </summary>
	private CompactDictionary<int, string> m_WordDicWorld;
	private CompactDictionary<int, string> m_WordDicMap;

	/// <summary>
	/// Set for the whole of OnClickTask so that clicks and the back key are ignored while a
	/// confirmation dialog is awaited.
	/// </summary>
	private bool m_IsClickDisable;

	public enum SELECT_KIND
	{
		MAP = 0,
		WORLD,
	}


	//=============================================================================
	// 関数
	//=============================================================================

	public static WvWFixedChatSelectWindow Create()
	{
		var window = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, ResourcePath.WVW_FIXED_CHAT_SELECT_WINDOW).GetComponent<WvWFixedChatSelectWindow>();
		return window;
	}

	protected override void Awake()
	{
		base.Awake();

		// 全体チャット＋表示
		UIManager.MainUIVisible = false;

		// テキスト取得
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_TITLE);

		m_WordDicWorld = GetWordDictionary("WORLD_"); 
		m_WordDicMap = GetWordDictionary("MAP_");

		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_OK);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_CLOSE);
		m_SelectButtonLabel.text = GetStringSelectKind();

		m_BarList = new List<WvWFixedChatSelectBar>();

		// バーページ処理
		m_BarPageCtrl.NowPage = 1;
		// Each page change rebuilds the bar contents for the new page.
		m_BarPageCtrl.UpdateFunc = (page) =>
		{
			Update_Bar();
		};

	}
	//---------------------------------------------------------------------
	// バーを消す
	//---------------------------------------------------------------------
	private void Delete()
	{
		UIManager.MainUIVisible = true;

		// 操作可能にする
		SceneManager.invalidGamePlay = false;
		m_BarScrollPanel.AllBarDestroy();
		m_BarList = null;

		// ウィンドウ削除
		UnityEngine.Object.Destroy(this.gameObject);
	}

	//---------------------------------------------------------------------
	// コルーチン
	// 描画がはじまる前には起動します
	//---------------------------------------------------------------------
	IEnumerator Start()
	{
		var targetPos = this.gameObject.transform.localPosition;
		var sourcePos = targetPos;
		// The window is moved 5000 units to the right so it stays out of view until the bars are
		// filled; it goes back to targetPos at the end.
		sourcePos.x += 5000;
		this.gameObject.transform.localPosition = sourcePos;

		var temKey = Module.gwm<string>(603595993u);
		var tutorial = PlayerPrefs.GetInt(temKey);

		// An unset PlayerPrefs key reads as 0, so the guide message appears only until the value 1
		// is stored below.
		if( tutorial == 0 )
		{
			yield return CommonApiBase.MessageBoxStart(delegate() { }
			, StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_TITLE)
			, StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_MESSAGE)
			, true);
		}

		tutorial = 1;
		PlayerPrefs.SetInt(temKey, tutorial);

		// Ten bars are created once and reused for every page and kind.
		if (m_BarList.Count == 0)
		{
			// 件数分バー作成

			m_BarScrollPanel.CreateAndSetBar<WvWFixedChatSelectBar>((bar, idx) =>
			{
				bar.gameObject.name = Module.gwp<string>(19934062u);
			},
			(list) =>
					{
						m_BarList = list;
					}, 10, WvWFixedChatSelectBar.ResPath, this);
		}

		// データセット
		Update_Bar();

		this.gameObject.transform.localPosition = targetPos;
	}


	//---------------------------------------------------------------------
	// ボタン共通処理
	//---------------------------------------------------------------------
	public override void OnChildClick(GameObject component)
	{
		if (!m_IsClickDisable)
		{
			// A click that arrives while a task is running is dropped, not queued.
			StartCoroutine(OnClickTask(component));
		}
	}

	IEnumerator OnClickTask(GameObject component)
	{
		m_IsClickDisable = true;

		string strObjectName = component.name;

		if( strObjectName == "btn_Close" )
		{
			Delete();
		}
		else if( strObjectName == "btn_Select" )
		{
			if( m_SelectKind == SELECT_KIND.WORLD )
			{
				m_SelectKind = SELECT_KIND.MAP;
			}
			else
			{
				m_SelectKind = SELECT_KIND.WORLD;
			}
			// バー書き換え
			m_SelectButtonLabel.text = GetStringSelectKind();

			// Switching kind returns to page 1, because the other dictionary may have fewer pages.
			m_BarPageCtrl.NowPage = 1;

			// データ更新
			Update_Bar();
		}
		else if (strObjectName == "btn_OK")
		{
			if (m_SelectBar != null)
			{
				var pos = this.gameObject.transform.localPosition;
				var hidePos = pos;
				// The list is moved out of view while the confirmation window is shown, then moved
				// back to pos whether or not the user accepted.
				hidePos.x += 5000;
				this.gameObject.transform.localPosition = hidePos;

				bool isYes = false;

				string msg = StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_CONFIRM_WORLD);
				if (m_SelectKind == SELECT_KIND.MAP)
				{
					msg = StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_CONFIRM_MAP);
				}
				msg = msg + "[-]" + StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_CONFIRM_02);

				var confirmWindow = WvWFixedChatConfirmWindow.Create(delegate (bool res)
				{
					isYes = res;
				}, StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_CONFIRM_01), m_SelectBar.NameLabel.text, msg, StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_OK), StringTable.GetStringTable(StringTable.TableData.CANCEL));

				// Unity compares a destroyed object as equal to null, so this loop waits one frame
				// at a time until the confirmation window is gone.
				while (confirmWindow != null)
				{
					yield return null;
				}

				if (isYes)
				{
					if (m_SelectKind == SELECT_KIND.WORLD)
					{
						// The world kind passes 10 to ChatSay and the map kind passes 11, together
						// with the bar's phrase number.
						CommonApi.ChatSay(10, m_SelectBar.WordIndex);
					}
					else if (m_SelectKind == SELECT_KIND.MAP)
					{
						CommonApi.ChatSay(11, m_SelectBar.WordIndex);
					}
				}

				this.gameObject.transform.localPosition = pos;
			}
		}
		else if (strObjectName == "btn_Bar")
		{
			// バーを選択する
			WvWFixedChatSelectBar barObj = component.GetComponent<WvWFixedChatSelectBar>();
			if (barObj != null)
			{
				SelectBar_Set(barObj);
			}
		}

		m_IsClickDisable = false;
	}

	public override void OnBackKey()
	{
		// 判定中は処理できない（マウスクリックと同様)
		if (m_IsClickDisable) return;

		// ダイアログを消す系で終わる
		Delete();
	}

	//---------------------------------------------------------------------
	// バー表記更新
	//---------------------------------------------------------------------
	private void Update_Bar()
	{
		// Number of entries that earlier pages hold; for example, on page 2 with 10 bars, 10
		// entries are skipped, and entries 11 to 20 fill bars 0 to 9 with the display numbers 11
		// to 20.
		int count = (m_BarPageCtrl.NowPage - 1) * m_BarList.Count;

		CompactDictionary<int, string> dic;
		if (m_SelectKind == SELECT_KIND.WORLD)
		{
			dic = m_WordDicWorld;
		}
		else
		{
			dic = m_WordDicMap;
		}

		// The old selection is cleared first, so a page with no entries is left with nothing
		// selected.
		SelectBar_Set(null);

		for (int i = 0; i < m_BarList.Count; i++)
		{
			m_BarList[i].gameObject.SetActive(false);
		}

		int entryNo = 0;
		int barIdx = 0;
		var is_first = false;
		foreach (var item in dic.GetEnumerable())
		{
			entryNo++;
			if (entryNo <= count) continue;

			m_BarList[barIdx].SetParameter(count + barIdx + 1, item.Key, item.Value);
			m_BarList[barIdx].gameObject.SetActive(true);
			// The first bar filled on the page becomes the selection, so OK always has a target
			// when the page shows at least one entry.
			if (!is_first)
			{
				SelectBar_Set(m_BarList[barIdx]);
				is_first = true;
			}

			barIdx++;
			if (barIdx < m_BarList.Count) continue;
			break;
		}

		// The page count comes from the number of dictionary entries, not from the largest key,
		// because keys can have gaps.
		m_BarPageCtrl.CalcMaxPage(dic.Count, m_BarList.Count);

		// スクロールを先頭に
		m_BarScrollPanel.ScrollReset(false);
	}

	private CompactDictionary<int, string> GetWordDictionary(string name)
	{
		var worldItemDic = new CompactDictionary<int, string>();
		var count = 1;
		while (true)
		{
			var key = name + count;
			// Keys are tried as the prefix plus 1, 2, 3 and so on, and the loop stops at the first
			// name that is not in the enum. If WORLD_3 maps to an empty string, it is skipped, so
			// the keys become 1, 2, 4 and the loop goes on.
			if (!Enum.IsDefined(typeof(StringTable.TableData), key)) break;

			var enumKey = (StringTable.TableData)Enum.Parse(typeof(StringTable.TableData), key);
			var phrase = StringTable.GetStringTable(enumKey);

			if (phrase != string.Empty)
			{
				worldItemDic.Add(count, phrase);
			}

			count++;
		}
		return worldItemDic;
	}

	/// <summary>
	/// The button label names the kind that a click will switch to, not the kind shown now.
	/// </summary>
	private string GetStringSelectKind()
	{
		if( m_SelectKind == SELECT_KIND.WORLD )
		{
			return StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_MAP);
		}
		if (m_SelectKind == SELECT_KIND.MAP )
		{
			return StringTable.GetStringTable(StringTable.TableData.WVW_SELECT_WORLD);
		}
		return string.Empty;
	}

	/// <summary>
	/// The old bar goes back to its normal color before the new one is colored, and null clears the
	/// selection.
	/// </summary>
	private void SelectBar_Set(WvWFixedChatSelectBar bar)
	{
		if (m_SelectBar != null)
		{
			m_SelectBar.ChangeNormalColor();
		}
		m_SelectBar = bar;
		if (m_SelectBar != null)
		{
			m_SelectBar.ChangeSelectColor();
		}

	}
}
