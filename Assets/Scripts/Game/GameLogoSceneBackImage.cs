/// <summary>
/// One background the logo scene may show while it loads (an entry of AvabelSetting.Data.
/// GameLogoSceneBackImageList): the image's URL and the heights the two progress bars move to over it.
/// </summary>
public class GameLogoSceneBackImage
{
	public string ImgUrl = string.Empty;
	public float mainProgressY;
	public float subProgressY;
}
