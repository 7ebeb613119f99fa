/// <summary>
/// Plain data for one shop category. header_text starts null, while icon_path starts empty.
/// </summary>
public class AcShopTopCategory
{
    public AcShopTopCategory()
    {
        this.id = 0;
        this.disp_order = 0;
        this.icon_path = string.Empty;
        this.icon_rev = 0;
    }

    public byte id;

    public byte disp_order;

    public string icon_path;

    public int icon_rev;

    public string header_text;
}
