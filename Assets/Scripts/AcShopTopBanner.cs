/// <summary>
/// Plain data for one top banner. A new instance starts with an empty path, zeroed numbers and
/// is_gacha set to true.
/// </summary>
public class AcShopTopBanner
{
    public AcShopTopBanner()
    {
        this.path = string.Empty;
        this.img_rev = 0;
        this.category_id = 0;
        this.is_gacha = true;
        this.icon_id = 0;
        this.disp_order = 0;
    }

    public string path;

    public int img_rev;

    public int category_id;

    public bool is_gacha;

    public int icon_id;

    public int disp_order;
}
