/*
 * Shows ranking rewards as a vertical stack of bars instantiated from a Resources prefab, or a "no
 * reward" label when the list is empty. Awake sets the fixed texts and gives the back button
 * focus. Init stores the close callback and builds the bars. The back key and the back button both
 * close the window: they run the callback, then deactivate and destroy the window. The callback is
 * invoked without a check, so Init must be called before the window can be closed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DefenseRankingRewardWindow : UiPanelControl
{
	[SerializeField]
	private Transform barRoot;

	[SerializeField]
	private UILabel labelTitle;

	[SerializeField]
	private UILabel labelNonReward;

	[SerializeField]
	private UILabel labelBackButton;

	private DefenseRankingRewardBar[] rewardBars { get; set; }

	private Action resultAction { get; set; }

	protected override void Awake()
	{
		base.Awake();
		labelTitle.text = StringTable.GetStringTable(StringTable.TableData.BattleMpElixirWindow_23);
		labelBackButton.text = StringTable.GetStringTable(StringTable.TableData.ID_1);
		labelNonReward.text = StringTable.GetStringTable(StringTable.TableData.SoulUpSelect_UI_10);
		SetFocus();
	}

	public void Init(Action resultAction, DefenseRankingRewardElement[] rankingRewards)
	{
		this.resultAction = resultAction;
		CreateRewardBarList(rankingRewards);
	}

	private void CreateRewardBarList(DefenseRankingRewardElement[] rankingRewards)
	{
		GameObject original = (GameObject)Resources.Load("UI/EndlessBattleRewardItem");
		// The bars stack downward. Each bar sits at the running Y, which then drops by that bar's
		// height. For heights 60 and 100, the bars sit at 0 and -60, and the next would start at
		// -160.
		float nextBarY = 0f;
		DefenseRankingRewardBar defenseRankingRewardBar = null;
		rewardBars = new DefenseRankingRewardBar[rankingRewards.Length];
		for (int i = 0; i < rankingRewards.Length; i++)
		{
			rewardBars[i] = CommonApiBase.CreatePreUI(original, barRoot).GetComponent<DefenseRankingRewardBar>();
			defenseRankingRewardBar = rewardBars[i];
			defenseRankingRewardBar.SetRewardInfo(rankingRewards[i]);
			defenseRankingRewardBar.transform.SetLocalPosY(nextBarY);
			// The height is read after SetRewardInfo, so a stretched bar pushes the following bars
			// further down.
			nextBarY -= defenseRankingRewardBar.barHeight;
		}
		// Only an empty reward array shows the no-reward label.
		labelNonReward.enabled = rankingRewards.Length <= 0;
	}

	public override void OnBackKey()
	{
		ClickBackButton();
	}

	public override void OnChildClick(GameObject component)
	{
		string name = component.name;
		// Clicks from any other child are ignored.
		if (name != null && name == "BackKeyEvent")
		{
			ClickBackButton();
		}
	}

	private void ClickBackButton()
	{
		resultAction();
		// Deactivating first hides the window at once, because Destroy only takes effect at the
		// end of the frame.
		base.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void SetFocus()
	{
		UIFocusableComponent component = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.HORIZONTAL, base.gameObject);
		// The back button's parent is both the single focus target and the cancel target.
		component.SetCancelButtonChange(labelBackButton.transform.parent.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(labelBackButton.transform.parent.gameObject);
		return list;
	}
}
