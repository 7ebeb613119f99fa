/*
 * Holds one salon category's selectable elements and the player's choice within it, compared
 * against the avatar's current setting. CreateElemntList fills the list from global salon data,
 * filtered by quest unlocks and, for hair and face types, by the avatar's sex.
 * SelectCurrentCharaSetting then picks the element matching the avatar and records its page and
 * bar. The menu pages through the list with SetupBar, changes the choice with SetSelectElement,
 * and reads IsChanged, SendChangeID and the price-bar and model setup methods, all of which read
 * SelectElement.
 */
using System.Collections.Generic;
using static HairSalonMenu;

public class HairSalonCategory
{
	public SalonCategory SalonCategory { get; private set; }

	/// <summary>
	/// Cleared and refilled by CreateElemntList; the bar index passed to SetupBar indexes straight
	/// into it.
	/// </summary>
	private List<IHairSatonTypeElement> ElementList { get; set; }

	public IHairSatonTypeElement SelectElement { get; private set; }

	/// <summary>
	/// Bar position within a page, from 0 up to MAX_BAR_NUM minus one.
	/// </summary>
	public int BeforeSelectBarIndex { get; private set; }

	/// <summary>
	/// Page number counted from 1, as the constructor and SelectCurrentCharaSetting set it.
	/// </summary>
	public int BeforeSelectPage { get; private set; }

	public int ElementListCount
	{
		get
		{
			if (ElementList != null)
			{
				return ElementList.Count;
			}
			return 0;
		}
	}

	public bool IsSelected => SelectElement != null;

	public bool IsChanged
	{
		get
		{
			if (IsSelected)
			{
				// True only when the chosen element's ID differs from the avatar's current ID for
				// this category.
				return GetSalonKindTargetID() != SelectElement.ID;
			}
			return false;
		}
	}

	public int SendChangeID
	{
		get
		{
			// Face type defaults to -1 and the other categories to 0 when nothing changed; a
			// changed selection sends its own ID instead, so an unchanged face type yields -1.
			int result = 0;
			if (SalonCategory == SalonCategory.FaceType)
			{
				result = -1;
			}
			if (IsChanged)
			{
				result = SelectElement.ID;
			}
			return result;
		}
	}

	public HairSalonCategory(SalonCategory kind)
	{
		SalonCategory = kind;
		ElementList = new List<IHairSatonTypeElement>();
		// Pages start at 1, so a new category begins on the first page.
		BeforeSelectPage = 1;
		BeforeSelectBarIndex = 0;
		SelectElement = null;
	}

	/// <summary>
	/// 要素のリストを作ります
	/// </summary>
	/// <param name="questClearNoList">クリア済みクエストのNoリスト</param>
	public void CreateElemntList(HashSet<int> questClearNoList)
	{
		// Clearing first means a category outside the four handled kinds ends with an empty list.
		ElementList.Clear();
		int sex_no = PlayerController.inst.GetAvatar.sex_no;
		// When both the debug flag and the develop-server flag are set, every element counts as
		// unlocked.
		bool showAll = HairSalonManager.IsDebug && GameSystemBase.isDevelopServer;
		SalonCategory salonCategory = SalonCategory;
		if (salonCategory == SalonCategory.HairType)
		{
			for (int i = 0; i < GlobalResources.GLOBAL_RESOURCES.hairSalonTypeData.elements.Length; i++)
			{
				HairSalonTypeListElement ele2 = GlobalResources.GLOBAL_RESOURCES.hairSalonTypeData.elements[i];
				// An element with clear_quest 0 is always available; otherwise its quest number
				// must be in the cleared set.
				bool isUnlocked = (!showAll) ? (ele2.clear_quest == 0 || questClearNoList.Contains(ele2.clear_quest)) : true;
				// The hair type's parts info supplies its sex, so only styles for the avatar's sex
				// are listed.
				CharactorPartsInfo charactorPartsInfo = GlobalResources.GLOBAL_RESOURCES.charaHairTypeList.Find((CharactorPartsInfo info) => info.id == ele2.hair_type_id);
				int sex = charactorPartsInfo.sex;
				bool isSameSex = sex_no == sex;
				if (isUnlocked && isSameSex)
				{
					ElementList.Add(ele2);
				}
			}
		}
		else if (salonCategory == SalonCategory.HairColor)
		{
			for (int j = 0; j < GlobalResources.GLOBAL_RESOURCES.hairSalonColorData.elements.Length; j++)
			{
				HairSalonColorListElement hairSalonColorListElement = GlobalResources.GLOBAL_RESOURCES.hairSalonColorData.elements[j];
				bool isUnlocked = (!showAll) ? (hairSalonColorListElement.clear_quest == 0 || questClearNoList.Contains(hairSalonColorListElement.clear_quest)) : true;
				if (isUnlocked)
				{
					ElementList.Add(hairSalonColorListElement);
				}
			}
		}
		else if (salonCategory == SalonCategory.FaceType)
		{
			for (int k = 0; k < GlobalResources.GLOBAL_RESOURCES.hairSalonFaceTypeData.elements.Length; k++)
			{
				HairSalonFaceListElement ele = GlobalResources.GLOBAL_RESOURCES.hairSalonFaceTypeData.elements[k];
				bool isUnlocked = (!showAll) ? (ele.clear_quest == 0 || questClearNoList.Contains(ele.clear_quest)) : true;
				// Face types are filtered by sex the same way as hair types, through the face
				// parts list.
				CharactorPartsInfo charactorPartsInfo2 = GlobalResources.GLOBAL_RESOURCES.charaFaceTypeList.Find((CharactorPartsInfo info) => info.id == ele.face_type_id);
				int sex2 = charactorPartsInfo2.sex;
				bool isSameSex = sex_no == sex2;
				if (isUnlocked && isSameSex)
				{
					ElementList.Add(ele);
				}
			}
		}
		else
		{
			if (salonCategory != SalonCategory.SkinColor)
			{
				return;
			}
			for (int l = 0; l < GlobalResources.GLOBAL_RESOURCES.hairSalonSkinColorData.elements.Length; l++)
			{
				HairSalonSkinColorListElement hairSalonSkinColorListElement = GlobalResources.GLOBAL_RESOURCES.hairSalonSkinColorData.elements[l];
				bool isUnlocked = (!showAll) ? (hairSalonSkinColorListElement.clear_quest == 0 || questClearNoList.Contains(hairSalonSkinColorListElement.clear_quest)) : true;
				if (isUnlocked)
				{
					ElementList.Add(hairSalonSkinColorListElement);
				}
			}
		}
	}

	/// <summary>
	/// 呼び出したときのor最後に選択したキャラクタ設定を選択します
	/// </summary>
	public void SelectCurrentCharaSetting()
	{
		// Falls back to the first element when no element's ID matches the avatar's current
		// setting, leaving page 1, bar 0.
		SelectElement = ElementList[0];
		int pageIndex = 0;
		int barIndex = 0;
		for (int i = 0; i < ElementList.Count; i++)
		{
			if (GetSalonKindTargetID() == ElementList[i].ID)
			{
				SelectElement = ElementList[i];
				// A list index is split into page and bar; with MAX_BAR_NUM 5, index 7 gives bar 2
				// and page index 1, stored as page 2.
				barIndex = i % HairSalonMenu.MAX_BAR_NUM;
				pageIndex = i / HairSalonMenu.MAX_BAR_NUM;
				break;
			}
		}
		BeforeSelectBarIndex = barIndex;
		BeforeSelectPage = pageIndex + 1;
	}

	/// <summary>
	/// 選択している要素を変更します
	/// </summary>
	/// <param name="elecctElement">Select element.</param>
	public void SetSelectElement(IHairSatonTypeElement elecctElement)
	{
		SelectElement = elecctElement;
	}

	/// <summary>
	/// 現在選択しているページのバーを更新します
	/// </summary>
	/// <param name="bar">Bar.</param>
	/// <param name="index">Index.</param>
	public void SetupBar(HairSalonBar bar, int index)
	{
		// Indexes past the end of the list hide the bar, so a last page with fewer elements shows
		// only the filled bars.
		if (index < ElementList.Count)
		{
			bar.gameObject.SetActive(true);
			// The bar is reset before the element is set, so nothing from its previous element
			// carries over.
			bar.ChangeColor(false);
			bar.ResetInfo();
			bar.SetSalonElement(SalonCategory, ElementList[index]);
		}
		else
		{
			bar.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 支払いバーに表示する要素を作ります
	/// 選択している要素を表示します
	/// </summary>
	/// <param name="priceBar">Price bar.</param>
	public void SetupPriceBarElement(HairSalonPriceBar priceBar)
	{
		string empty = string.Empty;
		// The price stays -1 while the selection equals the avatar's current setting; only a
		// changed selection shows the element's price.
		int price = -1;
		switch (SalonCategory)
		{
		case SalonCategory.HairType:
		{
			CharactorPartsInfo hairTypeInfo3 = GetHairTypeInfo(SelectElement.ID);
			empty = hairTypeInfo3.name;
			break;
		}
		case SalonCategory.FaceType:
		{
			CharactorPartsInfo faceTypeInfo2 = GetFaceTypeInfo(SelectElement.ID);
			empty = faceTypeInfo2.name;
			break;
		}
		case SalonCategory.SkinColor:
		{
			CharactorColorInfo skinColorInfo = GetSkinColorInfo(SelectElement.ID);
			empty = skinColorInfo.name;
			break;
		}
		case SalonCategory.HairColor:
		{
			CharactorColorInfo hairColorInfo = GetHairColorInfo(SelectElement.ID);
			empty = hairColorInfo.name;
			break;
		}
		}
		if (IsChanged)
		{
			price = SelectElement.Price;
		}
		priceBar.TypeNameText = empty;
		priceBar.SetPrice(price);
	}

	/// <summary>
	/// 変更しているアイテムが既に持っているアイテムかの判定
	/// </summary>
	public void SetupPriceBarItem(HairSalonPriceBar priceBarList, CompactDictionary<int, bool> dic)
	{
		// The notice appears only when the selected element's item number is a key in the
		// dictionary and the selection has changed.
		if (dic.ContainsKey(SelectElement.ItemNo) && IsChanged)
		{
			priceBarList.ItemNoticeLabelEnable = true;
			// A false value uses the NOT_HAVE message and a true value the HAVE message; both are
			// given the item's name and required count joined by a full-width multiplication sign.
			if (!dic[SelectElement.ItemNo])
			{
				ItemElement itemElement = GlobalResources.GLOBAL_RESOURCES.itemData.find(SelectElement.ItemNo);
				priceBarList.ItemNoticeText = string.Format(StringTable.GetStringTable(StringTable.TableData.HAIR_SALON_ITEM_NOTICE_NOT_HAVE), itemElement.jpName + "　×　" + SelectElement.ItemCount);
			}
			else
			{
				ItemElement itemElement2 = GlobalResources.GLOBAL_RESOURCES.itemData.find(SelectElement.ItemNo);
				priceBarList.ItemNoticeText = string.Format(StringTable.GetStringTable(StringTable.TableData.HAIR_SALON_ITEM_NOTICE_HAVE), itemElement2.jpName + "　×　" + SelectElement.ItemCount);
			}
		}
		else
		{
			priceBarList.ItemNoticeLabelEnable = false;
		}
	}

	/// <summary>
	/// キャラクターモデルを作成します
	/// </summary>
	/// <param name="avaterDisplay">Avater display.</param>
	public void SetupCharaModel(AvatarDisplay avaterDisplay)
	{
		// Writes both the category's ID and its displayed value (resource ID or color) to the
		// display, so the preview shows the selected element.
		switch (SalonCategory)
		{
		case SalonCategory.HairType:
		{
			CharactorPartsInfo hairTypeInfo = GetHairTypeInfo(SelectElement.ID);
			avaterDisplay.hair_id_org = hairTypeInfo.id;
			CharactorPartsInfo hairTypeInfo2 = GetHairTypeInfo(SelectElement.ID);
			avaterDisplay.hair_id = hairTypeInfo2.resourceId;
			break;
		}
		case SalonCategory.HairColor:
			avaterDisplay.hair_color_id_org = GetHairColorInfo(SelectElement.ID).id;
			avaterDisplay.hair_color = GetHairColorInfo(SelectElement.ID).color;
			break;
		case SalonCategory.FaceType:
		{
			CharactorPartsInfo faceTypeInfo = GetFaceTypeInfo(SelectElement.ID);
			avaterDisplay.face_id_org = faceTypeInfo.id;
			CharactorPartsInfo faceTypeInfo2 = GetFaceTypeInfo(SelectElement.ID);
			avaterDisplay.face_id = faceTypeInfo2.resourceId;
			break;
		}
		case SalonCategory.SkinColor:
			avaterDisplay.body_color_id_org = GetSkinColorInfo(SelectElement.ID).id;
			avaterDisplay.body_color = GetSkinColorInfo(SelectElement.ID).color;
			break;
		}
	}

	/// <summary>
	/// 選択ページを記憶します
	/// </summary>
	/// <param name="beforeSelectPage">Before select page.</param>
	/// <param name="beforeSelectBarIndex">Before select bar index.</param>
	public void SetBeforeSelect(int beforeSelectPage, int beforeSelectBarIndex)
	{
		// Lets the menu remember its current page and bar so they can be restored; the page is
		// expected to be counted from 1.
		BeforeSelectPage = beforeSelectPage;
		BeforeSelectBarIndex = beforeSelectBarIndex;
	}

	private int GetSalonKindTargetID()
	{
		// Reads the avatar's current ID for this category; any other category yields 0.
		switch (SalonCategory)
		{
		case SalonCategory.HairType:
			return PlayerController.inst.GetAvatar.hair_id_org;
		case SalonCategory.HairColor:
			return PlayerController.inst.GetAvatar.hair_color_id_org;
		case SalonCategory.FaceType:
			return PlayerController.inst.GetAvatar.face_id_org;
		case SalonCategory.SkinColor:
			return PlayerController.inst.GetAvatar.body_color_id_org;
		default:
			return 0;
		}
	}
}
