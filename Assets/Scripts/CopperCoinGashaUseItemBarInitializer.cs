/// <summary>
/// Fills a lineup bar for a usable item. It stores the element, shows its jpName and item icon,
/// hides both status labels, the rarity label and every star, then tags the bar USE_ITEM.
/// </summary>
public class CopperCoinGashaUseItemBarInitializer : CopperCoinGashaLineupBarInitializer
{
    public void InitializeBar(CopperCoinGashaLineupBar bar, ItemElement ele)
    {
        bar.element = ele;

        bar.name_label.text = ele.jpName;

        bar.status_label1.gameObject.SetActive(false);
        bar.status_label2.gameObject.SetActive(false);
        bar.rarity_label.gameObject.SetActive(false);

        bar.SetItemIcon(ele);

        foreach (var item in bar.star_icon_list)
        {
            item.gameObject.SetActive(false);
        }

        bar.kind = CopperCoinGashaWindow.LineupBarKind.USE_ITEM;
    }
}
