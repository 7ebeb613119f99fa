using UnityEngine;

/// <summary>
/// UI of the stage (field) scene. Windows that cover the stage look up its avatar preview object
/// by name to hide it while they are open.
/// </summary>
public class StageUIManager : MonoBehaviour
{
	/// <summary>Name of the stage's avatar preview object.</summary>
	public const string OBJNAME_STAGE_AVATAR_UIPREVIEW = "StageAvatarUIPreview";
}
