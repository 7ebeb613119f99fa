/*
 * Modal window that confirms a finished purchase. Create builds it from a prefab under the UI
 * root, moves it forward on z and fills in the item's icon, name and count. Awake sets the
 * localized title, message and OK text and puts touch focus on the OK button. Clicking OK or
 * pressing back destroys the window.
 */
using UnityEngine;

public class ACShopBuyCompleteWindow : UiPanelControl
{
	[SerializeField]
	private UILabel m_TitleLabel = null;
	[SerializeField]
	private UILabel	m_NameLabel = null;
	[SerializeField]
	private UILabel	m_CountLabel = null;
	[SerializeField]
	private UILabel m_MsgLabel = null;
	[SerializeField]
	private UISprite m_IconSprite = null;
	[SerializeField]
	private UILabel m_OKButtonLabel = null;

	protected override void Awake()
	{
		base.Awake();
		m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.shop_buyCompleteTitle);
		m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.shop_buyCompleteMsg);
		m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.btn_OK);
		SetFocus();
	}

	public static ACShopBuyCompleteWindow Create(string spriteName, string itemName, int cnt)
	{
		ACShopBuyCompleteWindow result = CommonApiBase.CreateUi(GameConstants.UI_ROOT_PATH, "ACShopBuyCompleteWindow").GetComponent<ACShopBuyCompleteWindow>();
		var pos = new Vector3(0.0f, 0.0f, -600.0f);
		result.transform.localPosition = pos;

		result.SetInfo(spriteName, itemName, cnt);
		return result;
	}

	public override void OnChildClick(GameObject component)
	{
		var selectName = component.name;

		// Only a child named OKButton closes the window; other clicks are ignored.
		if (selectName != null)
		{
			if (selectName == "OKButton")
			{
				Destroy(this.gameObject);
			}
		}

	}

	public override void OnBackKey()
	{
		Destroy(this.gameObject);
	}

	public void SetInfo(string spriteName, string itemName, int cnt)
	{
		AtlasResources.inst.SetItemSpriteAtlas(m_IconSprite, spriteName);
		m_NameLabel.text = itemName;
		// The localized count format receives cnt as its first argument.
		m_CountLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.item_count), cnt);
	}

	private void SetFocus()
	{
		var objs = new System.Collections.Generic.List<GameObject>();
		// Focus goes to the label's parent object, which is treated as the OK button.
		objs.Add((m_OKButtonLabel.transform.parent).gameObject);
		UIFocusableComponent.CreateAndSetFocus(objs.ToArray(), UIFocusableComponent.OperationMode.Touch, gameObject);
	}
}
