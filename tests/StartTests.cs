using UnityEngine;
using Xunit;

// The start into the field: the logo scene's init (against the web stand-in, the terms agreed by a click) makes
// the system and the field's own objects; a character made and logged in as the creation screen does
// (NetManager.StartAuth, the list, NetManager.StartLogin against the game-server stand-in) stands in its field.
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
}

