/*
 * Runs the street stall window for choosing a sell type. OnChildClick and OnBackKey only set one
 * flag per button. Update reads those flags on the next frame, passes the chosen type to
 * StreetStallManager or starts a coroutine, and then clears every flag. Init resets the flags,
 * fills in the labels and starts ButtonInit. ButtonInit looks up the user's course, and that
 * result decides what the premium appoint button does. When the AC shop is turned off, the shop
 * button is removed and the premium appoint button stays hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StStallSellTypeSelectWindow : UiPanelControl
{
	[SerializeField]
	private GameObject m_SellButton;

	[SerializeField]
	private GameObject m_PremiumSellButton;

	[SerializeField]
	private GameObject m_BackButton;

	[SerializeField]
	private GameObject m_ShopButton;

	[SerializeField]
	private UILabel m_ButtonSellLabel;

	[SerializeField]
	private UILabel m_ButtonPremiumSellLabel;

	[SerializeField]
	private UILabel m_ButtonPremiumAppointSellLabel;

	[SerializeField]
	private UILabel m_ButtonBackLabel;

	[SerializeField]
	private UILabel m_LeftTitleLabel;

	[SerializeField]
	private UILabel m_RightTitleLabel;

	[SerializeField]
	private UILabel m_ShopButtonLabel;

	[SerializeField]
	private UISprite m_KeySprite;

	[SerializeField]
	private ItemDescPanel m_DescPanel;

	/// <summary>
	/// Set only by ButtonInit once the course query returns. Until then it is false, so an early
	/// premium appoint click goes to the course page path.
	/// </summary>
	private bool m_IsCoruseIn;

	/// <summary>
	/// Click flags are set by OnChildClick and OnBackKey and handled in Update. Because
	/// ButtonFlagInit clears them at the end of each Update, a click acts for one frame at most.
	/// </summary>
	private bool m_IsSellButton;

	private bool m_IsPremiumSellButton;

	private bool m_IsPremiumAppointSellButton;

	private bool m_IsBackButton;

	private bool m_IsShopButton;

	protected override void Awake()
	{
		base.Awake();
		// The label reference is nulled before the button is destroyed. SetText then skips the
		// shop label, and GetFocusObjList leaves out the shop button.
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			if (m_ShopButton != null)
			{
				m_ShopButtonLabel = null;
				Object.Destroy(m_ShopButton);
				m_ShopButton = null;
			}
		}
		// Runs after the shop button may have been removed, so the focus list matches the buttons
		// that are left.
		SetFocus();
	}

	private void Start()
	{
		SetText();
		CommonApiBase.AddDeleteUIObject(base.gameObject);
	}

	private void Update()
	{
		// Only the first set flag in this order is acted on. Any other flags set in the same frame
		// are cleared below without effect.
		if (m_IsSellButton)
		{
			StreetStallManager.inst.m_SellType = StreetStallManager.SellType.NORMAL;
			StreetStallManager.inst.ChangeSellSelect(true);
		}
		else if (m_IsPremiumSellButton)
		{
			StreetStallManager.inst.m_SellType = StreetStallManager.SellType.PREMIUM;
			StreetStallManager.inst.ChangeSellSelect(true);
		}
		else if (m_IsPremiumAppointSellButton)
		{
			StartCoroutine(ClickPremiumAppointSellButton());
		}
		else if (m_IsBackButton)
		{
			StreetStallManager.inst.ChangeSellCheckItem();
		}
		else if (m_IsShopButton)
		{
			StartCoroutine(ClickShopButton());
		}
		ButtonFlagInit();
	}

	private IEnumerator ClickShopButton()
	{
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			yield break;
		}
		// The window is moved 5000 units along x to hide it while the shop is open. The loop waits
		// until the Unity-destroyed shop window compares equal to null, and then the position is
		// restored.
		Vector3 savePos = base.gameObject.transform.localPosition;
		Vector3 hidePos = savePos;
		hidePos.x += 5000f;
		base.gameObject.transform.localPosition = hidePos;
		GameObject shopWindow = AcShopManager.Create(delegate
		{
		}, AcShopTopWindow.AcShopCategory.ITEM_GACHA_ID, AvabelSetting.Instance.GetDataOnPlatform().ACShopGachaIdAuction).gameObject;
		while (shopWindow != null)
		{
			yield return null;
		}
		base.gameObject.transform.localPosition = savePos;
		UIManager.MainUIVisible = false;
	}

	private IEnumerator ClickPremiumAppointSellButton()
	{
		// A user with a course sells directly as PREMIUM_APPOINT. Without a course, and with the
		// AC shop enabled, the course page opens, and a true result sends the stall back to its
		// first selection. With the shop disabled and no course, nothing happens.
		if (m_IsCoruseIn)
		{
			StreetStallManager.inst.m_SellType = StreetStallManager.SellType.PREMIUM_APPOINT;
			StreetStallManager.inst.ChangeSellSelect(true);
		}
		else if (!AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop && !AcShopManager.ignore_ac_shop)
		{
			Vector3 save_pos = base.transform.position;
			base.transform.position = new Vector3(save_pos.x + 5000f, save_pos.y, save_pos.z);
			CommonUtilBase.StartCoroutine(ACShopWindowManager.OpenCoursePageWithBilling(delegate(bool res)
			{
				// Puts back the position saved before the 5000 shift, whatever the result.
				transform.position = save_pos;
				if (res)
				{
					StreetStallManager.inst.ChangeFirstSelect();
				}
			}));
		}
		yield break;
	}

	public override void OnChildClick(GameObject component)
	{
		// Button object names must match exactly; any other name is ignored.
		string buttonName = component.name;
		if (buttonName != null)
		{
			if (buttonName == "ButtonSell")
			{
				m_IsSellButton = true;
			}
			else if (buttonName == "ButtonPremiumSell")
			{
				m_IsPremiumSellButton = true;
			}
			else if (buttonName == "ButtonPremiumAppointSell")
			{
				m_IsPremiumAppointSellButton = true;
			}
			else if (buttonName == "ButtonBack")
			{
				m_IsBackButton = true;
			}
			else if (buttonName == "ButtonShop")
			{
				m_IsShopButton = true;
			}
		}
	}

	public override void OnBackKey()
	{
		m_IsBackButton = true;
	}

	public void Init()
	{
		ButtonFlagInit();
		SetText();
		StartCoroutine(ButtonInit());
	}

	private void ButtonFlagInit()
	{
		m_IsSellButton = false;
		m_IsPremiumSellButton = false;
		m_IsPremiumAppointSellButton = false;
		m_IsBackButton = false;
		m_IsShopButton = false;
	}

	private void SetText()
	{
		ItemElement itemElement = null;
		int? premiumTicketItemNo = StreetStallManager.inst.PremiumTicketItemNo;
		if (premiumTicketItemNo.HasValue)
		{
			ItemData itemData = GlobalResources.GLOBAL_RESOURCES.itemData;
			premiumTicketItemNo = StreetStallManager.inst.PremiumTicketItemNo;
			// The item entry is looked up only when a ticket item number is set. Otherwise it
			// stays null and the premium button is disabled below.
			itemElement = itemData.find(premiumTicketItemNo.Value);
		}
		m_ButtonSellLabel.text = StringTable.GetStringTable((StringTable.TableData)1801);
		m_ButtonPremiumSellLabel.text = StringTable.GetStringTable((StringTable.TableData)1802);
		// The collider lives on the label's parent, which is the clickable button. Disabling it
		// blocks clicks, and the label is greyed with a suffix appended.
		if (itemElement == null || 0 >= StreetStallManager.inst.PremiumTicketCount)
		{
			m_ButtonPremiumSellLabel.GetComponent<Transform>().GetParent().gameObject.GetComponent<Collider>()
				.enabled = false;
			UILabel buttonPremiumSellLabel = m_ButtonPremiumSellLabel;
			buttonPremiumSellLabel.text = buttonPremiumSellLabel.text + string.Format("({0})", StringTable.GetStringTable((StringTable.TableData)1812));
			m_ButtonPremiumSellLabel.color = Color.gray;
		}
		else
		{
			// Appends the ticket item name, the current count and the count minus one. For
			// example, a count of 3 shows 3 and then 2 after the name.
			m_ButtonPremiumSellLabel.text = string.Concat(m_ButtonPremiumSellLabel.text, "(", itemElement.jpName, "Åö", StreetStallManager.inst.PremiumTicketCount, "/", (StreetStallManager.inst.PremiumTicketCount - 1).ToString());
			m_ButtonPremiumSellLabel.GetComponent<Transform>().GetParent().gameObject.GetComponent<Collider>()
				.enabled = true;
			m_ButtonPremiumSellLabel.color = Color.white;
		}
		m_ButtonBackLabel.text = StringTable.GetStringTable((StringTable.TableData)1806);
		if (m_ShopButtonLabel != null)
		{
			m_ShopButtonLabel.text = StringTable.GetStringTable((StringTable.TableData)3098);
		}
		m_LeftTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1810);
		m_RightTitleLabel.text = StringTable.GetStringTable((StringTable.TableData)1811);
		m_DescPanel.DescText = StringTable.GetStringTable((StringTable.TableData)1809);
	}

	private IEnumerator ButtonInit()
	{
		// Hidden while the course query runs, so it cannot be pressed while m_IsCoruseIn is still
		// unset.
		m_ButtonPremiumAppointSellLabel.transform.parent.gameObject.SetActive(false);
		CommonUtilBase.CreateConnectDialog();
		int courseType = 0;
		yield return MyPageCourseInfo.GetEnableCourseType_1Day(delegate(int ret)
		{
			courseType = ret;
		}, AccountInfo.inst.user_course_types);
		CommonUtilBase.DeleteConnectDialog();
		// Turns the numeric course type returned by the query into the flag read on click.
		m_IsCoruseIn = MyPageCourseInfo.IsCourseType_(courseType);
		if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreACShop || AcShopManager.ignore_ac_shop)
		{
			m_ButtonPremiumAppointSellLabel.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			m_ButtonPremiumAppointSellLabel.transform.parent.gameObject.SetActive(true);
			if (m_IsCoruseIn)
			{
				m_ButtonPremiumAppointSellLabel.text = StringTable.GetStringTable((StringTable.TableData)1808);
			}
			else
			{
				m_ButtonPremiumAppointSellLabel.text = StringTable.GetStringTable((StringTable.TableData)1807);
			}
			// The key sprite is shown only for users without a course.
			m_KeySprite.enabled = !m_IsCoruseIn;
		}
	}

	private void SetFocus()
	{
		UIFocusableComponent.CreateAndSetFocus(GetFocusObjList().ToArray(), UIFocusableComponent.OperationMode.VERTICAL, base.gameObject);
	}

	private List<GameObject> GetFocusObjList()
	{
		List<GameObject> list = new List<GameObject>();
		list.Add(m_SellButton);
		list.Add(m_PremiumSellButton);
		// The appoint button is reached through its label's parent, the same object ButtonInit
		// shows and hides.
		list.Add(m_ButtonPremiumAppointSellLabel.transform.parent.gameObject);
		if (m_ShopButton != null)
		{
			list.Add(m_ShopButton);
		}
		list.Add(m_BackButton);
		// The description panel's focus objects come last, after the back button, in vertical
		// order.
		list.AddRange(m_DescPanel.GetFocusObjList());
		return list;
	}
}
