/// <summary>
/// The local player's deferred start (Awake cancels the usual one): as the shortcut bar and the menu
/// window do, it waits until the scene's UI has finished its initialisation steps, then registers as
/// the player (SequentialAwake) and runs the start it put off.
/// </summary>
public partial class PlayerController
{
	void LateUpdate()
	{
		if (b_init || !GameSystemBase.IsSceneInitState(GameSystemBase.sceneInitState.Complete))
		{
			return;
		}
		b_init = true;
		SequentialAwake();
		isCancelStart = false;
		StartSequential_FPC();
		// The portals it walks into are the field's; it walks and runs at the players' speeds (PlayerConstantData).
		portalManager = SceneManager.portalManager;
		walkSpeed = ConstantData.walkSpeed;
		SetRunSpeed(ConstantData.runSpeed);
		// Its skill buttons are the HUD's (GameSystem.CreateMainUI hands them to the pad); its skills look for their
		// targets among the field's players, whose manager its Awake came before.
		SetControlPad(UIManager.playerControlPad);
		skillContoroler = new SkillControler(this);
	}
}
