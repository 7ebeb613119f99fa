/// <summary>
/// Holds one shop image's atlas, path, type, numeric value, loading flag and two revision numbers.
/// It also carries an event that EventRun raises, passing the instance itself to each subscribed
/// handler.
/// </summary>
public class AcShopImgClass
{
    public delegate void ActionEventHandler(AcShopImgClass img);

    public enum ImgType
    {
        Category,
        Banner,
        Icon
    }

    /// <summary>
    /// Leaves every field at its default value, with no handler attached.
    /// </summary>
    public AcShopImgClass()
    {
    }

    public AcShopImgClass(UIAtlas in_at, string in_path, string in_at_name, AcShopImgClass.ImgType in_type, int in_val, bool in_loading, int in_rev, int in_chache_rev, AcShopImgClass.ActionEventHandler action_eve)
    {
        this.atlas = in_at;
        this.path = in_path;
        this.atlas_name = in_at_name;
        this.img_type = in_type;
        this.value = in_val;
        this.is_loading = in_loading;
        this.rev = in_rev;
        this.chache_rev = in_chache_rev;
        // Adding a null handler leaves the event with no subscribers, so EventRun then does
        // nothing.
        this.action_event += action_eve;
    }

    public UIAtlas atlas;

    public string path;

    public string atlas_name;

    public AcShopImgClass.ImgType img_type;

    public int value;

    public bool is_loading;

    public int rev;

    public int chache_rev;

    public event AcShopImgClass.ActionEventHandler action_event;

    public void EventRun()
    {
        if (this.action_event != null)
        {
            this.action_event(this);
        }
    }
}
