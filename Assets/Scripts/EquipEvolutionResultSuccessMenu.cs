/*
 * Shows the dialog for a successful equipment evolution. Awake fills the fixed labels and sets
 * focus. Init then rewrites the message and fills the display bar with the created item's name,
 * info, icons and parameter text. Confirming with the OK button or the back key starts a
 * coroutine. Behind a connect dialog, it fetches the equipment list and then the inventory,
 * rebuilds the field player's avatar from them, and closes the evolution menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipEvolutionResultSuccessMenu : UiPanelControl
{
    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private UILabel m_OKButtonLabel;

    [SerializeField]
    private EquipEvolutionDispBar m_EquipEvolDispBar;

    protected override void Awake()
    {
        base.Awake();
        SetText();
    }

    private void SetText()
    {
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_SUCESS_TITLE);
        // Init later overwrites this label with a formatted version that names the material.
        m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_SUCESS_MSG);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_OK_BUTTON);
        // Focus setup happens here, so Awake sets focus through SetText.
        SetFocus();
    }

    public void Init(ClientRecipesElement ele, int useSaveItemCnt, EquipEvolutionMenu.EvolutionRecipeInfo info, CreationResponsePacket response)
    {
        // Only the recipe's first material is looked up, and its name fills the success message's
        // format argument.
        var matItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(ele.createMaterialInfos[0].item_no);
        this.m_MsgLabel.text = string.Format(StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_SUCESS_MSG), matItem.jpName);

        ItemElement creItem = GlobalResources.GLOBAL_RESOURCES.itemData.find(response.item_no);
        var elemtype = info;
        // The created item's number is set on the info before SetInfoEx below reads it.
        elemtype.item.itemNo = response.item_no;
        this.m_EquipEvolDispBar.NameLabel.text = creItem.jpName;

        WeaponTypeElement type = null;
        // Only weapons look up and append their weapon-type name. For other items, type stays null
        // and is passed on to GetAfterItemParam that way.
        if (creItem.isWeapon)
        {
            type = GlobalResources.GLOBAL_RESOURCES.wepTypeData.find(elemtype.type);
            this.m_EquipEvolDispBar.NameLabel.text = this.m_EquipEvolDispBar.NameLabel.text + type.name;
        }
        if (!creItem.isAccessory)
        {
            // Non-accessories get a string from Module.gwm plus the level useSaveItemCnt + 1. For
            // example, a useSaveItemCnt of 2 appends "3".
            this.m_EquipEvolDispBar.NameLabel.text = this.m_EquipEvolDispBar.NameLabel.text + Module.gwm<string>(2505130691u) + (useSaveItemCnt + 1).ToString();
        }
        this.m_EquipEvolDispBar.CommonParts.SetInfoEx(elemtype);
        this.m_EquipEvolDispBar.SetItemIcon(creItem);
        this.m_EquipEvolDispBar.SetItemIconPath(Module.gwp<string>(2889145946u));
        // The element icon shows only when attIconName is non-empty and the manager's
        // selectItemInCase is false.
        if (!string.Empty.Equals(elemtype.attIconName))
        {
            this.m_EquipEvolDispBar.ElementIcon.enabled = true;
            this.m_EquipEvolDispBar.ElementIcon.spriteName = elemtype.attIconName;
            if (EquipEvolutionMenuManager.Inst.selectItemInCase)
            {
                this.m_EquipEvolDispBar.ElementIcon.enabled = false;
            }
        }
        else
        {
            this.m_EquipEvolDispBar.ElementIcon.enabled = false;
        }
        this.m_EquipEvolDispBar.ParamLabel.text = string.Empty;
        // The parameter text uses the same level, useSaveItemCnt + 1, as the name suffix.
        this.m_EquipEvolDispBar.ParamLabel.text = GetAfterItemParam(creItem, useSaveItemCnt + 1, type);
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name == Module.gwl<string>(2377547677u))
        {
            StartCoroutine(ClickOKButton());
        }
    }

    public override void OnBackKey()
    {
        StartCoroutine(ClickOKButton());
    }

    private IEnumerator ClickOKButton()
    {
        // These locals are filled by the request callbacks. The code relies on each callback
        // having run by the time its yield resumes.
        EquipListResponsePacket resPacket = null;
        CommonUtilBase.CreateConnectDialog();
        yield return CommonUtil.GetEquipList(delegate (EquipListResponsePacket equipList)
        {
            resPacket = equipList;
        });
        InventoryListResponsePacket bagPacket = null;
        yield return CommonApi.GetInventoryItemListStart(delegate (InventoryListResponsePacket inventory)
        {
            bagPacket = inventory;
        });
        // The cast requires PlayerController.inst to be a FieldPlayerController. Only the inBag
        // part of the inventory is passed.
        yield return AvatarUtil.SetAvatarTask((FieldPlayerController)PlayerController.inst, resPacket, bagPacket.inBag);
        // The connect dialog stays up through both fetches and the avatar rebuild, and the menu
        // closes only afterwards.
        CommonUtilBase.DeleteConnectDialog();
        EquipEvolutionMenuManager.Inst.Close();
    }

    private void SetFocus()
    {
        List<GameObject> focusObjs = new List<GameObject>();
        focusObjs.Add(m_OKButtonLabel.transform.parent.gameObject);
        UIFocusableComponent.CreateAndSetFocus(focusObjs.ToArray(), UIFocusableComponent.OperationMode.NORMAL, base.gameObject);
    }

    /// <summary>
    /// Weapons get weapon stat text using the weapon type, and armor gets cloth stat text. Any
    /// other item yields an empty string.
    /// </summary>
    private string GetAfterItemParam(ItemElement Item, int Level, WeaponTypeElement type)
    {
        string param = string.Empty;
        if (Item.isWeapon)
        {
            param = param + CommonUtil.GetWeaponParamText(Item, Level, type);
        }
        else if (Item.isArmor)
        {
            param = param + CommonUtil.GetClothParamText(Item, Level);
        }
        return param;
    }
}
