/// <summary>
/// Fills a lineup bar for a pet item. It looks up the pet by the item's generalValue1, shows its
/// name, rarity enum name and pet icon, lights stars from the pet's rank, hides both status labels
/// and tags the bar PET.
/// </summary>
public class CopperCoinGashaPetBarInitializer : CopperCoinGashaLineupBarInitializer
{
    public void InitializeBar(CopperCoinGashaLineupBar bar, ItemElement ele)
    {
        bar.element = ele;

        PetsElement petInfo = GlobalResources.GLOBAL_RESOURCES.petsData.find(ele.generalValue1);
        bar.name_label.text = petInfo.pet_name;
        bar.rarity_label.text = ((PetsElement.PetRarity)petInfo.rare).ToString();

        bar.status_label1.gameObject.SetActive(false);
        bar.status_label2.gameObject.SetActive(false);
        bar.rarity_label.gameObject.SetActive(true);

        bar.SetPetIcon(petInfo);

        bar.ShowStarIcon(petInfo.rank);

        bar.kind = CopperCoinGashaWindow.LineupBarKind.PET;
    }
}
