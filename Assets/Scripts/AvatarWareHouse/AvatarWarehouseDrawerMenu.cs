/*
 * A Unity UI panel that lists avatar items held in the avatar warehouse, ten per page, and
 * withdraws the selected one into the bag or the warehouse. Start builds the bar pool, loads the
 * filtered list, computes the page count and fills the bars. Paging, filter changes and
 * withdrawals all refill the bars through UpdateBar, which also selects the first visible bar.
 * Button clicks arrive at OnChildClick and run as a coroutine. The isTask flag is set on entry and
 * each handler or its completion callback clears it, so clicks cannot overlap.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace AvatarWareHouse
{
		public class AvatarWarehouseDrawerMenu : UiPanelControl
		{
			[SerializeField]
			private UILabel leftTitleLabel;
			[SerializeField]
			private UILabel rightTitleLable;
			[SerializeField]
			private UILabel filterButtonLabel;
			[SerializeField]
			private UILabel filterTextLabel;
			[SerializeField]
			private UILabel detailButtonLabel;
			[SerializeField]
			private UILabel previewButtonLabel;
			[SerializeField]
			private UILabel dstChangeButtonLabel;
			[SerializeField]
			private UILabel dstChangeTextLable;
			[SerializeField]
			private UILabel drawerButtonLabel;
			[SerializeField]
			private UILabel closeButtonLabel;
			[SerializeField]
			private UILabel weightTextLable;
			[SerializeField]
			private UILabel weightNumLabel;
			[SerializeField]
			private UILabel bagFrameTextLabel;
			[SerializeField]
			private UILabel bagFrameNumLabel;
			[SerializeField]
			private UILabel warehouseFrameTextLabel;
			[SerializeField]
			private UILabel warehouseFrameNum;

			[SerializeField]
			private GameObject filterButton;
			[SerializeField]
			private GameObject detailButton;
			[SerializeField]
			private GameObject previewButton;
			[SerializeField]
			private GameObject dstDrawerChangeButton;
			[SerializeField]
			private GameObject closeButton;
			[SerializeField]
			private GameObject okButton;

			[SerializeField]
			private GameObject bagCapacityArea;
			[SerializeField]
			private GameObject warehouseCapacityArea;

			[SerializeField]
			private GameObject descArea;
			[SerializeField]
			private GameObject previewArea;

			[SerializeField]
			private ItemDescPanel descPanel;
			[SerializeField]
			private DispItemBarBase dispItemBar;
			[SerializeField]
			private ScrollBarPanel_lambda scroll_bar_Panel;
			[SerializeField]
			private BarPageControl barPage_control;

			/// <summary>
			/// Both the number of bars created and the number of items per page; the page index
			/// times this value gives the first item index shown.
			/// </summary>
			private const int MAX_BAR = 10;
			/// <summary>
			/// Target of a withdrawal: Bag maps to InventoryType.Item and any other value to
			/// InventoryType.Warehouse in ClickDrawerButton.
			/// </summary>
			private AvatarWarehouseManager.AvatarListType dstListType;
			/// <summary>
			/// Current filtered warehouse list; it is replaced after a filter change or a
			/// withdrawal.
			/// </summary>
			private InventoryListResponsePacket.Bag[] itemList;
			private List<ItemBarBase> BarList;
			/// <summary>
			/// Highlighted bar; ClickBar ignores clicks on it, so it is reset to null before every
			/// refill.
			/// </summary>
			private ItemBarBase selectedBar;

			#region Prefab_Path
			private static readonly string BarPrefabPath = "Widget/ItemBarPanel";
			#endregion

			private UIFocusableComponent focusComponent;
			private AvatarWarehouseManager.FilterData filterData;
			/// <summary>
			/// Busy flag shared by bar clicks, button clicks and the back key to block overlapping
			/// actions.
			/// </summary>
			private bool isTask = false;
			/// <summary>
			/// When true, selecting a bar restarts the 3D preview instead of only updating the
			/// description.
			/// </summary>
			private bool isDispPreview = false;

			[SerializeField]
			private GameObject m_AvatarPreviewObject;
			[SerializeField]
			private AvatarPreview m_AvatarPreview;
			[SerializeField]
			private Camera m_PrevCamera;
			[SerializeField]
			private GameObject previewBack;
			private readonly Rect viewPort = new Rect(0.531f, 0.17f, 0.34f, 0.59f);

			/// <summary>
			/// Instantiates the panel prefab under the UI root; Start then runs on the new
			/// instance.
			/// </summary>
			public static GameObject Create()
			{
				var contentObj = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "Widget/AvatarDrawerWarehouse");
				return contentObj;
			}

			/// <summary>
			/// Order matters here: UpdateBar indexes BarList, which InitBarList fills, and reads
			/// the page index, which CalcMaxPage sets up from the item count.
			/// </summary>
			private void Start()
			{
				descArea.gameObject.SetActive(true);
				previewArea.gameObject.SetActive(false);

				filterData = new AvatarWarehouseManager.FilterData();

				InitBarList();

				dstListType = AvatarWarehouseManager.AvatarListType.Bag;
				itemList = AvatarWarehouseManager.Instance.GetAvatarList(AvatarWarehouseManager.AvatarListType.AvatarWarehouse, filterData);

				barPage_control.CalcMaxPage(itemList.Length, MAX_BAR);

				UpdateBar();

				dstListType = AvatarWarehouseManager.AvatarListType.Bag;

				warehouseCapacityArea.gameObject.SetActive(false);
				bagCapacityArea.gameObject.SetActive(true);

				SetText();

				// The page arrows refill the bars from the page control's new current page.
				barPage_control.UpdateFunc = (bar) =>
				{
					UpdateBar();
				};

				dstDrawerChangeButton.AddComponent<UiComponentControl>().panelControll = this;

				InitPreview();

				SetFocus();
			}

			private void SetText()
			{
				leftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5360);
				filterTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5345);
				detailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5350);
				previewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5351);
				dstChangeTextLable.text = StringTable.GetStringTable(StringTable.TableData.ST5410);
				drawerButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5361);
				closeButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5348);
				weightTextLable.text = StringTable.GetStringTable(StringTable.TableData.ST5408);
				bagFrameTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5409);
				warehouseFrameTextLabel.text = StringTable.GetStringTable(StringTable.TableData.ST5409);

				UpdateDstDrawerButtonText();
				UpdateWarehouseCapacityText();
				UpdateBagCapacityText();
				UpdateFilterButton();
			}

			private void UpdateDstDrawerButtonText()
			{
				// Bag shows ST5336, any other target shows ST5337.
				dstChangeButtonLabel.text = dstListType == AvatarWarehouseManager.AvatarListType.Bag ? StringTable.GetStringTable(StringTable.TableData.ST5336) : StringTable.GetStringTable(StringTable.TableData.ST5337);
			}

			private void UpdateWarehouseCapacityText()
			{
				// Shown as used/max, e.g. 12 used of 50 gives "12/50".
				warehouseFrameNum.text = AvatarWarehouseManager.Instance.WarehouseUseFrame + "/" + AvatarWarehouseManager.Instance.WarehouseMaxFrame;
			}

			private void UpdateBagCapacityText()
			{
				// Bag weight is compared with the player's maximum weight, followed by the used
				// and maximum bag frames.
				weightNumLabel.text = AvatarWarehouseManager.Instance.BagWeight + "/" + PlayerController.inst.playerStatus.maxWeight;
				bagFrameNumLabel.text = AvatarWarehouseManager.Instance.BagUseFrame + "/" + AvatarWarehouseManager.Instance.BagMaxFrame;
			}

			private void UpdateFilterButton()
			{
				// An active filter shows ST5341, no filter shows ST5340.
				filterButtonLabel.text = filterData.IsFiler ? StringTable.GetStringTable(StringTable.TableData.ST5341) : StringTable.GetStringTable(StringTable.TableData.ST5340);
			}

			private void InitBarList()
			{
				BarList = new List<ItemBarBase>();

				CreateBarList();

				// Clicks are ignored while busy and on the placeholder bar shown when the list is
				// empty; isTask is set only around the synchronous ClickBar.
				scroll_bar_Panel.BarClickFunc = (bar) =>
				{
					if (isTask)
					{
						return;
					}

					ItemBarBase item = bar.GetComponent<ItemBarBase>();
					if (item != null && !item.IsNoneBar)
					{
						isTask = true;
						ClickBar(item);
						isTask = false;
						return;
					}
				};
			}

			private void CreateBarList()
			{
				// Creates MAX_BAR bars from the prefab, and each one gets a UIDragPanelContents
				// tied to the scroll panel so dragging on a bar scrolls the list.
				scroll_bar_Panel.CreateAndSetBar<ItemBarBase>((bar, idx) =>
				{
					var component = bar.gameObject.AddComponent<UIDragPanelContents>();
					component.draggablePanel = scroll_bar_Panel.draggablePanel;
				}, (bars) =>
				{
					BarList = bars;
				}, MAX_BAR, BarPrefabPath);
			}

			/// <summary>
			/// Example: 23 items on page index 2 give a start index of 20, so bars 0–2 show items
			/// 20–22 and bars 3–9 are hidden. The previous selection is cleared first because
			/// ClickBar returns early on the already selected bar, and bar 0 is often that bar.
			/// </summary>
			private void UpdateBar()
			{
				if (selectedBar != null)
				{
					selectedBar.ChangeNormalColor();
					selectedBar = null;
				}

				if (itemList.Length > 0)
				{
					int idx = barPage_control.NowPageAsIdx * MAX_BAR;
					for (int barIdx = 0; barIdx < BarList.Count; barIdx++, idx++)
					{
						if (idx < itemList.Length)
						{
							BarList[barIdx].NormalMode();
							BarList[barIdx].ChangeNormalColor();
							BarList[barIdx].gameObject.SetActive(true);
							BarList[barIdx].SetItem(itemList[idx]);
						}
						else
						{
							BarList[barIdx].gameObject.SetActive(false);
						}
					}

					scroll_bar_Panel.ScrollReset();
					// Auto-selects the first bar so the detail area always matches a visible item.
					ClickBar(BarList[0]);
				}
				else
				{
					// Empty list: bar 0 alone shows the no-item state, the details are cleared and
					// the panel returns to description mode with the preview stopped.
					BarList[0].gameObject.SetActive(true);
					BarList[0].NoItemMode();
					for (int barIdx = 1; barIdx < BarList.Count; barIdx++)
					{
						BarList[barIdx].gameObject.SetActive(false);
					}
					dispItemBar.ItemNone();
					descPanel.DescText = string.Empty;
					descArea.gameObject.SetActive(true);
					previewArea.gameObject.SetActive(false);
					m_AvatarPreview.PreviewEnd();
					m_AvatarPreview.gameObject.SetActive(false);
					isDispPreview = false;
				}
			}

			/// <summary>
			/// Fills the item display, description and right title, then moves the highlight from
			/// the old bar to this one. In preview mode it ends the current preview and starts a
			/// new one only if isPrev is set, so a non-previewable item leaves the preview empty.
			/// </summary>
			private void ClickBar(ItemBarBase bar)
			{
				if (selectedBar == bar)
				{
					return;
				}

				dispItemBar.SetItemInfo(bar.ItemInfo);

				var item = bar.ItemInfo;
				descPanel.DescText = item.itemElement.jpDescription;
				bar.ChangeSelectColor();

				if (selectedBar != null)
				{
					selectedBar.NormalMode();
					selectedBar.ChangeNormalColor();
				}

				if (isDispPreview)
				{
					m_AvatarPreview.PreviewEnd();
					var previewItem = bar.ItemInfo;
					if (previewItem.itemElement.isPrev)
					{
						m_AvatarPreview.PreviewStart(previewItem.itemElement);
					}
				}

				selectedBar = bar;
				rightTitleLable.text = selectedBar.ItemInfo.itemElement.jpName;
			}

			/// <summary>
			/// Ignored while busy or while the panel is hidden; otherwise it marks busy and
			/// dispatches by the clicked object's name.
			/// </summary>
			public override void OnChildClick(GameObject component)
			{
				if (isTask)
				{
					return;
				}

				if (gameObject.activeSelf)
				{
					isTask = true;
					StartCoroutine(ClickTask(component));
				}
			}

			private IEnumerator ClickTask(GameObject component)
			{
				switch (component.name)
				{
					case AvatarWarehouseConstants.FILTER_BUTTON_TAG:
						yield return ClickFilterButton();
						break;
					case AvatarWarehouseConstants.DETAIL_BUTTON_TAG:
						ClickDetailButton();
						break;
					case AvatarWarehouseConstants.PREVIEW_BUTTON_TAG:
						yield return ClickPreviewButton();
						break;
					case AvatarWarehouseConstants.DST_DRAWER_CHANGE_BUTTON_TAG:
						ClickDstDrawerChangeButton();
						break;
					case AvatarWarehouseConstants.CLOSE_BUTTON_TAG:
						ClickCloseButton();
						break;
					case AvatarWarehouseConstants.DRAWER_BUTTON_TAG:
						yield return ClickDrawerButton();
						break;
				}
			}

			/// <summary>
			/// Hides the panel and preview while the filter menu is open. The callback restores
			/// them and clears the busy flag, then returns if the menu was cancelled (res false).
			/// Otherwise it applies the new filter, which the lambda parameter shadows, hence
			/// this.filterData, goes back to page 1 and refills.
			/// </summary>
			private IEnumerator ClickFilterButton()
			{
				gameObject.SetActive(false);
				m_AvatarPreviewObject.SetActive(false);
				yield
					return
						AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.FilterMenuTask((filterData, res) =>
						{
							gameObject.SetActive(true);
							if (isDispPreview)
							{
								m_AvatarPreviewObject.SetActive(true);
							}

							isTask = false;

							if (!res)
							{
								return;
							}

							this.filterData = filterData;
							itemList = null;
							itemList = AvatarWarehouseManager.Instance.GetAvatarList(AvatarWarehouseManager.AvatarListType.AvatarWarehouse, filterData);
							if (selectedBar != null)
							{
								selectedBar.ChangeNormalColor();
								selectedBar = null;
							}
							barPage_control.NowPage = 1;
							barPage_control.CalcMaxPage(itemList.Length, MAX_BAR);
							if (isDispPreview)
							{
								m_AvatarPreviewObject.SetActive(true);
							}

							UpdateBar();

							UpdateFilterButton();
						}, filterData));
			}

			/// <summary>
			/// Switches the right side back to the description view and leaves preview mode.
			/// </summary>
			private void ClickDetailButton()
			{
				descArea.gameObject.SetActive(true);
				previewArea.gameObject.SetActive(false);
				m_AvatarPreview.gameObject.SetActive(false);
				isTask = false;
				isDispPreview = false;
			}

			/// <summary>
			/// Does nothing if already previewing or nothing is selected, but still clears the busy
			/// flag on that path.
			/// </summary>
			private IEnumerator ClickPreviewButton()
			{
				if (isDispPreview || selectedBar == null)
				{
					isTask = false;
					yield break;
				}

				descArea.gameObject.SetActive(false);
				previewArea.gameObject.SetActive(true);
				m_AvatarPreview.gameObject.SetActive(true);

				var itemElement = selectedBar.ItemInfo.itemElement;
				if (itemElement != null && itemElement.isPrev)
				{
					m_AvatarPreview.PreviewEnd();
					m_AvatarPreview.PreviewStart(itemElement);
				}

				isDispPreview = true;
				isTask = false;
			}

			/// <summary>
			/// Toggles the target between Bag and Warehouse and shows the matching capacity panel.
			/// </summary>
			private void ClickDstDrawerChangeButton()
			{
				if (dstListType == AvatarWarehouseManager.AvatarListType.Bag)
				{
					dstListType = AvatarWarehouseManager.AvatarListType.Warehouse;
					warehouseCapacityArea.gameObject.SetActive(true);
					bagCapacityArea.gameObject.SetActive(false);
				}
				else
				{
					warehouseCapacityArea.gameObject.SetActive(false);
					bagCapacityArea.gameObject.SetActive(true);
					dstListType = AvatarWarehouseManager.AvatarListType.Bag;
				}
				isTask = false;

				UpdateDstDrawerButtonText();
			}

			/// <summary>
			/// Unity defers Destroy until the end of the frame, so the flag reset below still runs.
			/// </summary>
			private void ClickCloseButton()
			{
				Destroy(gameObject);
				isTask = false;
			}

			/// <summary>
			/// Needs a selection. It withdraws that single item to the current target while the
			/// panel is hidden, then the callback reloads the list, recomputes pages and updates
			/// both capacity readouts.
			/// </summary>
			private IEnumerator ClickDrawerButton()
			{
				if (selectedBar == null)
				{
					isTask = false;
					yield break;
				}

				gameObject.SetActive(false);
				if (isDispPreview)
				{
					m_AvatarPreviewObject.SetActive(false);
				}

				var drawerItemInfo = new InventoryListResponsePacket.Bag[]
				{
				selectedBar.ItemInfo
				};

				yield
					return
						AvatarWarehouseManager.Instance.StartCoroutine(AvatarWarehouseManager.Instance.DrawerAvatarWarehouse(() =>
						{
							gameObject.SetActive(true);
							this.itemList = null;
							itemList = AvatarWarehouseManager.Instance.GetAvatarList(AvatarWarehouseManager.AvatarListType.AvatarWarehouse, filterData);
							selectedBar.ChangeNormalColor();
							selectedBar = null;
							barPage_control.CalcMaxPage(this.itemList.Length, MAX_BAR);
							bool barPageUpdate = false;
							// If the withdrawal emptied the last page, e.g. its only item, the
							// page is moved back to the new last page.
							if (barPage_control.MaxPage < barPage_control.NowPage)
							{
								barPage_control.NowPage = barPage_control.MaxPage;
								barPageUpdate = true;
							}
							if (isDispPreview)
							{
								m_AvatarPreviewObject.SetActive(true);
							}
							UpdateBar();
							UpdateBagCapacityText();
							UpdateWarehouseCapacityText();
							// After such a page change, the last bar is selected instead of the
							// first and the list is scrolled to the bottom.
							if (barPageUpdate)
							{
								ClickBar(BarList[BarList.Count - 1]);
								scroll_bar_Panel.ScrollBar.scrollValue = 1f;
							}
							isTask = false;
						}, drawerItemInfo, (dstListType == AvatarWarehouseManager.AvatarListType.Bag ? InventoryType.Item : InventoryType.Warehouse)));
			}

			/// <summary>
			/// The back key behaves like the close button, with the same busy guard.
			/// </summary>
			public override void OnBackKey()
			{
				if (isTask)
				{
					return;
				}

				isTask = true;
				ClickCloseButton();
				isTask = false;
			}

			/// <summary>
			/// Places the preview camera from the summed local positions of the panel, preview area
			/// and backdrop, plus the backdrop's scale.
			/// </summary>
			private void InitPreview()
			{
				CommonUtil.SetPreviewCameraSetting(m_PrevCamera, transform.localPosition + previewArea.transform.localPosition + previewBack.transform.localPosition, previewBack.transform.localScale);
			}

			/// <summary>
			/// Stops any running preview and destroys the preview object explicitly when the panel
			/// goes away.
			/// </summary>
			private void OnDestroy()
			{
				if (m_AvatarPreviewObject != null)
				{
					m_AvatarPreview.PreviewEnd();
					m_AvatarPreview = null;
					Destroy(m_AvatarPreviewObject);
				}
			}

			private void SetFocus()
			{
				focusComponent = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.Default, gameObject);
			}

			/// <summary>
			/// Focus navigation order: filter button, each bar, page arrows, detail, OK, preview,
			/// target change, close.
			/// </summary>
			private List<GameObject> GetFocusObjList()
			{
				var objList = new List<GameObject>();

				objList.Add(this.filterButton);

				for (var i = 0; i < BarList.Count; i++)
				{
					objList.Add(BarList[i].gameObject);
				}

				objList.Add(barPage_control.LeftArrowObject);
				objList.Add(barPage_control.RightArrowObject);
				objList.Add(this.detailButton);
				objList.Add(this.okButton);
				objList.Add(this.previewButton);
				objList.Add(this.dstDrawerChangeButton);
				objList.Add(this.closeButton);

				return objList;
			}
		}
}
