/*
 * Drives the menu for picking and building a siege weapon: the weapon list is shown ten per page
 * in reusable bars, and the chosen entry is shown either as text details or as a 3D model preview.
 * Awake fills in the labels, wires up the buttons, creates the bars and fills the first page, and
 * Start then selects the first bar and sets up focus navigation. The isClickTask flag is shared by
 * every input path, so only one click or back-key action is handled at a time, and each handler
 * clears it when it finishes. Paging goes through barPageControl back into UpdateBar, and the
 * selected bar keeps the build button's state tied to the crystal check.
 */
namespace WvWBuildWeapon
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;

	public class WvWBuildWeaponMenu : UiPanelControl
	{
		[SerializeField]
		private UILabel leftTitleLabel;
		[SerializeField]
		private UILabel rightTitleLabel;
		[SerializeField]
		private UILabel possessionCrystalNumTextLabel;
		[SerializeField]
		private UILabel possessionCrystalNumLabel;
		[SerializeField]
		private UILabel detailButtonLabel;
		[SerializeField]
		private GameObject detailButton;
		[SerializeField]
		private UILabel previewButtonLabel;
		[SerializeField]
		private GameObject previewButton;
		[SerializeField]
		private UILabel closeButtonLabel;
		[SerializeField]
		private GameObject closeButton;
		[SerializeField]
		private UILabel buildButtonLabel;
		[SerializeField]
		private GameObject buildButton;
		[SerializeField]
		private Collider buildButtonCollider;
		[SerializeField]
		private UISprite buildButtonSprite;
		[SerializeField]
		private GameObject helpBookButton;
		[SerializeField]
		private UILabel selectedWeaponNameLabel;
		[SerializeField]
		private UILabel selectedWeaponCostLabel;
		[SerializeField]
		private UISprite selectedWeaponIcon;
		[SerializeField]
		private ItemDescPanel descPanel;
		[SerializeField]
		private GameObject detailRoot;
		[SerializeField]
		private GameObject previewRoot;
		[SerializeField]
		private Transform previewLeftTop;
		[SerializeField]
		private Transform previewRightBottom;
		[SerializeField]
		private GameObject previewColliderObj;
		[SerializeField]
		private MonsterViewer viewer;
		[SerializeField]
		private ScrollBarPanel_lambda scrollBarPanel;
		[SerializeField]
		private BarPageControl barPageControl;
		private const int MAX_BAR = 10;
		private readonly string barPrefabPath = WvWObjectConsoleBar.ResPath;
		/// <summary>
		/// Filled by the callback in InitScrollBarCon, so any code that reads it must run after
		/// that call.
		/// </summary>
		private List<WvWObjectConsoleBar> barList;
		private bool isClickTask;
		/// <summary>
		/// Holds a bar object, not a weapon, so after a page change the same bar can hold a
		/// different entry.
		/// </summary>
		private WvWObjectConsoleBar selectedBar;
		private bool isDispDetail;
		private HelpBookElement helpBookElement;
		private UIFocusableComponent focus;

		public static GameObject Create()
		{
			// Loads the "PanelWndWvWBuildWeaponMenu" UI under the UI root and returns its object.
			return CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "PanelWndWvWBuildWeaponMenu");
		}

		protected override void Awake()
		{
			base.Awake();
			this.SetText();
			this.SetHelpBookElement();
			this.AddButtonComponent();
			// Must come before UpdateBar, which iterates the barList that this call stores.
			this.InitScrollBarCon();
			this.InitPageControl();
			this.UpdateBar();
			// Scrolls back to the start once the first page has been filled.
			this.scrollBarPanel.ScrollReset();
			this.isDispDetail = true;
			this.SwitchDetailOrPreview(this.isDispDetail);
			return;
		}

		private void Start()
		{
			// Indexes barList[0] directly, so this relies on the bars having been created in
			// Awake.
			this.ClickBar(this.barList[0].gameObject);
			this.SetFocus();
			return;
		}

		public override void OnBackKey()
		{
			// The back key uses the same busy guard as button clicks, so it is ignored while
			// another action is running.
			if (this.isClickTask)
			{
				return;
			}
			this.isClickTask = true;
			this.ClickClose();
			return;
		}

		public override void OnChildClick(GameObject component)
		{
			if (this.isClickTask)
			{
				return;
			}
			this.isClickTask = true;
			// The flag is set before the coroutine starts, and each handler in ClickTask clears it
			// when done.
			CommonUtilBase.StartCoroutine(this.ClickTask(component));
			return;
		}

		private void AddButtonComponent()
		{
			// Each button routes its clicks through OnChildClick on this panel.
			this.closeButton.AddComponent<UiComponentControl>().panelControll = this;
			this.buildButton.AddComponent<UiComponentControl>().panelControll = this;
			this.previewButton.AddComponent<UiComponentControl>().panelControll = this;
			this.detailButton.AddComponent<UiComponentControl>().panelControll = this;
			this.helpBookButton.AddComponent<UiComponentControl>().panelControll = this;
			return;
		}

		private void ClickBar(GameObject bar)
		{
			WvWObjectConsoleBar consoleBar;
			if (this.isClickTask)
			{
				return;
			}
			consoleBar = bar.GetComponent<WvWObjectConsoleBar>();
			if (consoleBar == null)
			{
				return;
			}
			// A click on the bar that is already selected does nothing, so its info and model are
			// not reloaded.
			if (this.selectedBar != null && consoleBar == this.selectedBar)
			{
				return;
			}
			this.isClickTask = true;
			CommonUtilBase.StartCoroutine(this.ClickBarTask(consoleBar));
			return;
		}

		private IEnumerator ClickBarTask(WvWObjectConsoleBar bar)
		{
			// Only one bar is highlighted at a time: the old one goes back to normal before the
			// new one is marked.
			if (this.selectedBar != null)
			{
				this.selectedBar.ChangeNormalColor();
			}
			this.selectedBar = bar;
			this.ShowSelectedBar();
			// All the work happens before the yield, and the guard is released once selection is
			// done.
			this.isClickTask = false;
			yield break;
		}

		private void ShowSelectedBar()
		{
			this.selectedBar.ChangeSelectColor();
			if (this.isDispDetail)
			{
				this.UpdateDispSelectedWeaponInfo(this.selectedBar.Data);
			}
			else
			{
				this.SetPreviewInfo(this.selectedBar.Data);
			}
			// Build is enabled only when the crystal check passes for this weapon's
			// summon_need_cost, and this check runs again on every selection and page refresh.
			this.SetBuildButtonEnable(WvWBuildWeaponManager.inst.CheckEnoughCrystal(this.selectedBar.Data.summon_need_cost));
		}

		private IEnumerator ClickBuild()
		{
			// Waits for the confirm flow; the menu is destroyed only when the result is OK,
			// otherwise it stays open.
			yield return CommonUtilBase.StartCoroutine(WvWBuildWeaponExec.BuildConfirmExec(delegate (GameConstants.WindowResult wndResult) {
				if (wndResult == GameConstants.WindowResult.OK)
				{
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
			, this.selectedBar.Data));
			// Runs after the confirm coroutine finishes on either result, so the menu takes no
			// clicks until then.
			this.isClickTask = false;
		}

		private void ClickClose()
		{
			UnityEngine.Object.Destroy(this.gameObject);
			this.isClickTask = false;
			return;
		}

		private void ClickDetail()
		{
			if (!this.isDispDetail)
			{
				this.SwitchDetailOrPreview(true);
				this.isDispDetail = true;
			}
			this.isClickTask = false;
			return;
		}

		private void ClickHelpBook()
		{
			// Cleared first, so the guard is released even when no help entry exists.
			this.isClickTask = false;
			if (this.helpBookElement == null)
			{
				return;
			}
			// The menu is hidden while the help content is open, and the callback shows it again
			// whatever result it gets.
			this.gameObject.SetActive(false);
			HelpContentExec.Create(delegate (bool res) {
				this.gameObject.SetActive(true);
			}
			, this.helpBookElement);
			return;
		}

		private void ClickPreview()
		{
			if (this.isDispDetail)
			{
				this.SwitchDetailOrPreview(false);
				this.isDispDetail = false;
			}
			this.isClickTask = false;
			return;
		}

		private IEnumerator ClickTask(GameObject button)
		{
			// Dispatch depends on the GameObject names of the buttons wired in AddButtonComponent.
			switch (button.name)
			{
				case "ButtonClose":
					this.ClickClose();
					break;
				case "ButtonBuild":
					yield return CommonUtilBase.StartCoroutine(this.ClickBuild());
					break;
				case "ButtonPrev":
					this.ClickPreview();
					break;
				case "ButtonDetail":
					this.ClickDetail();
					break;
				case "ButtonHelp":
					this.ClickHelpBook();
					break;
			}
		}

		private List<GameObject> GetFocusObjList()
		{
			List<GameObject> list;
			list = new List<GameObject>();
			// List order sets the vertical focus order: bars, then page arrows and input, mode
			// buttons, the description panel's own items, then build, close and help.
			for (int i = 0; i < this.barList.Count; i++)
			{
				list.Add(this.barList[i].gameObject);
			}
			list.Add(this.barPageControl.LeftArrowObject);
			list.Add(this.barPageControl.PageInputObject);
			list.Add(this.barPageControl.RightArrowObject);
			list.Add(this.detailButton);
			list.Add(this.previewButton);
			list.AddRange(this.descPanel.GetFocusObjList());
			list.Add(this.buildButton);
			list.Add(this.closeButton);
			list.Add(this.helpBookButton);
			return list;
		}

		private void InitPageControl()
		{
			// Starts at a single page; UpdateBar recomputes the real maximum from the list size.
			this.barPageControl.MaxPage = 1;
			this.barPageControl.NowPage = 1;
			this.barPageControl.UpdateFunc = new Action<int>(this.UpdatePageControl);
			return;
		}

		private void InitScrollBarCon()
		{
			// The per-bar setup callback does nothing, because bars get their data in UpdateBar.
			this.scrollBarPanel.CreateAndSetBar<WvWObjectConsoleBar>(delegate (WvWObjectConsoleBar bar, int idx) {
				return;
			}
			, delegate (List<WvWObjectConsoleBar> list) {
				this.barList = list;
				return;
			}
			, 10, this.barPrefabPath);
			this.scrollBarPanel.BarClickFunc = new Action<GameObject>(this.ClickBar);
			return;
		}

		private void NoneDispBar()
		{
			for (int i = 0; i < this.barList.Count; i++)
			{
				this.barList[i].ChangeNormalColor();
				this.barList[i].gameObject.SetActive(false);
			}
			return;
		}

		private void NoneSelectedWeaponBar()
		{
			// Clears the selected-weapon panel by resetting the icon to the "Window" sprite and
			// blanking both labels.
			this.selectedWeaponIcon.spriteName = "Window";
			this.selectedWeaponNameLabel.text = string.Empty;
			this.selectedWeaponCostLabel.text = string.Empty;
			return;
		}

		private void SetBuildButtonEnable(bool isEnable)
		{
			Color color;
			color = (isEnable ? Color.white : Color.gray);
			// Turning off the collider stops clicks from reaching the button, and gray makes it
			// look disabled.
			this.buildButtonCollider.enabled = isEnable;
			this.buildButtonSprite.color = color;
			this.buildButtonLabel.color = color;
			return;
		}

		private void SetFocus()
		{
			this.focus = UIFocusableComponent.CreateAndSetFocus(this.GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Vertical, base.gameObject);
			return;
		}

		private void SetHelpBookElement()
		{
			Nullable<ContentInviteElement> element;
			element = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.WvWBuildWeaponMenu);
			// helpBookElement stays null when there is no entry or the entry is disabled, and the
			// button is then hidden.
			if (element.HasValue && element.Value.isEnable)
			{
				this.helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(element.Value.help_book_id);
			}
			if (this.helpBookElement == null)
			{
				this.helpBookButton.SetActive(false);
			}
			return;
		}

		private void SetPreviewInfo(WvWControlObjectMenuElement info)
		{
			WvWWeaponElement element;
			Monster monster;
			string modelPath;
			// Returns without changing anything when either lookup fails, so the previously loaded
			// model stays in the viewer.
			element = GlobalResources.GLOBAL_RESOURCES.wvwWeaponData.FindUniqueID(info.createWeaponID);
			if (element == null)
			{
				return;
			}
			// The mob number depends on the local player's team type, so each team can preview a
			// different model.
			monster = GlobalResources.GLOBAL_RESOURCES.monsterData.find(element.GetMobNo((int) PlayerController.inst.fieldPlayer.teamType));
			if (monster == null)
			{
				return;
			}
			// The path is the mob resource root, then the mesh name, RESOURCE_PATH_SLASH, and the
			// mesh name again.
			modelPath = ((GameConstants.RESOURCE_PATH_MOB + monster.msh_name) + GameConstants.RESOURCE_PATH_SLASH) + monster.msh_name;
			base.StartCoroutine(this.viewer.InitTask(modelPath));
			this.viewer.SetScale(300f);
			return;
		}

		private void SetSelectedWeaponBar(WvWControlObjectMenuElement selectElement)
		{
			AtlasResources.inst.SetSkillSpriteAtlas(this.selectedWeaponIcon, selectElement.icon_name);
			this.selectedWeaponNameLabel.text = selectElement.skill_name;
			// Builds the text from, in order: possessed crystals, a string-table text, the
			// weapon's needed cost, and another string-table text.
			this.selectedWeaponCostLabel.text = string.Concat(new object[] { WvWBuildWeaponManager.inst.PossessionCrystal, StringTable.Get(0, 0x2cdf), selectElement.summon_need_cost, StringTable.Get(0, 0xa9f) });
			return;
		}

		private void SetSelectedWeaponDescription(WvWControlObjectMenuElement selectElement)
		{
			this.descPanel.DescText = selectElement.skill_explain;
			return;
		}

		private void SetText()
		{
			this.leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWBuildWeaponLeftTitle);
			this.rightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWBuildWeaponRightTitle);
			this.possessionCrystalNumTextLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWPossessionCrystal);
			this.possessionCrystalNumLabel.text = "3000";
			this.detailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Detail);
			this.previewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Preview);
			this.closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Close);
			this.buildButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.WvWBuild);
			return;
		}

		/// <summary>
		/// The viewer's object and its model are switched on together so the 3D preview only
		/// renders in preview mode. Entering preview reloads the model for the current selection,
		/// and entering detail reloads its info.
		/// </summary>
		private void SwitchDetailOrPreview(bool isDetail)
		{
			if (isDetail)
			{
				this.previewRoot.SetActive(false);
				this.viewer.gameObject.SetActive(false);
				this.viewer.EnableModel = false;
				this.detailRoot.SetActive(true);
				if (this.selectedBar != null)
				{
					this.UpdateDispSelectedWeaponInfo(this.selectedBar.Data);
				}
				return;
			}
			this.detailRoot.SetActive(false);
			this.previewRoot.SetActive(true);
			this.viewer.gameObject.SetActive(true);
			this.viewer.EnableModel = true;
			if (this.selectedBar != null)
			{
				this.SetPreviewInfo(this.selectedBar.Data);
			}
			return;
		}

		private void UpdateBar()
		{
			int weaponIdx;
			List<WvWControlObjectMenuElement> list;
			list = WvWBuildWeaponManager.inst.buildWeaponList;
			// An empty list hides every bar and disables build, but it leaves selectedBar and its
			// panel as they are.
			if (list.Count <= 0)
			{
				this.NoneDispBar();
				this.SetBuildButtonEnable(false);
				return;
			}
			// For example, if NowPageAsIdx is 2, weaponIdx starts at 20, so with 23 weapons bars
			// 0–2 show entries 20–22 and bars 3–9 are hidden.
			this.barPageControl.CalcMaxPage(list.Count, 10);
			weaponIdx = this.barPageControl.NowPageAsIdx * 10;
			for (int barIdx = 0; barIdx < this.barList.Count; barIdx++)
			{
				this.barList[barIdx].ChangeNormalColor();
				if (list.Count > weaponIdx)
				{
					this.barList[barIdx].SetParameter(list[weaponIdx], WvWBuildWeaponManager.inst.PossessionCrystal);
					// weaponIdx moves forward only when a bar is filled, so the filled bars are
					// always a run at the top and the hidden ones follow.
					weaponIdx += 1;
					this.barList[barIdx].gameObject.SetActive(true);
				}
				else
				{
					this.barList[barIdx].gameObject.SetActive(false);
				}
			}
			// Every bar was reset to normal color above, so the selected bar gets its highlight
			// back, and its shown info and build state follow the weapon it now holds.
			if (this.selectedBar != null)
			{
				if (this.selectedBar.gameObject.activeSelf)
				{
					this.ShowSelectedBar();
				}
				else
				{
					// The selected bar was hidden because the new page has fewer entries, so the
					// selection and its panel are cleared.
					this.selectedBar = null;
					this.NoneSelectedWeaponBar();
					this.SetBuildButtonEnable(false);
				}
			}
			return;
		}

		private void UpdateDispSelectedWeaponInfo(WvWControlObjectMenuElement selectElement)
		{
			this.SetSelectedWeaponBar(selectElement);
			this.SetSelectedWeaponDescription(selectElement);
			return;
		}

		public void UpdateDispPossessionCrystal()
		{
			// Public so crystal changes made elsewhere can refresh the label, replacing the fixed
			// text set in SetText.
			this.possessionCrystalNumLabel.text = WvWBuildWeaponManager.inst.PossessionCrystal.ToString();
			return;
		}

		/// <summary>
		/// Registered as barPageControl.UpdateFunc; pageIdx is not used because UpdateBar reads the
		/// current page from barPageControl.
		/// </summary>
		private void UpdatePageControl(int pageIdx)
		{
			this.UpdateBar();
			return;
		}
	}
}
