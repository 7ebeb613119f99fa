using UnityEngine;

/// <summary>
/// The look of a dressed character kept on its game object (NPCController adds it to a custom
/// NPC); it stands for its AvatarDisplay wherever one is expected.
/// </summary>
public class GlobalAvatar : MonoBehaviour
{
	public AvatarDisplay display = new AvatarDisplay();

	public static implicit operator AvatarDisplay(GlobalAvatar avatar)
	{
		return avatar == null ? null : avatar.display;
	}
}
