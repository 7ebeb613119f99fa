/*
 * Shows a one-button notice window for a makeup-stone item. Create loads the prefab and Init fills
 * the title, text, item name with a count of 1, icon and frame. Pressing YesButton or the back key
 * runs a coroutine that finds the first event mail carrying that item and claims one from it. The
 * caller's callback then gets YES, or gets CLOSE after an error window if no such mail exists. In
 * both cases the window destroys itself.
 */
using System.Collections;
using UnityEngine;

// 化粧石告知ウィンドウ
public class HairSalonMakeupStoneBuyEnterWindow : UiPanelControl
{
	private const string RESOURCE_PATH = "ui/HairSalonMenu/HairSalonMakeupStoneBuyEnterWindow";

	[SerializeField]
	private UILabel m_TitleLabel; // Title

	[SerializeField]
	private UILabel m_EnterButtonLabel; // はい（暫定）

	[SerializeField]
	private UILabel m_TextLabel; // テキスト（暫定）

	[SerializeField]
	private UILabel m_BuyItemNameLabel;

	[SerializeField]
	private UISprite m_BuyItemIconTexture;

	[SerializeField]
	private UISprite m_BuyItemFrameTexture;

	private ItemElement m_Element;
	private int m_ProductId;
	private bool m_IsItemBuy;
	private bool m_isDestroy;
	// ローカル変数にしたら破棄されてしまうので…
	public System.Action<GameConstants.WindowResult> m_Result;
	private ACShopProductData m_ItemProductData;

	public HairSalonMakeupStoneBuyEnterWindow()
	{
	}

	public static HairSalonMakeupStoneBuyEnterWindow Create(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData productData)
	{
		HairSalonMakeupStoneBuyEnterWindow instance = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ui/HairSalonMenu/HairSalonMakeupStoneBuyEnterWindow").GetComponent<HairSalonMakeupStoneBuyEnterWindow>();
		// Awake has already set focus by this point, but the labels, item and callback exist only
		// after Init runs.
		instance.Init(res, product_id, product_item_id, productData);
		return instance;
	}

	protected override void Awake()
	{
		base.Awake();
		SetFocus();
	}

	private void Init(System.Action<GameConstants.WindowResult> res, int product_id, int product_item_id, ACShopProductData productData)
	{
		m_Result = res;
		m_TitleLabel.text = StringTable.GetStringTable(1662); // 「化粧石」
		m_EnterButtonLabel.text = StringTable.GetStringTable(10); // はい
		m_TextLabel.text = StringTable.GetStringTable(3619); // 化粧石テキスト

		transform.localPosition = new Vector3(0f, 0f, -5f);
		m_ProductId = product_id;
		// The item found here is also used by the coroutine, which matches mails against its
		// itemNo.
		m_Element = GlobalResources.GLOBAL_RESOURCES.itemData.find(product_item_id);
		m_BuyItemNameLabel.text = m_Element.jpName + " " + string.Format(StringTable.GetStringTable(2624), // `ｘ{0}
		1);
		AtlasResources.inst.SetItemSpriteAtlas(m_BuyItemIconTexture, m_Element.iconPath);
		m_BuyItemFrameTexture.atlas = m_BuyItemIconTexture.atlas;
		// Items of any other kind keep the frame sprite set in the prefab.
		if (m_Element.itemKind == (int)ItemElement.ItemKind.GROWTH_EVOLUTION){
			m_BuyItemFrameTexture.spriteName = "gear_equip_frame_g";
		}else if(m_Element.itemKind == (int)ItemElement.ItemKind.MAGIC_STONE){
			m_BuyItemFrameTexture.spriteName = "item_rare_frame_g";
		}

		m_ItemProductData = productData;
	}

	private IEnumerator ClickEnterButtonTask()
	{
		MailInfo? mailInfo = null;
		// Set before any yield so that OnBackKey ignores presses while the request runs.
		m_IsItemBuy = true;
		CommonUtilBase.CreateConnectDialog();
		// The lambda records only the first mail holding this item with a count above zero.
		// mailInfo is read after the load coroutine finishes.
		yield return CommonApi.MailLoadListStart((MailInfo[] dst) =>
		{
			foreach (var mail in dst)
			{
				if (mail.appended_item_no == m_Element.itemNo && mail.appended_item_count > 0)
				{
					mailInfo = mail;
					break;
				}
			}
		}
		, MailGroup.Event
		);
		if (!mailInfo.HasValue)
		{
			CommonUtilBase.DeleteConnectDialog();
			OkWindowExec.Create((bool res)=>{ m_Result(GameConstants.WindowResult.CLOSE); m_isDestroy = true; m_IsItemBuy = false; Destroy(gameObject); }, StringTable.GetStringTable(1167),StringTable.GetStringTable(3620), true, false);
			yield break;
		}
		// The callback body is empty, so YES is sent once this request finishes.
		yield return CommonApi.MailGainItemStart((ServerApiResult res) =>
		{
		},
		MailGroup.Event, mailInfo.Value.mail_no
		, 1
		);
		CommonUtilBase.DeleteConnectDialog();
		m_isDestroy = true;
		m_Result(GameConstants.WindowResult.YES);
		m_IsItemBuy = false;
		Destroy(gameObject);
	}

	public override void OnChildClick(GameObject component)
	{
		string root = component.name;
		if (null != root && string.Equals(root, "YesButton"))
		{
			StartCoroutine(ClickEnterButtonTask());
		}
	}

	public override void OnBackKey()
	{
		// OnChildClick has no such guard, so only the back key is blocked while a claim is
		// running.
		if(m_IsItemBuy)
			return;
		StartCoroutine(ClickEnterButtonTask());
	}

	private void SetFocus()
	{
		// Focus cycles within the ButtonGroup child in LOOP mode.
		UIFocusableComponent.CreateAndSetFocus(new GameObject[]
		{
			transform.Find("ButtonGroup").gameObject
		}, UIFocusableComponent.OperationMode.LOOP, gameObject);
	}
}
