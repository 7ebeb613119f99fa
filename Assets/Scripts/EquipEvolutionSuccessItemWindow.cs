/*
 * Displays the item named by the EQUIP_EVO_SUCESS_ITEM constant, with the count the evolution
 * manager reports, and offers OK and cancel choices. Start fills the item bar and the button
 * labels, and Init stores the recipe info and count. They touch different fields, so their order
 * does not matter. Both choices route through the manager, which picks the equipped-material
 * variant of the next screen when IsMaterialInEquipItem is true for the recipe.
 */
using UnityEngine;

public class EquipEvolutionSuccessItemWindow : UiPanelControl
{
    [SerializeField]
    private DispItemBarBase m_DispBar;

    [SerializeField]
    private UILabel m_MsgLabel;
    [SerializeField]
    private UILabel m_OKButtonLabel;
    [SerializeField]
    private UILabel m_CancelButtonLabel;
    [SerializeField]
    private UILabel m_TitleLabel;

    /// <summary>
    /// Set only by Init. Both click paths read it, so Init must run before any click.
    /// </summary>
    private EquipEvolutionMenu.EvolutionRecipeInfo m_EvoInfo;

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        m_DispBar.ElementIcon.enabled = false;
        m_DispBar.CommonParts.Reset();
        // The first value of the constant entry is parsed as the item id, and int.Parse throws if
        // it is not numeric.
        int itemId = int.Parse(GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.EQUIP_EVO_SUCESS_ITEM).value[0]);
        ItemElement item = GlobalResources.GLOBAL_RESOURCES.itemData.find(itemId);
        AtlasResources.inst.SetItemSpriteAtlas(m_DispBar.IconSprite, item.iconPath);
        m_DispBar.NameLabel.text = item.jpName;
        m_TitleLabel.text = StringTable.GetStringTable(StringTable.TableData.TYPE_GET_ITEM);
        m_MsgLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_SUCCESS_ITEM_WINDOW_SUB_TITLE);
        m_OKButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.EQUIPEVOLUTION_SUCCESS_ITEM_USE_BUTTON);
        m_CancelButtonLabel.text = StringTable.GetStringTable(StringTable.TableData.COMMON_CANCEL_BUTTON);
    }

    /// <summary>
    /// Init the specified evoInfo.
    /// </summary>
    /// <param name="evoInfo">Evo info.</param>
    public void Init(EquipEvolutionMenu.EvolutionRecipeInfo evoInfo)
    {
        m_EvoInfo = evoInfo;
        // The count is read once, here, and is not refreshed while the window stays open.
        int successItemCnt = EquipEvolutionMenuManager.Inst.GetSuccessItemCnt();
        m_DispBar.ItemCountLabel.text = successItemCnt.ToString();
    }

    public override void OnChildClick(GameObject component)
    {
        string name = component.name;
        if (name != null)
        {
            if (name == Module.gwm<string>(2661477997u))
            {
                // The OK path opens a confirm menu, passing true and the stored info. The
                // equipped-material variant is used when IsMaterialInEquipItem is true.
                if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(m_EvoInfo.ele))
                {
                    EquipEvolutionMenuManager.Inst.ChangeMatEquipItemConfirmMenu(m_EvoInfo, true, null);
                }
                else
                {
                    EquipEvolutionMenuManager.Inst.ChangeConfirmMenu(m_EvoInfo, true);
                }
            }
            else if (name == Module.gwo<string>(3120454595u))
            {
                // The other button goes back, either to equipped-material selection or to the main
                // menu, using the same test as the OK path.
                if (EquipEvolutionMenuManager.Inst.IsMaterialInEquipItem(m_EvoInfo.ele))
                {
                    EquipEvolutionMenuManager.Inst.ChangeMatEquipItemSelect();
                }
                else
                {
                    EquipEvolutionMenuManager.Inst.ChangeMainMenu();
                }
            }
        }
    }
}
