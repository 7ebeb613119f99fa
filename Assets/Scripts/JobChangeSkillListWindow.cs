/*
 * Shows the skill-tree nodes of one job as a scrollable list of bars, with the selected skill's
 * icon, name and description beside it. Create instantiates the prefab. Awake sets the labels and
 * builds focus navigation before any bars exist. Init then loads the job's skills, adds the bars
 * to the focus list and enables the back key. Clicks arrive by child object name through
 * OnChildClick, guarded by isClick. Closing runs the caller's callback and then destroys the
 * window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class JobChangeSkillListWindow : UiPanelControl
{
	[SerializeField]
	private UILabel leftTitleLabel;

	[SerializeField]
	private UILabel rightTitleLabel;

	[SerializeField]
	private UILabel backButtonLabel;

	[SerializeField]
	private ItemDescPanel skillDescPanel;

	[SerializeField]
	private UILabel skillNameLabel;

	[SerializeField]
	private UISprite skillIconSprite;

	[SerializeField]
	private UISprite skillFrameSprite;

	[SerializeField]
	private ScrollBarPanel scrollBarPanel;

	private bool isClick;

	private bool isBackKey;

	private JobElement jobInfo;

	private List<SecondJobChangeSkillBar> skillBarList;

	private SecondJobChangeSkillBar nowSelectBar;

	private UIFocusableComponent focusCom;

	private Action dstClose;

	public static JobChangeSkillListWindow Create()
	{
		GameObject gameObject = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "SkillUpAndJobLookAndFeelView.prefab");
		return gameObject.GetComponent<JobChangeSkillListWindow>();
	}

	protected override void Awake()
	{
		base.Awake();
		skillBarList = new List<SecondJobChangeSkillBar>();
		SetText();
		isBackKey = false;
		SetFocus();
	}

	/// <summary>
	/// CreateBar must run before SetParts so the new bars are part of the focus list. isBackKey
	/// stays false until Init, so the back key cannot close the window before dstClose is set.
	/// </summary>
	public void Init(JobElement selectJob, Action dstClose)
	{
		jobInfo = selectJob;
		CreateBar();
		isBackKey = true;
		focusCom.SetParts(GetFocsuObjList(), reset: true);
		this.dstClose = dstClose;
	}

	private void SetText()
	{
		leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.T_UI_MENU_SKILL_UP_JOB_LOOK_VIEW_TITLE);
		backButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.T_BUTTON_BACK);
	}

	public override void OnChildClick(GameObject component)
	{
		// isClick stops a second click or back key from acting while one is being handled. Every
		// path that sets it must clear it again, including a click on an unknown name.
		if (!isClick)
		{
			isClick = true;
			string name = component.name;
			if (!(name == "BackButton"))
			{
				if (name == "ScrollBarOffsetPlayingChange")
				{
					ClickBar(component);
				}
				else
				{
					isClick = false;
				}
				return;
			}
			ClickBackButton();
		}
	}

	public override void OnBackKey()
	{
		if (isBackKey && !isClick)
		{
			isClick = true;
			ClickBackButton();
		}
	}

	/// <summary>
	/// The caller's close callback runs before the window's GameObject is destroyed.
	/// </summary>
	private void ClickBackButton()
	{
		dstClose();
		isClick = false;
		UnityEngine.Object.Destroy(gameObject);
	}

	/// <summary>
	/// Clicking the bar that is already selected changes nothing but still clears isClick.
	/// </summary>
	private void ClickBar(GameObject barObject)
	{
		if (!(barObject == nowSelectBar.gameObject))
		{
			SecondJobChangeSkillBar clickedBar = barObject.GetComponent<SecondJobChangeSkillBar>();
			nowSelectBar.NonSelect();
			nowSelectBar = clickedBar;
			SetSkillDesc(clickedBar.SkillNode);
			clickedBar.Select();
		}
		isClick = false;
	}

	/// <summary>
	/// Keeps the global node order and selects nodes whose jobNo equals the job's id.
	/// </summary>
	private List<SkillTreeNodeElement> GetDispSkillList()
	{
		List<SkillTreeNodeElement> dispSkillList = new List<SkillTreeNodeElement>();
		using (List<SkillTreeNodeElement>.Enumerator enumerator = GlobalResources.GLOBAL_RESOURCES.skillTreeNodeList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SkillTreeNodeElement skillNode = enumerator.Current;
				if (skillNode.jobNo == jobInfo.id)
				{
					dispSkillList.Add(skillNode);
				}
			}
		}
		return dispSkillList;
	}

	private void CreateBar()
	{
		BarDestroy();
		List<SkillTreeNodeElement> dispSkillList = GetDispSkillList();
		using (List<SkillTreeNodeElement>.Enumerator enumerator = dispSkillList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SkillTreeNodeElement skillNode = enumerator.Current;
				// Only nodes that have a skill item with condition_display equal to 1 get a bar,
				// so the list can have fewer bars than nodes.
				if (skillNode.skillItem != null && skillNode.skillItem.condition_display == 1)
				{
					SecondJobChangeSkillBar bar = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ScrollBarOffsetPlayingChange.prefab", createInActive: true).GetComponent<SecondJobChangeSkillBar>();
					bar.SkillNode = skillNode;
					scrollBarPanel.AddBar(bar.gameObject, this);
					skillBarList.Add(bar);
					// The bar was created inactive, so it is enabled only after SkillNode has been
					// assigned and AddBar has been called.
					bar.gameObject.SetActive(value: false);
					bar.gameObject.SetActive(value: true);
				}
			}
		}
		scrollBarPanel.ScrollReset(keepPosition: true);
		// With no bars, the placeholder description is shown and nowSelectBar stays unset.
		if (skillBarList.Count == 0)
		{
			SetSkillDesc(null);
		}
		else
		{
			skillBarList[0].Select();
			SetSkillDesc(skillBarList[0].SkillNode);
			nowSelectBar = skillBarList[0];
		}
	}

	/// <summary>
	/// A null node shows a placeholder icon and clears the name and description. rightTitleLabel
	/// keeps its previous text in that case.
	/// </summary>
	private void SetSkillDesc(SkillTreeNodeElement ele)
	{
		if (ele != null)
		{
			SkillDescription skillDescription = new SkillDescription(ele.skillItem);
			skillDescPanel.DescText = skillDescription.GetDescriptionText();
			AtlasResources.inst.SetSkillSpriteAtlas(skillIconSprite, ele.skillItem.icon_texture_name);
			skillFrameSprite.atlas = skillIconSprite.atlas;
			skillFrameSprite.spriteName = "skill_frame_back";
			skillNameLabel.text = ele.skillItem.japanese_name;
			rightTitleLabel.text = ele.skillItem.japanese_name;
		}
		else
		{
			skillNameLabel.text = string.Empty;
			skillDescPanel.DescText = string.Empty;
			skillIconSprite.atlas = AtlasResources.inst.novice_atlas1;
			skillIconSprite.spriteName = "icon_skill4";
			skillFrameSprite.atlas = AtlasResources.inst.novice_atlas1;
			skillFrameSprite.spriteName = "skill_frame_back";
		}
	}

	/// <summary>
	/// Drops the references in the list, then has the panel destroy the bar objects.
	/// </summary>
	private void BarDestroy()
	{
		skillBarList.Clear();
		scrollBarPanel.AllBarDestroy();
	}

	private void SetFocus()
	{
		focusCom = UIFocusableComponent.CreateAndSetFocus(GetFocsuObjList().ToArray(), UIFocusableComponent.OperationMode.LIST_NORMAL, base.gameObject);
	}

	/// <summary>
	/// Focus order is the bars in list order, then the back button's parent, then the description
	/// panel's objects. When called from Awake, the list has no bars yet.
	/// </summary>
	private List<GameObject> GetFocsuObjList()
	{
		List<GameObject> focusObjList = new List<GameObject>();
		using (List<SecondJobChangeSkillBar>.Enumerator enumerator = skillBarList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				SecondJobChangeSkillBar bar = enumerator.Current;
				focusObjList.Add(bar.gameObject);
			}
		}
		focusObjList.Add(backButtonLabel.transform.parent.gameObject);
		focusObjList.AddRange(skillDescPanel.GetFocusObjList());
		return focusObjList;
	}
}
