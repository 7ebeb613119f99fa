/*
 * Shows a recipe's product items as a scrollable list and, for the selected item, either its name,
 * effect and status text or an avatar preview. Create instantiates the UI and calls InfoUpdate,
 * which builds one bar per item, selects the first bar it creates and then sets up keypad focus. A
 * bar selection goes through SelectExec into DetailUpdate, which fills the labels, decides whether
 * preview is allowed and lets DispUpdate switch the mode objects. Back, by button or key, reports
 * WindowResult.Back to the caller's callback and destroys the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillProductItemDetailWindow : UiPanelControl
{
	[SerializeField] private UILabel LeftTitleLabel;
	[SerializeField] private UILabel RightTitleLabel;
	[SerializeField] private UILabel DetailButtonLabel;
	[SerializeField] private UILabel PreviewButtonLabel;
	[SerializeField] private UILabel BackButtonLabel;

	[SerializeField] private UISlicedSprite DetailButtonBack;
	[SerializeField] private UISlicedSprite PreviewButtonBack;

	[SerializeField] private GameObject PreviewButtonObj;
	[SerializeField] private UIGrid Grid;
	[SerializeField] private UIDraggablePanel ParentDraggablePanel;

	[SerializeField] private GameObject DetailModeObj;
	[SerializeField] private GameObject DetailWindow;
	[SerializeField] private UILabel ItemNameLabel;
	[SerializeField] private UILabel ItemEffectLabel;
	[SerializeField] private UILabel ItemDetailLabel;
	[SerializeField] private UIGrid RankRoot;

	[SerializeField] private GameObject PreviewModeObj;
	[SerializeField] private AvatarPreview PreviewControl;
	[SerializeField] private Camera PreviewCam;
	[SerializeField] private UISlicedSprite PreviewBack;

    [SerializeField] private Transform itemIconRoot;
	/// <summary>
	/// Bars made by InfoUpdate in item order; they also lead the focus list.
	/// </summary>
	private List<ProductItemBar> BarList;
	private GameObject BarPrefab;
	private ItemElement[] productItems;
	/// <summary>
	/// Stays null until the first bar is selected, which is how InfoUpdate knows to select only its
	/// first bar.
	/// </summary>
	private ItemElement selectEle;
	protected ItemBarCommonParts CommonParts;

	Action<GameConstants.WindowResult> result;

	/// <summary>
	/// Holds the name of SelectExec and is handed to each bar along with this GameObject.
	/// </summary>
	readonly string SELECT_METHOD_NAME = "SelectExec";
	readonly string NON_SELECT_SPRITE = "com_sh_black_03";
	readonly string SELECT_SPRITE = "com_sh_green_01";
	readonly Color SELECT_COLOR = new Color32(84, 255, 0, 80);
	readonly Color OFF_BUTTON_COLOR = new Color32(121, 121, 121, 255);
	readonly Vector3 DEFAULT_PANEL_POS = new Vector3(-15f, -85f, 0f);
	readonly Vector4 DEFAULT_PANEL_CLIPRANGE = new Vector4(0f, 0f, 450f, 380f);

	UIFocusableComponent m_FocusCom;
    ItemIcon itemIcon;

    enum Mode
	{
		Detail,
		Preview,
	}
	Mode dispMode;

	/// <summary>
	/// InfoUpdate runs right away and uses BarList, BarPrefab and itemIcon, so Awake must already
	/// have run on the new object.
	/// </summary>
	public static SkillProductItemDetailWindow Create(Action<GameConstants.WindowResult> res, ItemElement[] in_productItems, string recipe_name)
	{
		var baseObj = CommonApiBase.CreateUi("StaticanaCrystalCaseTransformationUI","SkillProductItemDetailWindow");
		var window = baseObj.GetComponent<SkillProductItemDetailWindow>();

		window.result = res;
		window.InfoUpdate(in_productItems, recipe_name);

		return window;
	}
	protected override void Awake()
	{
		base.Awake();

		BarList = new List<ProductItemBar>();
		BarPrefab = (GameObject)Resources.Load("SkillProductItemBar");
		DetailButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Craft_Product_Detail);
		PreviewButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Product_Preview);
		BackButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.Back_Command);

		CommonParts.GetRankIcon(RankRoot);
        itemIcon = ItemIcon.Create(itemIconRoot);
	}
	void Start()
	{
		// The preview is moved under the preview mode object and the camera is fitted to the
		// preview background's combined position and scale before that mode is hidden.
		PreviewControl.transform.parent = PreviewModeObj.transform;
		PreviewControl.ResetRootPos();
		CommonUtil.SetPreviewCameraSetting(PreviewCam, PreviewControl.transform.parent.localPosition + PreviewBack.transform.localPosition, PreviewBack.transform.localScale);
		PreviewControl.UpdateDefaultCameraLocalPos();

		//プレビューの回転が起動時からとめる
		PreviewControl.ResetModelTransform();
		PreviewControl.ResetPreviewCamera();
		CommonUtilBase.SetActiveRecursively(PreviewModeObj, false);
	}

	public void InfoUpdate(ItemElement[] in_productItems, string recipe_name)
	{
		productItems = in_productItems;
		LeftTitleLabel.text = recipe_name;
		// BarList is appended to and never cleared here, so a second call adds bars after the
		// existing ones.
		for (int i = 0; i < productItems.Length; i++)
		{
			//リストのPrefabをリソース・アイテム情報を渡す
			GameObject tempPrefab = ChatWindowExec.CreatePreUI(BarPrefab, Grid.transform);
			// A bar that fails to create is skipped, but the index i still follows productItems.
			if (tempPrefab == null)
			{
				continue;
			}
			var comp = tempPrefab.AddComponent<UIDragPanelContents>();
			comp.draggablePanel = ParentDraggablePanel;
			var prodBar = tempPrefab.GetComponent<ProductItemBar>();
			prodBar.InfoUpdate(this.gameObject, SELECT_METHOD_NAME, productItems[i], i);
			BarList.Add(prodBar);
			if (selectEle == null)
			{
				SelectExec(prodBar);
			}
		}
		// Focus is built after the loop so every created bar is in the list.
		SetFocus();
	}
	void SelectExec(ProductItemBar bar)
	{
		int index = 0;
		// The bar hands back its element and index through the callback; if the callback is not
		// called, index stays 0.
		bar.GetInfos((ele, i) => {
			selectEle = ele;
			index = i;
		});
		DetailUpdate(selectEle);
		foreach (var b in BarList)
		{
			// Each bar compares the selected index with its own to choose its background.
			b.BackColorCheck(index);
		}
	}
	/// <summary>
	/// 詳細ウィンドウの更新
	/// アイテムデータが渡されたらここをまず通るように設計する
	/// </summary>
	/// <param name="ele"></param>
	public void DetailUpdate(ItemElement ele)
	{
		selectEle = ele;

		//アイテム名、効力、説明を入れる
		ItemNameLabel.text = ele.jpName;
		RightTitleLabel.text = ele.jpName;

		//アイテム画像
		itemIcon.SetItemInfo(ele);

		ItemEffectLabel.text = ItemBagUIManager.ItemEffectGet(ele);
		string detailStr = ele.jpDescription;
		if (detailStr != string.Empty)
		{
			// Together with the newline added before the status text, a non-empty description is
			// followed by a blank line.
			ItemDetailLabel.text = detailStr + "\n";
		}
		else
		{
			ItemDetailLabel.text = string.Empty;
		}

		//買ったときの説明と変わるので詳細情報を入れる
        ItemInfo detailInfo = new ItemInfo(0, ele.itemNo, 1);      
		// The status text uses a new ItemInfo with this item's number and a count of 1, plus the
		// current equipment data.
		ItemDetailLabel.text = ItemDetailLabel.text + "\n" + ItemBagUIManager.ItemStatusText(ele, detailInfo, default(ItemBagUIManager.EquipStatus), CreateWindowManager.m_inst.GetEquipElementData(), null, 0);
		
		// ステータスが長すぎるか調べ
		if (ItemDetailLabel.relativeSize.y * ItemDetailLabel.transform.localScale.y > DetailWindow.transform.localScale.y - 10f)
		{
			// The collider is on only when the label's height is over the window height less 10;
			// for example, relative height 40 at scale 10 gives 400, which is over 380 − 10 = 370.
			DetailWindow.GetComponent<Collider>().enabled = true;
		}
		else
		{
			DetailWindow.GetComponent<Collider>().enabled = false;
		}

		CommonParts.SetInfo(ele, false);

		// For these kinds and subkinds the preview button is greyed and unclickable and the mode
		// is forced to Detail. For other items the mode is left unchanged, so selecting one while
		// in Preview restarts the preview with that item.
		if (ele.itemKind == 1 || ele.itemKind == 4 || ele.itemKind == 5 || ele.itemKind == 0
			|| (ele.itemKind == 3 && (ele.itemsubKind == 4 || ele.itemsubKind == 42)))
		{
			dispMode = Mode.Detail;
			PreviewButtonObj.GetComponent<Collider>().enabled = false;
			PreviewButtonBack.color = OFF_BUTTON_COLOR;
			PreviewButtonLabel.color = OFF_BUTTON_COLOR;
		}
		else
		{
			PreviewButtonObj.GetComponent<Collider>().enabled = true;
			PreviewButtonBack.color = Color.white;
			PreviewButtonLabel.color = Color.white;
		}

		DispUpdate();
	}

	void DispUpdate()
	{
		// Detail mode shows the text and highlights the Detail button. Preview mode shows the
		// avatar, highlights Preview and restarts the preview with selectEle.
		if (dispMode == Mode.Detail)
		{
			DetailButtonBack.color = SELECT_COLOR;
			CommonUtilBase.SetActiveRecursively(DetailModeObj, true);
			CommonUtilBase.SetActiveRecursively(PreviewModeObj, false);
			DetailButtonBack.spriteName = SELECT_SPRITE;
			PreviewButtonBack.spriteName = NON_SELECT_SPRITE;
			PreviewButtonBack.color = Color.white;
		}
		else
		{
			DetailButtonBack.color = Color.white;
			CommonUtilBase.SetActiveRecursively(DetailModeObj, false);
			CommonUtilBase.SetActiveRecursively(PreviewModeObj, true);
			PreviewButtonBack.spriteName = SELECT_SPRITE;
			DetailButtonBack.spriteName = NON_SELECT_SPRITE;
			PreviewButtonBack.color = SELECT_COLOR;

			PreviewControl.PreviewStart(selectEle);
		}
	}

    public override void OnChildClick(GameObject component)
	{
		// Buttons are matched by object name, so renaming them in the prefab stops their clicks
		// from being handled.
		if (component.name != null)
		{
			if (component.name == "BackButton")
			{
				result(GameConstants.WindowResult.Back);
				// Destroy takes effect at the end of the frame, while the back key below uses
				// DestroyImmediate.
				Destroy(gameObject);
			}
			if (component.name == "DetailButton")
            {
                dispMode = Mode.Detail;
                DispUpdate();
            }
            if(component.name == "PreviewButton")
            {				
                dispMode = Mode.Preview;
                DispUpdate();
            }
		}
	}

	public override void OnBackKey()
	{
		result(GameConstants.WindowResult.Back);
		DestroyImmediate(gameObject);
	}
	private void SetFocus()
	{
		var objs = GetFocusObjList();
		m_FocusCom = UIFocusableComponent.CreateAndSetFocus(objs.ToArray(), UIFocusableComponent.OperationMode.Manual, gameObject);
		// Cancel moves focus onto the Back button instead of closing the window.
		m_FocusCom.onCancelKeyAction = () =>
		{
			m_FocusCom.SelectObject(BackButtonLabel.transform.parent.gameObject, false);
		};
	}

	private List<UnityEngine.GameObject> GetFocusObjList()
	{
		// The focus order is bars first, then the Back, Detail and Preview buttons (the parents of
		// their labels), then the detail window.
		List<GameObject> objs = new List<GameObject>();
		foreach(var b in BarList)
		{
			objs.Add(b.gameObject);
		}
		objs.Add(BackButtonLabel.transform.parent.gameObject);
		objs.Add(DetailButtonLabel.transform.parent.gameObject);
		objs.Add(PreviewButtonLabel.transform.parent.gameObject);
		objs.Add(DetailWindow);
		return objs;
	}
}
