/// <summary>
/// Plain data: an id with image records carrying paths, revisions and a default 200 by 200 icon
/// size.
/// </summary>
public class GachaImagesClass{
	public int id;
	public GachaImage[] images;
}

public class GachaImage{
	public int id;
	public int rev;
	public string path;
	public string icon_path;
	public int icon_rev;
	public int icon_w = 200;
	public int icon_h = 200;
	public bool icon_w_fit_max;
}
