/// <summary>
/// Fills a lineup bar for a weapon or armor item, with attack ranges taken from its min and max ATK
/// and MATK. When both maxima are zero, both status lines are hidden. When both are nonzero, label
/// 1 shows the ATK range and label 2 the MATK range. With only one nonzero, label 1 shows that
/// range and label 2 is hidden, so maxATK 0 with maxMATK 40 puts minMATK～40 on label 1. Stars use
/// itemLv only when isEquipUniqueInfo is set; otherwise rank 0 hides them all.
/// </summary>
public class CopperCoinGashaWeaponArmorBarInitializer : CopperCoinGashaLineupBarInitializer
{
    public void InitializeBar(CopperCoinGashaLineupBar bar, ItemElement ele)
    {
        bar.element = ele;

        bar.name_label.text = ele.jpName;

        if (ele.maxMATK == 0 && ele.maxATK == 0)
        {
            bar.status_label1.gameObject.SetActive(false);
            bar.status_label2.gameObject.SetActive(false);
        }
        else
        {
            if (ele.maxATK != 0 && ele.maxMATK != 0)
            {
                bar.status_label1.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1267) + "攻撃 {0}～{1}", ele.minATK, ele.maxATK);
                bar.status_label2.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1268) + "攻撃 {0}～{1}", ele.minMATK, ele.maxMATK);
            }
            else
            {
                if (ele.maxATK != 0)
                {
                    bar.status_label1.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1267) + "攻撃 {0}～{1}", ele.minATK, ele.maxATK);
                }
                else
                {
                    bar.status_label1.text = string.Format(StringTable.GetStringTable((StringTable.TableData)1268) + "攻撃 {0}～{1}", ele.minMATK, ele.maxMATK);
                }

                bar.status_label2.gameObject.SetActive(false);
            }
        }

        bar.rarity_label.gameObject.SetActive(false);

        bar.SetItemIcon(ele);

        bar.ShowStarIcon(ele.isEquipUniqueInfo ? ele.itemLv : 0);

        bar.kind = CopperCoinGashaWindow.LineupBarKind.WAPON_ARMOR;
    }
}
