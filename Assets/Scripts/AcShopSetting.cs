/// <summary>
/// Holds shop top-screen settings: a course icon path, notice strings, categories and banners.
/// GetAcShopTopCategory finds a category by identifier.
/// </summary>
public class AcShopSetting
{
    public AcShopSetting()
    {
        this.notice = null;
        this.categories = null;
        this.banner = null;
    }

    public string course_icon_path;

    public string[] notice;

    public AcShopTopCategory[] categories;

    public AcShopTopBanner[] banner;

    /// <summary>
    /// Scans categories in array order, skipping null entries, and returns the first whose id
    /// equals the enum value cast to byte. Returns null when the array is null or no entry matches.
    /// </summary>
    public AcShopTopCategory GetAcShopTopCategory(AcShopTopWindow.AcShopCategory cate_id)
    {
        int i = 0;
        AcShopTopCategory acShopTopCategory = null;
        if (this.categories != null)
        {
            while (i < this.categories.Length)
            {
                AcShopTopCategory acShopTopCategory2 = this.categories[i];
                if (acShopTopCategory2 != null)
                {
                    if (acShopTopCategory2.id == (byte)cate_id)
                    {
                        acShopTopCategory = acShopTopCategory2;
                        break;
                    }
                }
                i++;
            }
        }
        return acShopTopCategory;
    }
}
