using UnityEngine;
using Xunit;

// The start into the field: the logo scene's init (against the web stand-in, signed in through the sign-in window,
// the terms agreed by a click) makes the system and the field's own objects; a character made and logged in as the
// creation screen does (NetManager.StartAuth, the list, NetManager.StartLogin against the game-server stand-in)
// stands in its field.
[Collection(StartField.Name)]
public class StartTests
{
	readonly StartField field;

	public StartTests(StartField field)
	{
		this.field = field;
	}

	[Fact]
	public void TheStartEndsWithThePlayerInTheField()
	{
		Assert.True(field.entered);
		Assert.True(NetManager.inst.isLogin);
		Assert.False(SceneManager.invalidGamePlay);
		// The lobby, where the game-server stand-in puts every character.
		Assert.Equal(100, SceneManager.currentField.field_no);
		Assert.NotNull(GameObject.Find(field.mapScene));
		Assert.Same(GameObject.Find(SceneManager.MY_PLAYER_NAME).GetComponent<PlayerController>(), PlayerController.inst);
	}

	// The sign-in step: the start waits at the sign-in service's window (no terms yet) and goes on once its user
	// has signed in, with the account id the sign-in stand-in gave the phone number.
	[Fact]
	public void TheStartGoesOnOnceSignedInThroughTheSignInWindow()
	{
		Assert.False(field.termsBeforeSignIn);
		Assert.Equal("1000000001", Avabel.Context.AlvotoAuthService.garnorexID);
	}
}

