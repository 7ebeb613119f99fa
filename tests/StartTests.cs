using UnityEngine;
using Xunit;

// The start into the field (FieldStart): the player ends in the lobby field.
public class StartTests : FieldStart
{
	[Fact]
	public void TheStartEndsWithThePlayerInTheField()
	{
		Assert.True(StartIntoTheField());
		NetManager net = NetManager.inst;
		Assert.True(net.isLogin);
		Assert.False(SceneManager.invalidGamePlay);
		// The lobby, where the game-server stand-in puts every character.
		Assert.Equal(100, SceneManager.currentField.field_no);
		Assert.NotNull(GameObject.Find(mapScene));
		Assert.Same(GameObject.Find(SceneManager.MY_PLAYER_NAME).GetComponent<PlayerController>(), PlayerController.inst);
	}
}
