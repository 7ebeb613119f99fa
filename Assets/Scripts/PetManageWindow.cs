/*
 * A Unity UI panel for managing the player's pets. Start shows the preview layout and runs Init,
 * which fetches the pet list through GetPetList, picks out the pet the current player is taking
 * along, and fills the labels, the 3D viewer and the status text. Clicks are routed by button name
 * in OnClickTask; most open a child window, hide this panel, and on that window's callback show it
 * again and rerun Init so the data is fresh. Clicks are ignored until both this panel and the
 * shared StatusWindowManager report that they are initialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PetManageWindow : UiPanelControl
{
	private readonly string NON_SELECT_SPRITE = "t_color_010";

	private readonly string SELECT_SPRITE = "t_color_040_04";

	/// <summary>
	/// Translucent green tint for the selected tab background: an alpha of 80 out of 255 is about
	/// 31% opacity.
	/// </summary>
	private readonly Color32 BUTTON_SELECT_COLOR = new Color32(84, 255, 0, 80);

	/// <summary>
	/// Opaque grey that AllButtonEnable applies to the sub-menu buttons when the player has no
	/// pets.
	/// </summary>
	private readonly Color32 BUTTON_OFF_COLOR = new Color32(121, 121, 121, 255);

	/// <summary>
	/// Non is a sentinel meaning no layout has been applied yet, so the next SetWindowMode call
	/// always takes effect.
	/// </summary>
	public enum WindowMode
	{
		Non,
		Preview,
		Status
	}

	//左上のタイトルラベル
	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	//サブメニューのラベル
	[SerializeField]
	private UILabel m_BoxButtonLabel;

	[SerializeField]
	private UILabel m_CreEvoButtonLabel;

	[SerializeField]
	private UILabel m_SellButtonLabel;

	[SerializeField]
	private UILabel m_CopperCoinGashaButtonLabel;

	[SerializeField]
	private UILabel m_ShopButtonLabel;

	//ステータスボタンラベル
	[SerializeField]
	private UILabel m_PreviewButtonLabel;

	[SerializeField]
	private UILabel m_StatusButtonLabel;

	[SerializeField]
	private UILabel m_StrollButtonLabel;

	[SerializeField]
	private UILabel m_FoodButtonLabel;

	//説明ラベル
	[SerializeField]
	private UILabel m_CloseButtonLabel;

	[SerializeField]
	private UILabel m_TextLabel;

	[SerializeField]
	private GameObject m_PreviewButtonObj;

	[SerializeField]
	private GameObject m_StatusButtonObj;

	[SerializeField]
	private GameObject m_helpBookButtonObj;


	//ステータスボタン背景
	[SerializeField]
	private UISprite m_PreviewButtonBack;

	[SerializeField]
	private UISprite m_StatusButtonBack;

	[SerializeField]
	private UISprite m_BoxButtonBack;

	[SerializeField]
	private UISprite m_CreEvoButtonBack;

	[SerializeField]
	private UISprite m_SellButtonBack;

	[SerializeField]
	private UISprite m_CopperCoinGashaButtonBack;

	[SerializeField]
	private UISprite m_StrollButtonBack;

	[SerializeField]
	private GameObject m_PreviewModeObj;

	[SerializeField]
	private PetViewer m_PetViewer;

	[SerializeField]
	private GameObject m_StatusModeObj;

	[SerializeField]
	private ItemDescPanel m_StateDescPanel;


	/// <summary>
	/// Pets returned by GetPetList. The taken pet, if any, comes first.
	/// </summary>
	private PetData[] m_PetDatas;
	/// <summary>
	/// Null when the current player is not taking any pet. This drives which layout Init shows.
	/// </summary>
	private PetData? m_TakePetData;
	private PetsElement m_PetElement;
	private HelpBookElement m_helpBookElement;
	private UIFocusableComponent m_FocusCom;
	/// <summary>
	/// Called with Cancel from Delete when the window closes.
	/// </summary>
	private Action<GameConstants.WindowResult> m_Result;
	private WindowMode m_SelectMode;
	/// <summary>
	/// Stays false while Init is running. OnChildClick checks it so clicks against half-loaded data
	/// are dropped.
	/// </summary>
	private bool isInitialize;

	protected virtual StatusWindowManager statusWindowManager { get; set; }

	protected virtual PetFoodChooseMenu petFoodChooseMenu { get; set; }

	public static PetManageWindow Create(Action<GameConstants.WindowResult> result)
	{
		// The window is built from a prefab at this resource path, and the caller's callback is
		// stored on the returned instance.
		PetManageWindow window = CommonApiBase.CreateUi("Prefabs/CommonPanelControl/UiWindow/Overlay/PetManageWindow/PetManageWindow", "PetManageWindow").GetComponent<PetManageWindow>();
		window.m_Result = result;
		return window;
	}

	protected override void Awake()
	{
		base.Awake();
		// The status manager is created here, before Init runs. Init starts its pet-info load, and
		// click handling waits for its isInitialize flag.
		statusWindowManager = StatusWindowManager.Create(true);
		m_LeftTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_MANAGEMENT);
		m_StrollButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STROLL_PET);
		m_BoxButtonLabel.text = string.Empty;
		// The shop button is hidden when either the platform setting or the shop manager's static
		// flag says the shop is ignored. The test is further down, after the labels are set.
		bool flag = AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop;
		flag = flag || AcShopManager.ignore_ac_shop;
		m_CreEvoButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_CRE);
		m_SellButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_SHOP);
		m_CopperCoinGashaButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_TICKET);
		m_ShopButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.GASHAPON_TITLE);
		m_PreviewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTN_PREVIEW);
		m_StatusButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_INFO);
		m_CloseButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.BTN_CLOSE);
		m_TextLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_DESC8);
		// The explanatory text is only shown by Init when the player has no taken pet.
		m_TextLabel.enabled = false;
		if (flag && m_ShopButtonLabel.transform.parent != null)
		{
			m_ShopButtonLabel.transform.parent.gameObject.SetActive(false);
		}
		SetHelpBookElement();
		SetFocus();
	}

	private IEnumerator Start()
	{
		SetWindowMode(WindowMode.Preview);
		// Init resets m_SelectMode to Non, so the Preview layout applied here is applied again
		// inside Init once a taken pet is known.
		yield return Init();
	}

	private IEnumerator Init()
	{
		isInitialize = false;
		// A connection dialog covers the panel while data loads. DeleteConnectDialog removes it at
		// the end of Init.
		CommonUtilBase.CreateConnectDialog();
		m_PetDatas = null;
		m_TakePetData = null;
		m_SelectMode = WindowMode.Non;
		yield return PetManageWindow.GetPetList(delegate(List<PetData> arg1, PetData? arg2)
		{
			m_PetDatas = arg1.ToArray();
			m_TakePetData = arg2;
		});
		StartCoroutine(statusWindowManager.GetPetInfo());
		// The pet count fills the first placeholder of the PET_CHANGE string. For example, 3 pets
		// gives the format string with 0 replaced by 3.
		m_BoxButtonLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.PET_CHANGE), m_PetDatas.Length);

		// With no taken pet, the preview and status tabs are hidden, the food button is greyed
		// with its collider turned off, and the 3D model is removed.
		if (!m_TakePetData.HasValue)
		{
			m_RightTitleLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GET);
			m_TextLabel.enabled = true;
			m_PreviewButtonObj.SetActive(false);
			m_StatusButtonObj.SetActive(false);
			m_PreviewModeObj.SetActive(false);
			m_StatusModeObj.SetActive(false);
			m_StrollButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STROLL_PET_DISABLE);
			m_FoodButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GIVE_FOOD);
			m_FoodButtonLabel.color = Color.gray;
			m_FoodButtonLabel.transform.parent.GetComponent<Collider>().enabled = false;
			m_PetViewer.EnableModel = false;
			m_PetViewer.DestroyModel();
		}
		else
		{
			// The master data entry for the pet is looked up by pet_no. Its max_lv is later
			// compared with the pet's level when feeding.
			m_PetElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_TakePetData.Value.pet_no);
			m_RightTitleLabel.text = PetStatusWindow.GetPetNameText(m_TakePetData.Value, m_PetElement);
			m_TextLabel.enabled = false;
			m_PreviewButtonObj.SetActive(true);
			m_StatusButtonObj.SetActive(true);
			SetWindowMode(WindowMode.Preview);
			m_StrollButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.STROLL_PET);
			m_FoodButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.PET_GIVE_FOOD);
			m_FoodButtonLabel.color = Color.white;
			m_FoodButtonLabel.transform.parent.GetComponent<Collider>().enabled = true;
			m_PetViewer.Init(m_PetElement);
			// Init waits for the status text before enabling buttons, so the status tab is filled
			// when clicks are allowed again.
			yield return PetStatusWindow.GetStatusText(delegate (string text)
			{
				m_StateDescPanel.DescText = text;
			}, m_TakePetData.Value);
		}

		// The sub-menu buttons depend on owning any pet, not on taking one. A player with pets but
		// none taken can still open the box, synthesis, sell and stroll buttons.
		if (m_PetDatas.Length > 0)
		{
			AllButtonEnable(true);
		}
		else
		{
			AllButtonEnable(false);
		}

		CommonUtilBase.DeleteConnectDialog();
		isInitialize = true;
	}

	private void SetWindowMode(WindowMode mode)
	{
		// Nothing is redrawn when the mode is unchanged. The preview tab also enables the 3D
		// model, and the status tab turns it off.
		if (m_SelectMode != mode)
		{
			m_SelectMode = mode;
			if (m_SelectMode == WindowMode.Preview)
			{
				m_StatusModeObj.SetActive(false);
				m_PreviewModeObj.SetActive(true);
				m_PetViewer.EnableModel = true;
				m_PreviewButtonBack.color = BUTTON_SELECT_COLOR;
				m_PreviewButtonBack.spriteName = SELECT_SPRITE;
				m_StatusButtonBack.color = Color.white;
				m_StatusButtonBack.spriteName = NON_SELECT_SPRITE;
			}
			else
			{
				m_PreviewModeObj.SetActive(false);
				m_StatusModeObj.SetActive(true);
				m_PetViewer.EnableModel = false;
				m_PreviewButtonBack.color = Color.white;
				m_PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
				m_StatusButtonBack.color = BUTTON_SELECT_COLOR;
				m_StatusButtonBack.spriteName = SELECT_SPRITE;
			}
		}
	}

	private void Delete()
	{
		// The caller is told Cancel before the panel, the viewer and the status manager's object
		// are destroyed.
		m_Result(GameConstants.WindowResult.Cancel);
		UnityEngine.Object.Destroy(base.gameObject);
		UnityEngine.Object.Destroy(m_PetViewer);
		UnityEngine.Object.Destroy(statusWindowManager.gameObject);
	}

	/// <summary>
	/// Each button gets its label and background tinted and the collider on the label's parent
	/// toggled, so a disabled button neither looks nor reacts as clickable.
	/// </summary>
	private void AllButtonEnable(bool enable)
	{
		Color color = (enable ? Color.white : ((Color)BUTTON_OFF_COLOR));
		m_StrollButtonLabel.color = color;
		m_StrollButtonBack.color = color;
		m_BoxButtonBack.color = color;
		m_BoxButtonLabel.color = color;
		m_BoxButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
		m_CreEvoButtonBack.color = color;
		m_CreEvoButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
		m_CreEvoButtonLabel.color = color;
		m_SellButtonBack.color = color;
		m_SellButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
		m_SellButtonLabel.color = color;
		m_StrollButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
		m_CopperCoinGashaButtonLabel.transform.parent.GetComponent<Collider>().enabled = enable;
		m_CopperCoinGashaButtonLabel.color = color;
		m_CopperCoinGashaButtonBack.color = color;
	}

	public override void OnChildClick(GameObject component)
	{
		// Clicks that arrive while either Init or the status manager's pet-info load is still
		// running are dropped, not queued.
		if (isInitialize && statusWindowManager.isInitialize)
		{
			StartCoroutine(OnClickTask(component));
		}
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		switch (component.name)
		{
			// The box and stroll buttons open the same pet box window, which receives the pet list
			// and the taken pet.
			case "PetChangeButton":
			case "StrollButton":
				PetBoxWindow.Create(delegate (GameConstants.WindowResult res)
				{
					base.gameObject.SetActive(true);
					StartCoroutine(Init());
				}, m_PetDatas, m_TakePetData);
				base.gameObject.SetActive(false);
				break;
			case "PetSynButton":
				PetSynEvoMenuWindow.Create(delegate (GameConstants.WindowResult res)
				{
					base.gameObject.SetActive(true);
					StartCoroutine(Init());
				}, m_PetDatas);
				base.gameObject.SetActive(false);
				break;
			case "PetSellButton":
				ClickSellButton();
				break;
			case "CopperCoinGashaButton":
				CopperCoinGashaManager.Create(delegate (GameConstants.WindowResult res)
				{
					base.gameObject.SetActive(true);
					StartCoroutine(Init());
				});
				base.gameObject.SetActive(false);
				break;
			case "AcShopButton":
				// The shop callback shows the panel again without rerunning Init. It also hides
				// the main UI and sets the scene's invalidGamePlay flag.
				AcShopManager.Create(delegate (GameConstants.WindowResult res)
				{
					base.gameObject.SetActive(true);
					UIManager.MainUIVisible = false;
					SceneManager.invalidGamePlay = true;
				}, AcShopTopWindow.AcShopCategory.PET_ID, null);
				base.gameObject.SetActive(false);
				break;
			case "StatusButton":
				SetWindowMode(WindowMode.Status);
				break;
			case "HelpButton":
				OnClickHelpBook();
				break;
			case "CloseButton":
				Delete();
				break;
			case "PreviewButton":
				SetWindowMode(WindowMode.Preview);
				break;
			case "FoodButton":
				{
					// The food button does nothing when no pet is taken.
					if (m_TakePetData.HasValue)
					{
						// The bag is refreshed from the server before the food list is built, so
						// it reflects current inventory.
						yield return StatusWindowManager.Inst.BagUpdateTask();
						List<InventoryListResponsePacket.Bag> foodItems = CreatePetFoodItemList(StatusWindowManager.Inst.TakingPetData.Value);
						// The max-level check comes first. A pet at or above max_lv gets the first
						// notice even if food is available, and the food menu opens only when at
						// least one matching item exists.
						if (m_PetElement.max_lv <= StatusWindowManager.Inst.TakingPetData.Value.st_lv)
						{
							OkWindowExec.Create(delegate (bool res)
							{
								base.gameObject.SetActive(true);
							}, StringTable.GetStringTable(StringTable.TableData.PET_STROLL), StringTable.GetStringTable(StringTable.TableData.PET_STROLL_DESC1));
						}
						else if (foodItems != null && foodItems.Count > 0)
						{
							petFoodChooseMenu = PetFoodChooseMenu.Create(delegate (GameConstants.WindowResult res)
							{
								UnityEngine.Object.Destroy(petFoodChooseMenu.gameObject);
								base.gameObject.SetActive(true);
								// Data is reloaded only when the food menu returns Ok. Any other
								// result just shows the panel again.
								if (res == GameConstants.WindowResult.Ok)
								{
									StartCoroutine(Init());
								}
							}, foodItems, m_TakePetData.Value);
						}
						else
						{
							OkWindowExec.Create(delegate (bool res)
							{
								base.gameObject.SetActive(true);
							}, StringTable.GetStringTable(StringTable.TableData.PET_STROLL), StringTable.GetStringTable(StringTable.TableData.PET_STROLL_DESC2));
						}
						// The panel is hidden after the popup is created, and each popup's
						// callback shows it again.
						base.gameObject.SetActive(false);
					}
					break;
				}
		}
	}

	/// <summary>
	/// Returns the bag entries whose itemNo is on the pet type's food list, in bag order. Duplicate
	/// stacks of one item are all kept, and an empty bag gives an empty list.
	/// </summary>
	private List<InventoryListResponsePacket.Bag> CreatePetFoodItemList(PetData pet)
	{
		List<InventoryListResponsePacket.Bag> itemList = StatusWindowManager.Inst.ItemList;
		List<InventoryListResponsePacket.Bag> foodItems = new List<InventoryListResponsePacket.Bag>();
		List<int> useFoodList = GlobalResources.GLOBAL_RESOURCES.petFoodItemData.GetUseFoodList(pet.pet_no);
		foreach (InventoryListResponsePacket.Bag item in itemList)
		{
			if (useFoodList.Contains(item.itemNo))
			{
				foodItems.Add(item);
			}
		}
		return foodItems;
	}

	private void ClickSellButton()
	{
		List<PetData> retlist = new List<PetData>();
		foreach (PetData pet in m_PetDatas)
		{
			// Only pets that are unlocked and have a taking_mode of 0 are offered for sale, so the
			// taken pet is never listed.
			if (!pet.lock_flg && pet.taking_mode == 0)
			{
				retlist.Add(pet);
			}
		}
		// menu is declared before Create so the callback can destroy it. Whatever the result, the
		// callback reloads data with Init.
		PetChooseMenu menu = null;
		menu = PetChooseMenu.Create(delegate (GameConstants.WindowResult result, List<PetData> selected)
		{
			UnityEngine.Object.Destroy(menu.gameObject);
			base.gameObject.SetActive(true);
			StartCoroutine(Init());
		}, PetChooseMenu.MenuMode.SELL_SELECT, retlist);
		base.gameObject.SetActive(false);
	}

	public override void OnBackKey()
	{
		// The back key is ignored while an overlay panel exists, so it closes that overlay's
		// context rather than this window.
		if (OverlayUiPanelControl.isExist)
		{
			return;
		}
		Delete();
	}

	private void OnClickHelpBook()
	{
		// The help button was already hidden in SetHelpBookElement when no element was found. This
		// check covers the null case anyway.
		if (!(m_helpBookElement == null))
		{
			base.gameObject.SetActive(false);
			HelpContentExec helpContentExec = HelpContentExec.Create(delegate (bool res)
			{
				base.gameObject.SetActive(true);
			}, m_helpBookElement);
		}
	}

	public static IEnumerator GetPetList(Action<List<PetData>, PetData?> dst)
	{
		List<PetData> petList = new List<PetData>();
		PetData? take_pet = null;
		yield return CommonApi.PetListingStart((Action<PetData[]>)delegate (PetData[] petDatas)
		{
			foreach (PetData pet_data in petDatas)
			{
				// Entries with a pet_no or pet_uid of 0 or less are skipped.
				if (pet_data.pet_no > 0 && pet_data.pet_uid > 0)
				{
					// A pet counts as taken when its taking_mode is non-zero and it belongs to the
					// local player's character. It is inserted at index 0. If two entries matched,
					// both would go to the front and the later one would become take_pet.
					if (pet_data.taking_mode != 0 && pet_data.taking_character_no == PlayerController.inst.fieldPlayer.playerNo)
					{
						take_pet = pet_data;
						petList.Insert(0, pet_data);
					}
					else
					{
						petList.Add(pet_data);
					}
				}
			}
		});
		// dst is called only after the listing coroutine has finished and its callback has filled
		// the list.
		dst(petList, take_pet);
	}

	private void SetHelpBookElement()
	{
		// Help is shown only when an invite entry exists for this window and is enabled. Otherwise
		// m_helpBookElement stays null and the help button is hidden.
		ContentInviteElement? contentInviteElement = GlobalResources.GLOBAL_RESOURCES.contentInviteData.Find(UiWindowNameEnum.PetManageWindow);
		if (contentInviteElement.HasValue)
		{
			ContentInviteElement value = contentInviteElement.Value;
			if (value.isEnable)
			{
				m_helpBookElement = GlobalResources.GLOBAL_RESOURCES.helpBookData.find(contentInviteElement.Value.help_book_id);
			}
		}
		if (m_helpBookElement == null)
		{
			m_helpBookButtonObj.SetActive(false);
		}
	}

	private void SetFocus()
	{
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.SINGLE_COLUMN, base.gameObject);
		// The cancel key moves focus to the close button instead of closing the window. OnBackKey
		// handles actual closing.
		m_FocusCom.onCancelKeyAction = delegate
		{
			m_FocusCom.SelectObject(m_CloseButtonLabel.transform.parent.gameObject, false);
		};
	}

	/// <summary>
	/// The list order sets the single-column focus order: sub-menu buttons, close, the two tabs,
	/// the description panel's own focus targets, and finally the stroll button.
	/// </summary>
	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> focusObjs = new List<GameObject>();
		focusObjs.Add(m_BoxButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CreEvoButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_SellButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CopperCoinGashaButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_ShopButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_CloseButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_PreviewButtonLabel.transform.parent.gameObject);
		focusObjs.Add(m_StatusButtonLabel.transform.parent.gameObject);
		focusObjs.AddRange(m_StateDescPanel.GetFocusObjList());
		focusObjs.Add(m_StrollButtonLabel.transform.parent.gameObject);
		return focusObjs;
	}
}
