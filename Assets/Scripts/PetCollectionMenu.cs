/*
 * Shows every pet collection entry as pooled bars, ten per page, with pets the server reports as
 * collected drawn normally and the rest switched to a none-style bar. Awake wires the page and
 * bar-click callbacks and hides the main UI. Start sets the labels and runs Init, which fetches
 * the collected pets, sizes the pages, creates the bars, fills them and builds focus. Page changes
 * go through UpdateBar and bar clicks through ClickBar, which runs ClickTask to show the pet model
 * and a stat-bonus description. Closing destroys the model and the panel and shows the main UI
 * again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PetCollectionMenu : UiPanelControl
{
	/// <summary>
	/// Bars per page, used for the page count, the size of the bar pool and the first data index of
	/// each page.
	/// </summary>
	private const int PAGE_BAR_MAX = 10;

	[SerializeField]
	private UILabel m_LeftTitleLabel;
	[SerializeField]
	private UILabel m_RightTitleLabel;
	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	PetViewer m_PetViewer;
	[SerializeField]
	ItemDescPanel m_PetDesc;
	[SerializeField]
	private BarPageControl m_BarPageCtrl;

	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel;

	[SerializeField]
	private GameObject m_helpBookButton;

	private HelpBookElement helpBookElement;

	/// <summary>
	/// ペットバー.
	/// </summary>
	List<PetCollectionBar> m_BarList;
	/// <summary>
	/// Keyed by pet_no; only the presence of a key decides whether a pet counts as open.
	/// </summary>
	CompactDictionary<int, PetCollectionData> m_PetOpenCollectDic;
	/// <summary>
	/// Master list in table order; its index, not pet_no, maps to bar slots.
	/// </summary>
	List<PetCollectsElement> m_PetCollectsDataList;

	PetCollectionBar m_NowSelectBar;
	UIFocusableComponent m_FocusCom;
	/// <summary>
	/// While true, further clicks are dropped rather than queued, so only one ClickTask runs at a
	/// time.
	/// </summary>
	bool m_IsClick;

	protected override void Awake()
	{
		base.Awake();
		m_BarList = new List<PetCollectionBar>();
		m_PetCollectsDataList = GlobalResources.GLOBAL_RESOURCES.petCollectsData.AllData();
		m_PetOpenCollectDic = new CompactDictionary<int, PetCollectionData>();

		// A page change refills the same pooled bars instead of rebuilding them.
		m_BarPageCtrl.UpdateFunc = (page) => {
			UpdateBar();
		};

		var contentEle = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.PetCollection);
		if (contentEle != null)
		{
			var contentData = (ContentInviteElement)contentEle;
			if (contentData.isEnable)
			{
				helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentData.help_book_id);
			}
		}
		// The help button forwards clicks to OnChildClick; it is hidden when the invite entry is
		// missing or disabled or its help book id is not found.
		m_helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
		if (helpBookElement == null)
		{
			m_helpBookButton.SetActive(false);
		}
		//───────────────────────
		//外部情報の作成・取得
		//───────────────────────
		UIManager.MainUIVisible = false;

		m_IsClick = false;
		//コールバック条件の登録
		m_ScrollBarPanel.BarClickFunc = (GameObject bar) => {
			var petBar = bar.GetComponent<PetCollectionBar>();
			ClickBar(petBar);
		};
		// The close button is the label's parent; registering it lets OnChildClick receive
		// "close_button".
		m_CloseButtonLabel.transform.parent.gameObject.AddComponent<UiComponentControl>().panelControll = this;
	}

	/// <summary>
	/// UIプレファブを生成
	/// </summary>
	/// <returns>コンポーネント</returns>
	public static PetCollectionMenu Create()
	{
		PetCollectionMenu ui = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PetCollectionMenu").GetComponent<PetCollectionMenu>();
		CommonApiBase.AddDeleteUIObject(ui.gameObject);
		return ui;
	}
	/// <summary>
	/// コルーチン.
	/// </summary>
	IEnumerator Start()
	{
		SetText();
		yield return Init();
	}

	/// <summary>
	/// テキスト設定
	/// </summary>
	void SetText()
	{
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PetCollectionMenu0000);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ConfirmButton0000);
	}

	/// <summary>
	/// データとリスト初期化
	/// </summary>
	/// <returns>The list.</returns>
	IEnumerator Init()
	{
		// The loop always breaks after one pass, so the request runs once.
		while (true)
		{
			CommonUtilBase.CreateConnectDialog();
			yield return CommonApi.PetCollectionListingStart((data) =>
			{
				// Cleared before refilling; a repeated pet_no overwrites the earlier entry.
				m_PetOpenCollectDic.Clear();
				foreach (var collectionData in data)
				{
					m_PetOpenCollectDic[collectionData.pet_no] = collectionData;
				}
			});
			CommonUtilBase.DeleteConnectDialog();

			// The page count comes from the whole master list, not only collected pets.
			m_BarPageCtrl.CalcMaxPage(m_PetCollectsDataList.Count, PAGE_BAR_MAX);

			// UpdateBar and SetFocus both iterate m_BarList, which CreateBar's callback replaces.
			CreateBar();
			UpdateBar();
			SetFocus();
			break;
		}
		yield break;
	}
	/// <summary>
	/// リスト再構築
	/// </summary>
	void CreateBar()
	{
		m_ScrollBarPanel.CreateAndSetBar<PetCollectionBar>(
			(bar, idx) => { },
			(list) =>
			{
				m_BarList = list;
			},
			PAGE_BAR_MAX,
			PetCollectionBar.BAR_RES_PATH);
	}
	/// <summary>
	/// リスト更新
	/// </summary>
	void UpdateBar()
	{
		//バー生成・更新
		var barIdx = m_BarPageCtrl.NowPageAsIdx * PAGE_BAR_MAX;
		// Example: on page index 2, barIdx starts at 20, so the ten bars show entries 20 to 29;
		// slots past the list end or whose pet_no is missing from petsData are hidden with a null
		// Element.
		foreach (var bar in m_BarList)
		{
			PetCollectsElement collectEle = null;
			PetsElement petEle = null;
			if (barIdx < m_PetCollectsDataList.Count)
			{
				collectEle = m_PetCollectsDataList[barIdx];
				petEle = GlobalResources.GLOBAL_RESOURCES.petsData.find(collectEle.pet_no);
			}
			if (petEle != null)
			{
				if (IsPetOpen(petEle.pet_no))
				{
					bar.ChangeNormal();
					bar.Element = petEle;
				}
				else
				{
					bar.Element = petEle;
					bar.ChangeColor(false);
					bar.ChangeNoneBar();
				}
				bar.gameObject.SetActive(true);
			}
			else
			{
				bar.Element = null;
				bar.ChangeNoneBar();
				bar.gameObject.SetActive(false);
			}
			barIdx++;
		}

		//先頭の一個を選択する
		foreach (var bar in m_BarList)
		{
			if (bar.gameObject.activeSelf)
			{
				// Set before ClickBar so ClickTask's un-highlight of the previous bar has a target
				// on first load; the first visible bar may be an unopened pet, since ClickBar only
				// rejects null elements.
				m_NowSelectBar = bar;
				ClickBar(bar);
				break;
			}
		}

		m_ScrollBarPanel.ScrollReset();
	}

	/// <summary>
	/// ペット開放判定.
	/// </summary>
	bool IsPetOpen(int petNo)
	{
		PetCollectionData data;
		return m_PetOpenCollectDic.TryGetValue(petNo, out data);
	}

	/// <summary>
	/// バーを選択した時のメインの処理.
	/// </summary>
	void ClickBar(PetCollectionBar bar)
	{
		// Hidden or empty slots carry a null Element and are ignored.
		if (bar.Element == null)
		{
			return;
		}
		if (m_IsClick)
		{
			return;
		}
		StartCoroutine(ClickTask(bar));
	}

	/// <summary>
	/// バーを選択した時のメインの処理非同期.
	/// </summary>
	IEnumerator ClickTask(PetCollectionBar bar)
	{
		// Held until both the viewer and the description finish.
		m_IsClick = true;
		//前の選択してたやつのハイライト消去
		m_NowSelectBar.ChangeColor(false);
		m_NowSelectBar = bar;
		//選択したやつをハイライト表示
		m_NowSelectBar.ChangeColor(true);

		//ペットのビュアー表示
		yield return m_PetViewer.InitTask(m_NowSelectBar.Element);
		//バーの情報を右側に表示
		yield return SetDesc(m_NowSelectBar.Element);
		m_IsClick = false;
		yield break;
	}

	/// <summary>
	/// ペットの説明文をセットする非同期.
	/// </summary>
	IEnumerator SetDesc(PetsElement petEle)
	{
		// Each nonzero bonus appends its formatted line in the order str, vit, dex, men, int, hp,
		// sp; a null info adds no stat lines.
		string descText = string.Empty;

		yield return CommonApi.PetGetStatusEffectStart((info) =>
		{
			if (info != null)
			{
				var effectInfo = (PetGetStatusEffectResponse.Info)info;
				if (effectInfo.add_str != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0017), effectInfo.add_str);
				}
				if (effectInfo.add_vit != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0018), effectInfo.add_vit);
				}
				if (effectInfo.add_dex != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0019), effectInfo.add_dex);
				}
				if (effectInfo.add_men != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0021), effectInfo.add_men);
				}
				if (effectInfo.add_int != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0020), effectInfo.add_int);
				}
				if (effectInfo.add_hp != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0034), effectInfo.add_hp);
				}
				if (effectInfo.add_sp != 0)
				{
					descText += string.Format(StringTable.GetStringTable(StringTable.TableData.PetStatus0035), effectInfo.add_sp);
				}
			}
		}, petEle.pet_no, 1);

		// The newline is added even when no stat text was built.
		descText += "\n";
		descText += petEle.pet_desc;

		m_PetDesc.DescText = descText;
		yield break;

	}

	/// <summary>
	/// 子供が押された時のコールバック.
	/// </summary>
	public override void OnChildClick(GameObject component)
	{
		var name = component.name;

		// Matched against the GameObject names of registered children.
		if (name == "close_button")
		{
			ClickClose();
		}
		if (name == "_book_button")
		{
			OnClickHelpBook();
		}
	}
	/// <summary>
	/// Backキーが押されたときのイベント処理
	/// </summary>
	public override void OnBackKey()
	{
		// Back is ignored while a connecting dialog exists, such as during Init's request.
		if (ConnectingDialogBase.IsExist)
		{
			return;
		}
		ClickClose();
	}

	void OnClickHelpBook()
	{

		if(helpBookElement == null)
		{
			return;
		}
		// The panel is hidden while help content shows and re-enabled in its callback whatever the
		// result.
		gameObject.SetActive(false);
		HelpContentExec.Create((res) =>
		{
			gameObject.SetActive(true);

		}, helpBookElement);
	}
	//───────────────────────
	//UIクリック時処理
	//───────────────────────

	/// <summary>
	/// 閉じるボタンのイベント
	/// </summary>
	private void ClickClose()
	{
		// The model is destroyed explicitly, and the main UI visibility that Awake turned off is
		// restored.
		m_PetViewer.DestroyModel();
		Destroy(gameObject);
		UIManager.MainUIVisible = true;
	}
	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Combination, gameObject);
		// Cancel moves focus to the close button instead of closing.
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	/// <summary>
	/// フォーカスするオブジェクトのリストを返す.
	/// </summary>
	/// <returns>The focus object list.</returns>
	List<GameObject> GetFocusObjList()
	{
		// Focus order is bars, page controls, close button, then the description panel's objects.
		var retList = new List<GameObject>();

		foreach (var bar in m_BarList)
		{
			retList.Add(bar.gameObject);
		}

		retList.AddRange(m_BarPageCtrl.GetFocusObjList());
		retList.Add(m_CloseButtonLabel.transform.parent.gameObject);
		retList.AddRange(m_PetDesc.GetFocusObjList());
		return retList;
	}
}
