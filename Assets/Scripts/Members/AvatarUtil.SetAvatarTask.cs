using System.Collections;

public partial class AvatarUtil
{
	/// <summary>Builds the avatar at the graphics quality the character uses now.</summary>
	public static IEnumerator SetAvatarTask(FieldPlayerController targetPlayer, AvatarDisplay avaDisp)
	{
		return SetAvatarTask(targetPlayer, avaDisp, targetPlayer.UsingGraphicsQuality);
	}
}
