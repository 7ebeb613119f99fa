/*
 * Shows the details of one weapon or armor item in a material selection flow and sends the
 * player's choice back through a callback. Create loads the window prefab, stores the callback and
 * calls SetInfo. SetInfo keeps the item's unique number and runs a description coroutine while a
 * connect dialog is shown. The coroutine's callback fills the labels and sprites, then closes that
 * dialog. Awake sets the fixed label texts, the rank icons and the focus order. The Select button,
 * the Back button and the back key each call the callback once and then destroy the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MaterialSelectItemDetailWindow : UiPanelControl {
	[SerializeField]
	private UILabel TitleLabel;
	[SerializeField]
	private UILabel SelectLabel;
	[SerializeField]
	private UILabel BackLabel;


	[SerializeField]
	private UILabel ItemNameLabel;
	[SerializeField]
	private UILabel ItemEffectLabel;
	[SerializeField]
	private UISprite ItemTexture;
	[SerializeField]
	private UISprite FrameTexture;
	[SerializeField]
	private UISprite ElementIcon;
	[SerializeField]
	private UIGrid m_RankRoot;
	[SerializeField]
	private UILabel m_SlashLabel;


	[SerializeField]
	private UILabel ItemDetailLabel;
	[SerializeField]
	private GameObject DetailWindow;

	/// <summary>
	/// Set by SetInfo before the description loads, so a selection made early still returns the
	/// right item.
	/// </summary>
	private long	selectUniqyeID;

	protected	ItemBarCommonParts	CommonParts;



	/// <summary>
	/// The weapon variant loads its prefab from the "MaterialWindow" group. The click handlers call
	/// result without a null check, so a callback must be passed.
	/// </summary>
	public static MaterialSelectItemDetailWindow Create(System.Action<GameConstants.WindowResult, long> res, CreateMaterialSelectWindow.WeaponItemInfo info){
		MaterialSelectItemDetailWindow win = CommonApiBase.CreateUi("MaterialWindow", "MaterialSelectItemDetailWindow").GetComponent<MaterialSelectItemDetailWindow>();
		win.result = res;
		win.SetInfo(info);
		return win;
	}


	/// <summary>
	/// Same as the weapon variant, except that the prefab comes from the "ArmorWindow" group.
	/// </summary>
	public static MaterialSelectItemDetailWindow Create(System.Action<GameConstants.WindowResult, long> res, CreateMaterialSelectWindow.ArmorItemInfo info){
		MaterialSelectItemDetailWindow win = CommonApiBase.CreateUi("ArmorWindow", "MaterialSelectItemDetailWindow").GetComponent<MaterialSelectItemDetailWindow>();
		win.result = res;
		win.SetInfo(info);
		return win;
	}



	protected override void Awake(){
		base.Awake();
		TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.web_firstbook_455);
		SelectLabel.text = StringTable.GetStringTable (StringTable.TableData.web_firstbook_460);
		BackLabel.text = StringTable.GetStringTable (StringTable.TableData.web_firstbook_445);

		CommonParts.GetRankIcon (m_RankRoot,m_SlashLabel);
		// Uses the parents of SelectLabel and BackLabel as the button objects, so both labels must
		// sit directly under their buttons.
		SetFocus();
	}


	private System.Action<GameConstants.WindowResult, long> result;

	/// <summary>
	/// The connect dialog stays open until the description callback runs.
	/// </summary>
	public void SetInfo(CreateMaterialSelectWindow.WeaponItemInfo info){
		selectUniqyeID = info.bag.itemUniqueNo;

		CommonUtilBase.CreateConnectDialog();
		StartCoroutine(ItemDescription.SetDescription(info.bag, 0, (dec) => {
			ItemDetailLabel.text = dec.desc;
			ItemNameLabel.text = dec.name;
			ItemEffectLabel.text = dec.param;
			AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, dec.iconPath);
			// This must come after SetItemSpriteAtlas, because the frame sprite name is looked up
			// in the atlas just assigned to the item sprite.
			FrameTexture.atlas = ItemTexture.atlas;
			FrameTexture.spriteName = dec.iconwakuName;

			CommonParts.SetDescription(dec);

			// Hidden by default and shown only when the description supplies a non-empty attribute
			// icon name.
			ElementIcon.enabled = false;
			if (dec.attIconName != string.Empty)
			{
				ElementIcon.enabled = true;
				ElementIcon.spriteName = dec.attIconName;
			}

			Vector2 boxSize = ItemDetailLabel.relativeSize;
			// The scaled label height is compared with the window's Y scale minus 10. With a label
			// height of 20 at scale 10 (200) and a window scale of 250 (240), 200 <= 240, so the
			// collider is enabled. At a height of 30 (300) it is disabled.
			if (((boxSize.y * ItemDetailLabel.transform.localScale.y) <= (DetailWindow.transform.localScale.y - 10.0f)))
			{
				DetailWindow.GetComponent<Collider>().enabled = true;
			}
			else
			{
				DetailWindow.GetComponent<Collider>().enabled = false;
			}

			CommonUtilBase.DeleteConnectDialog();
		}));
	}


	/// <summary>
	/// Has the same body as the weapon overload, so any change to one should be made in both.
	/// </summary>
	public void SetInfo(CreateMaterialSelectWindow.ArmorItemInfo info){
		selectUniqyeID = info.bag.itemUniqueNo;

		CommonUtilBase.CreateConnectDialog();
		StartCoroutine(ItemDescription.SetDescription(info.bag, 0, (dec) => {
			ItemDetailLabel.text = dec.desc;
			ItemNameLabel.text = dec.name;
			ItemEffectLabel.text = dec.param;
			AtlasResources.inst.SetItemSpriteAtlas(ItemTexture, dec.iconPath);
			FrameTexture.atlas = ItemTexture.atlas;
			FrameTexture.spriteName = dec.iconwakuName;

			CommonParts.SetDescription(dec);

			ElementIcon.enabled = false;
			if (dec.attIconName != string.Empty)
			{
				ElementIcon.enabled = true;
				ElementIcon.spriteName = dec.attIconName;
			}

			Vector2 boxSize = ItemDetailLabel.relativeSize;
			if (((boxSize.y * ItemDetailLabel.transform.localScale.y) <= (DetailWindow.transform.localScale.y - 10.0f)))
			{
				DetailWindow.GetComponent<Collider>().enabled = true;
			}
			else
			{
				DetailWindow.GetComponent<Collider>().enabled = false;
			}

			CommonUtilBase.DeleteConnectDialog();
		}));
	}


	/// <summary>
	/// Buttons are told apart by GameObject name, so renaming "SelectButton" or "BackButton" in the
	/// prefab stops them from working.
	/// </summary>
	public override void OnChildClick(GameObject component){
		StartCoroutine( OnClickTask(component) );
	}

	private IEnumerator OnClickTask(GameObject component)
	{
		if (component.name == "SelectButton")
		{
			// The callback runs before Destroy, and cancelling always reports 0 as the id.
			result(GameConstants.WindowResult.YES, selectUniqyeID);
			Destroy(this.gameObject);
			yield break;
		}

		if (component.name == "BackButton")
		{
			result(GameConstants.WindowResult.CANCEL, 0);
			Destroy(this.gameObject);
			yield break;
		}

		yield break;
	}

	/// <summary>
	/// Behaves the same as pressing BackButton.
	/// </summary>
	public override void OnBackKey() {
		result(GameConstants.WindowResult.CANCEL, 0);
		Destroy(this.gameObject);
	}
	private	UIFocusableComponent	m_FocusCom;

	private void SetFocus(){
		List<GameObject> objs = new List<GameObject>();
		objs.Add( DetailWindow );
		objs.Add( SelectLabel.transform.parent.gameObject );
		objs.Add( BackLabel.transform.parent.gameObject );
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus( objs.ToArray(), UIFocusableComponent.OperationMode.EXECUTE, this.gameObject );
		// The cancel key only moves focus to the Back button (false flag) and does not close the
		// window.
		m_FocusCom.onCancelKeyAction =	delegate () 
		{
			m_FocusCom.SelectObject ( BackLabel.transform.parent.gameObject , false );
		};
	}
}
