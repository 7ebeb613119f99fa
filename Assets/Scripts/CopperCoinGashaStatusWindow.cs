/*
 * Shows a detail dialog for one item, looked up by number, with two tabs. The preview tab shows a
 * 3D model: furniture through ModelViewer, pets through PetViewer, and previewable equipment
 * through AvatarPreview. The status tab shows a description panel. Create instantiates the prefab
 * and calls Initialize, which branches on the item kind. Pet and general items load in coroutines
 * wrapped in a connect dialog, and the coroutine then picks the tab. m_dispMode records the
 * current tab so that pressing the already-selected tab button does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CopperCoinGashaStatusWindow : UiPanelControl
{
	// 子ウィンドウのプレハブリソースがあるパス.
	private static readonly string RESOURCE_PATH = "cmn/dlg_pets_status_detail";

	[SerializeField]
	private UILabel m_title_label;

	[SerializeField]
	private UILabel m_preview_button_label;

	[SerializeField]
	private UILabel m_status_button_label;

	[SerializeField]
	private UILabel m_close_button_label;

	/// <summary>
	/// Each button is the parent GameObject of its label, so every button lookup here depends on
	/// that hierarchy in the prefab.
	/// </summary>
	protected GameObject close_button { get { return m_close_button_label.transform.parent.gameObject; } }
	protected string close_button_label_text { set { m_close_button_label.text = value; } }
	protected GameObject preview_button { get { return m_preview_button_label.transform.parent.gameObject; } }
	protected GameObject status_button { get { return m_status_button_label.transform.parent.gameObject; } }
	protected ItemDescPanel item_desc_panel { get { return m_states_desc_panel; } }

	public string status_button_label_text { set { m_status_button_label.text = value; } }

	[SerializeField]
	private UISprite m_preview_button_back;

	[SerializeField]
	private UISprite m_status_button_back;

	[SerializeField]
	private UISprite m_viewer_back;

	[SerializeField]
	private GameObject m_preview_mode_root;

	[SerializeField]
	private PetViewer m_pet_viewer;

	[SerializeField]
	private AvatarPreview m_avatar_viewer;

	[SerializeField]
	private Camera m_avatar_camera;

	[SerializeField]
	private Vector3 m_avatar_camera_local_position;

	[SerializeField]
	private UIViewport m_avatar_camera_view_port;

	[SerializeField]
	private bool m_avatar_viewer_light;

	[SerializeField]
	private Transform m_preview_top_left;

	[SerializeField]
	private Transform m_preview_bottom_right;

	[SerializeField]
	private GameObject m_preview_collider;

	[SerializeField]
	private GameObject m_status_mode_root;
	[SerializeField]
	private ItemDescPanel m_states_desc_panel;
	/// <summary>
	/// Set by Initialize, and null when the item number is not found in itemData; ShowPreviewWindow
	/// checks for that null case.
	/// </summary>
	private ItemElement m_element;

	private ModelViewer m_model_viewer;

	/// <summary>
	/// The two tab backgrounds swap between these sprite names to mark which tab is selected.
	/// </summary>
	private static readonly string NON_SELECT_SPRITE = "btn_base";
	private static readonly string SELECT_SPRITE = "btn_tab";

	/// <summary>
	/// The green tint (alpha 80 of 255) goes on the selected tab's background, and the other tab is
	/// reset to white.
	/// </summary>
	private static readonly Color32 BUTTON_SELECT_COLOR = new Color32(84, 255, 0, 80);

	private enum DispMode
	{
		None,
		Viewer,
		Status,
	}

	/// <summary>
	/// Stays None until the first Show call, so before that neither tab button is ignored by the
	/// CheckToExec guards.
	/// </summary>
	private DispMode m_dispMode = DispMode.None;

	/// <summary>
	/// Builds the window from the prefab resource and runs Initialize right away, so callers get a
	/// window that is already filling itself.
	/// </summary>
	public static CopperCoinGashaStatusWindow Create(int item_no)
	{
		CopperCoinGashaStatusWindow instance =
				CommonApiBase.CreateUi("cmn/dlg_pets_status_detail", RESOURCE_PATH)
				.GetComponent<CopperCoinGashaStatusWindow>();
		instance.Initialize(item_no);
		return instance;
	}

	protected override void Awake()
	{
		base.Awake();
		m_close_button_label.text = StringTable.GetStringTable((StringTable.TableData)0); //!< 閉じる
		m_preview_button_label.text = StringTable.GetStringTable((StringTable.TableData)3879);	//!< プレビュー
		m_status_button_label.text = StringTable.GetStringTable((StringTable.TableData)3880);	//!< ステータス
		// Each handler is attached to the button object, which is the label's parent, not to the
		// label itself.
		m_close_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = ClickCloseButton;
		m_preview_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = CheckToExecShowPreview;
		m_status_button_label.transform.parent.gameObject.AddComponent<ActionCommandComponent>().action = CheckToExecShowStatus;
		// Initialize, SetFurniture and ShowPreviewWindow all use m_model_viewer, so Awake must
		// have run before Initialize is called.
		m_model_viewer = ModelViewer.Create(gameObject, m_preview_top_left, m_preview_bottom_right, m_preview_collider);
		SetFocus();
	}

	void Start()
	{
		// Runs once before the first frame update and puts the avatar viewer's root, model and
		// camera back to their reset state.
		m_avatar_viewer.ResetRootPos();
		m_avatar_viewer.ResetModelTransform();
		m_avatar_viewer.ResetPreviewCamera();
	}

	/**
	 * @brief   初期化（ウィンドウを生成する時に必ずコールして下さい）.
	 */
	public void Initialize(int item_no)
	{
		m_element = GlobalResources.GLOBAL_RESOURCES.itemData.find(item_no);
		// For an unknown item, the pet model and avatar preview are cleared, the title and
		// description are emptied, and the empty preview tab is shown.
		if (m_element == null)
		{
			m_pet_viewer.DestroyModel();
			m_avatar_viewer.PreviewEnd();
			m_title_label.text = string.Empty;
			m_states_desc_panel.DescText = string.Empty;
			ShowPreviewWindow();
			return;
		}

		// Furniture is set up synchronously, with no coroutine and no connect dialog.
		if (m_element.isFurniture)
		{
			m_preview_button_label.transform.parent.gameObject.SetActive(true);
			m_status_button_label.transform.parent.gameObject.SetActive(true);

			SetFurniture(m_element);
		}
		else if (m_element.isPet)
		{
			// For a pet item, generalValue1 holds the key into petsData.
			PetsElement petsElement = GlobalResources.GLOBAL_RESOURCES.petsData.find(m_element.generalValue1);

			StartCoroutine(SetPetsElement(petsElement));

			m_preview_button_label.transform.parent.gameObject.SetActive(true);
			m_status_button_label.transform.parent.gameObject.SetActive(true);
		}
		else
		{
			StartCoroutine(SetItemElement(m_element));
			// When isPrev is false both tab buttons are hidden, so the tab chosen by
			// SetItemElement cannot be changed.
			if (m_element.isPrev)
			{
				m_preview_button_label.transform.parent.gameObject.SetActive(true);
				m_status_button_label.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				m_preview_button_label.transform.parent.gameObject.SetActive(false);
				m_status_button_label.transform.parent.gameObject.SetActive(false);
			}
		}
	}

	/**
	 * @brief   プレビューウィンドウ（装備品を装備した仲間を表示するもの）を表示
	 */
	void ShowPreviewWindow()
	{
		m_status_mode_root.SetActive(false);
		m_preview_mode_root.SetActive(true);

		m_model_viewer.is_enabled_preview = true;
		m_pet_viewer.EnableModel = true;
		m_avatar_viewer.gameObject.SetActive(true);

		// Only isPrev items start an avatar preview; the null check covers the not-found path from
		// Initialize.
		if (m_element != null && m_element.isPrev)
		{
			m_avatar_viewer.PreviewStart(m_element);
		}

		m_preview_button_back.color = BUTTON_SELECT_COLOR;
		m_preview_button_back.spriteName = SELECT_SPRITE;

		m_status_button_back.color = Color.white;
		m_status_button_back.spriteName = NON_SELECT_SPRITE;

		m_dispMode = DispMode.Viewer;
	}

	/**
	 * @brief   ステータスウィンドウを表示
	 */
	void ShowStatusWindow()
	{
		m_status_mode_root.SetActive(true);
		m_preview_mode_root.SetActive(false);
		m_model_viewer.is_enabled_preview = false;
		m_pet_viewer.EnableModel = false;


		m_status_button_back.color = BUTTON_SELECT_COLOR;
		m_status_button_back.spriteName = SELECT_SPRITE;

		m_preview_button_back.spriteName = NON_SELECT_SPRITE;
		m_preview_button_back.color = Color.white;

		// Hiding the avatar viewer keeps its model off screen while the status tab is shown.
		m_avatar_viewer.gameObject.SetActive(false);

		m_dispMode = DispMode.Status;
	}

	private void SetFurniture(ItemElement element)
	{
		// int.TryParse writes 0 to prev_no when parsing fails, so the default of 2 survives only
		// when the constant is missing altogether.
		int prev_no = 2;
		ConstElement const_element = GlobalResources.GLOBAL_RESOURCES.constData.Find("furniturePrevConstNo");
		if (const_element != null)
		{
			int.TryParse(const_element.value[0], out prev_no);
		}

		// The preview info built from the furniture key and prev_no supplies both the model to
		// start and the status text.
		MyRoomFurnitureStatusPreveiwInfo info = new MyRoomFurnitureStatusPreveiwInfo(element.generalValue1, prev_no);

		m_title_label.text = element.jpName;
		m_model_viewer.PreviewStart(info.preview_starter);
		m_states_desc_panel.DescText = info.status_text;
		ShowPreviewWindow();
	}
	

	IEnumerator SetItemElement(ItemElement element)
	{
		// The connect dialog stays up until the description has loaded and a tab has been chosen.
		CommonUtilBase.CreateConnectDialog();
		m_title_label.text = element.jpName;
		if (element.isEquipUniqueInfo)
		{
			// Items with unique equipment info get a table string and their itemLv appended to the
			// name.
			m_title_label.text = string.Concat(m_title_label.text, StringTable.GetStringTable((StringTable.TableData)4008), element.itemLv);
		}
		yield return SetStatusText(element);
		// Avatar weapons and armor open on the preview tab; every other item opens on the status
		// tab.
		if (element.isAvatarWeapon || element.isAvatarArmor)
		{
			ShowPreviewWindow();
		}
		else
		{
			ShowStatusWindow();
		}
		CommonUtilBase.DeleteConnectDialog();
	}

	IEnumerator SetPetsElement(PetsElement element)
	{
		CommonUtilBase.CreateConnectDialog();
		m_title_label.text = element.pet_name;
		// The pet's rank is appended to its name after the same table string used for item levels.
		m_title_label.text = string.Concat(m_title_label.text, StringTable.GetStringTable((StringTable.TableData)4008), element.rank);

		// Waits for the pet model to be ready before switching to the preview tab; the status text
		// loads afterwards, while the model is already visible.
		yield return m_pet_viewer.InitTask(element);

		ShowPreviewWindow();
		yield return SetStatusText(element);
		CommonUtilBase.DeleteConnectDialog();
	}

	IEnumerator SetStatusText(ItemElement element)
	{
		// Builds a minimal bag entry holding only the item number and uneven_reduce = 1, so the
		// description is built from master data rather than from an owned item.
		InventoryListResponsePacket.Bag cinfo = new InventoryListResponsePacket.Bag();
		cinfo.itemNo = element.itemNo;
		cinfo.uneven_reduce = 1;

		// The callback writes the generated description straight into the status panel.
		yield return ItemDescription.SetDescription(cinfo, 0, (dec) => m_states_desc_panel.DescText = dec.desc, false, false, true);
	}

	IEnumerator SetStatusText(PetsElement element)
	{
		string statusText = string.Empty;
		// The callback fills statusText while this call is awaited, so the newline and pet
		// description are appended after any bonus lines. If info is null, the panel shows just a
		// newline followed by the description.
		yield return CommonApi.PetGetStatusEffectStart(
			info =>
			{
				if (info != null)
				{
					PetGetStatusEffectResponse.Info strInfo = info.Value;
					if (strInfo.add_hp != 0)
					{
						// Each nonzero bonus adds one formatted line holding its value; bonuses
						// equal to zero are skipped.
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1287) + "啾啾嬭{0}敪", strInfo.add_hp);
					}
					strInfo = info.Value;
					if (strInfo.add_str != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1262) + "啾啾嬭{0}敪", strInfo.add_str);
					}
					strInfo = info.Value;
					if (strInfo.add_int != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1263) + "啾啾嬭{0}敪", strInfo.add_int);
					}
					strInfo = info.Value;
					if (strInfo.add_vit != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1264) + "啾啾嬭{0}敪", strInfo.add_vit);
					}
					strInfo = info.Value;
					if (strInfo.add_men != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1265) + "啾啾嬭{0}敪", strInfo.add_men);
					}
					strInfo = info.Value;
					if (strInfo.add_dex != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1266) + "啾啾嬭{0}敪", strInfo.add_dex);
					}
					strInfo = info.Value;
					if (strInfo.add_sp != 0)
					{
						statusText = statusText + string.Format(StringTable.GetStringTable((StringTable.TableData)1288) + "啾啾嬭{0}敪", strInfo.add_sp);
					}
				}
			}
			, element.pet_no, 1);
		statusText = statusText + "\n";
		statusText = statusText + element.pet_desc;
		m_states_desc_panel.DescText = statusText;
	}

	public override void OnChildClick(GameObject component)
	{
		// 各ボタンの処理.
		Collider collider = component.GetComponent<Collider>();
		// Clicks on objects whose collider is missing or disabled are ignored.
		if (collider != null && collider.enabled)
		{
			ButtonCommandComponent cmd = component.GetComponent<ButtonCommandComponent>();
			if (cmd != null)
			{
				cmd.Execute();
			}
		}
	}

	public override void OnBackKey()
	{
		// The back key goes through the same click path as the close button, so it acts only if
		// that button's collider is enabled and it carries a ButtonCommandComponent.
		OnChildClick(m_close_button_label.transform.parent.gameObject);
	}

	private void ClickCloseButton()
	{
		// Only hides the window, without destroying it; OnDisable then hides the avatar viewer as
		// well.
		gameObject.SetActive(false);
	}

	public void SetFocus()
	{
		// Registers the tab buttons, the panel's focus objects and the close button in ADD mode,
		// with the close button selected first.
		UIFocusableComponent color_window = UIFocusableComponent.CreateAndSetFocus(
			GetFocusObjects(), UIFocusableComponent.OperationMode.ADD, gameObject);

		color_window.SelectObject(m_close_button_label.transform.parent.gameObject, false);
	}

	public virtual GameObject[] GetFocusObjects()
	{
		// Focus order is preview tab, status tab, the description panel's own focus objects, then
		// close.
		List<GameObject> lstButtons = new List<GameObject>()
												{
													m_preview_button_label.transform.parent.gameObject,
													m_status_button_label.transform.parent.gameObject
												};

		lstButtons.AddRange(m_states_desc_panel.GetFocusObjList().ToArray());

		lstButtons.Add(m_close_button_label.transform.parent.gameObject);

		return lstButtons.ToArray();
	}
	void CheckToExecShowPreview()
	{
		// Skipped when the preview tab is already showing, so its avatar preview is not started
		// again.
		if(m_dispMode == DispMode.Viewer)
		{
			return;
		}

		ShowPreviewWindow();
	}
	void CheckToExecShowStatus()
	{
		// Skipped when the status tab is already showing.
		if (m_dispMode == DispMode.Status)
		{
			return;
		}

		ShowStatusWindow();
	}

	private void OnEnable()
	{
		// OnEnable and OnDisable keep the avatar viewer's visibility in step with the window's.
		m_avatar_viewer.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		m_avatar_viewer.gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		// The avatar viewer's GameObject is activated and then destroyed explicitly when the
		// window is destroyed.
		m_avatar_viewer.gameObject.SetActive(true);
		Destroy(m_avatar_viewer.gameObject);
	}
}
