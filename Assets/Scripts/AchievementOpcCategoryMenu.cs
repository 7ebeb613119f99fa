/*
 * Shows the categories of achievements another character has cleared, as a scrolling list of bars.
 * Start waits for InfoUpdate to fetch and filter clear info into m_AchievementClearList, then
 * CreateBar builds one bar per category and sets up focus. Clicking a bar hides this panel and
 * opens AchievementOpcResult with that category's achievements; the panel reappears when the
 * result closes. Every close path calls m_Result with true and then destroys the panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class AchievementOpcCategoryMenu : UiPanelControl
{
	/// <summary>
	/// タイトルになるとこ
	/// </summary>
	[SerializeField]
	private UILabel m_TitleLabel = null;
	/// <summary>
	/// 閉じる用のボタンラベル
	/// </summary>
	[SerializeField]
	private UILabel m_CloseButtonLabel = null;
	[SerializeField]
	private ScrollBarPanel_lambda m_ScrollBarPanel = null;
	/// <summary>
	/// Category name mapped to the visible achievements in it. InfoUpdate fills it, CreateBar reads
	/// its keys and ClickBar reads one category's list.
	/// </summary>
	private CompactDictionary<string, List<AchievementElement>> m_AchievementClearList = null;
	/// <summary>
	/// Empty until a bar is clicked. ClickBar then sets it and every bar recolours against it.
	/// </summary>
	private string m_SelectCategoryName = string.Empty;
	private List<AchievementCategoryBar> m_BarList = null;
	private GameObject m_BarPrefab = null;
	private int m_Character_no;

	private System.Action<bool> m_Result = null;

	private UIFocusableComponent m_FocusCom = null;
	/// <summary>
	/// 設定
	/// </summary>
	public static AchievementOpcCategoryMenu Create(System.Action<bool> res, int in_characterNo)
	{
		AchievementOpcCategoryMenu menu = CommonApiBase.CreateUi(mPrefabPath, sAssetBundleName).GetComponent<AchievementOpcCategoryMenu>();
		// Init must run before Start, because InfoUpdate reads m_Character_no and the close
		// handlers call m_Result.
		menu.Init(res, in_characterNo);
		return menu;
	}

	private void Init(System.Action<bool> res, int in_characterNo)
	{
		m_Result = res;
		m_Character_no = in_characterNo;
	}

    protected override void Awake()
	{
		base.Awake();
		
		// Hides the main UI while this menu exists.
		UIManager.MainUIVisible = false;
		
		m_BarList = new List<AchievementCategoryBar>();
		m_BarPrefab = Resources.Load(mCategoryBarPrefabPath) as GameObject;
		m_AchievementClearList = new CompactDictionary<string, List<AchievementElement>>();

		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ACHIEVEMENTS_MENU_TITLE);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.CLOSE);

		// Routes every bar click from the scroll panel to ClickBar.
		m_ScrollBarPanel.BarClickFunc = (GameObject bar) =>
		{
			ClickBar(bar);
		};
	}
	
	private IEnumerator Start ()
	{
		// No bars exist until both fetches in InfoUpdate have finished.
		yield return InfoUpdate();
		CreateBar();
	}

	/// <summary>
	/// 実績クリア情報の取得
	/// </summary>
	private IEnumerator InfoUpdate()
	{
		AchieveClearInfo[] myCharaClearedAchieveList = null, friendClearedAchieveList = null;

		CommonUtilBase.CreateConnectDialog();
		// The unparameterised fetch is used only for the hide == 1 check below.
		yield return CommonApi.AchieveGetClearInfoListStart(dst => {myCharaClearedAchieveList = dst;});
		yield return CommonApi.AchieveGetClearInfoListStart(dst => {friendClearedAchieveList = dst;}, m_Character_no);
		var nowTime = SceneManager.serverTimeManager.SeverTime;
		foreach (var clearedInfo in friendClearedAchieveList) {
			AchievementElement element = GlobalResources.GLOBAL_RESOURCES.achievementData.find(clearedInfo.achive_no);
			if(element == null) continue;
			// For example, hide 0 always passes this check, hide 1 passes only if the first list
			// also holds the same achive_no, and hide 2 never passes.
			int hide = element.hide;
			if(hide == 1)
			{
				if(System.Array.FindIndex(myCharaClearedAchieveList, achieveInfo => achieveInfo.achive_no == clearedInfo.achive_no ) < 0) continue;
			}
			else if(hide == 2) continue;	// 友達の分は表示しない
			// Entries outside their period at the current server time are dropped.
			if(!element.isDuringPeriod(nowTime)) continue;
			// The first element of a category creates its list, so elements keep their fetched
			// order within a category.
			if(!m_AchievementClearList.ContainsKey(element.categoryName))
			{
				m_AchievementClearList.Add(element.categoryName, new List<AchievementElement>());
			}
			m_AchievementClearList[element.categoryName].Add(element);
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	private void CreateBar()
	{
		// One bar per category, in the dictionary's key order.
		foreach(var categoryName in m_AchievementClearList.Keys)
		{
			AchievementCategoryBar barObj = ChatWindowExec.CreatePreUI(m_BarPrefab, m_ScrollBarPanel.BarRoot.transform).GetComponent<AchievementCategoryBar>();
			barObj.CategoryName = categoryName;
			m_ScrollBarPanel.AddBar(barObj.gameObject);
			m_BarList.Add(barObj);

			barObj.BackColorCheck(name);
			if(name != m_SelectCategoryName) continue;
			barObj.NewFlag = false;
			barObj.RewardFlag = false;
		}
		// Runs after the loop so that scrolling and the focus list cover all bars.
		m_ScrollBarPanel.ScrollReset();
		SetFocus();
	}

	/// <summary>
	/// バーのクリック時のアクション
	/// </summary>
	private void ClickBar(GameObject barObject)
	{
		AchievementCategoryBar bar = barObject.GetComponent<AchievementCategoryBar>();
		m_SelectCategoryName = bar.CategoryName;
		foreach(AchievementCategoryBar clickBar in m_BarList)
		{
			clickBar.BackColorCheck(m_SelectCategoryName);
		}
		// The panel stays inactive while the result screen is open. The result callback only
		// reactivates it and ignores its bool.
		gameObject.SetActive(false);
		AchievementOpcResult.Create(
			res => {
				gameObject.SetActive(true);
			},
			m_SelectCategoryName,
			m_AchievementClearList[m_SelectCategoryName].ToArray());
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		if(name == StringTable.ID.RETURNTITLE_YES.ToString())
		{
			m_Result(true);
			DestroyImmediate(gameObject);
		}
		else if(name != null)
		{
			m_Result(true);
			DestroyImmediate(gameObject);
		}
	}

	public override void OnBackKey()
	{
		m_Result(true);
		DestroyImmediate(gameObject);
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjList().ToArray(),
			UIFocusableComponent.OperationMode.CLICK_FOCUS,
			gameObject);
		m_FocusCom.disableDefaultLRMove = true;
		// The cancel input is redirected to the close button.
		m_FocusCom.SetCancelButtonChange(m_CloseButtonLabel.transform.parent.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> results = new List<GameObject>();
		foreach(AchievementCategoryBar childObj in m_BarList)
		{
			results.Add(childObj.gameObject);
		}
		// The close button is added last, so it follows every bar in focus order.
		results.Add(m_CloseButtonLabel.transform.parent.gameObject);

		return results;
	}
}
