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

	// The title menu's resource download (TitleWindowExec, button 14): the field and monster images it checks are
	// queued, so the confirmation that follows the check counts them.
	[Fact]
	public void TheResourceDownloadQueuesTheImagesItChecks()
	{
		ResourceDownload download = ResourceDownload.Create();
		YesNoWindow confirm = null;
		StartField.RunUntil(() => (confirm = Object.FindObjectOfType<YesNoWindow>()) != null);
		Assert.True(download.downloadCountMax > 0);
		download.Cancel();
		Object.DestroyImmediate(confirm.gameObject);
	}
}


// The terms agreed are the account's: the game server's sign-in names the account by the sign-in service's token
// (AuthServer), and a later sign-in of that account hears when it agreed (tosAgreeTime); another account's has not.
public class TermsTests : ServerFixture
{
	// A sign-in as the start's (NetManager.StartAuthInternalNoDialog) after the sign-in service gave token; the time heard.
	string SignIn(string token)
	{
		AccountInfo.SetGarnorexToken(token);
		net.EndAuth();
		int result = 0;
		net.StartCoroutine(net.StartAuthInternalNoDialog((r, gm) => result = r, new[] { new HostAndPort("127.0.0.1", server.Port) }));
		RunUntil(() => result != 0);
		return net.termAgreeTime;
	}

	[Fact]
	public void TheTermsAgreedAreKeptForTheAccountThatAgreed()
	{
		ServerInfo kept = ServerInfo.currentServerInfo;
		ServerInfo.currentServerInfo = kept ?? new ServerInfo();
		try
		{
			string first = SignIn("token-of-ann");
			TosAgreeResponsePacket agreed = null;
			CommonApi.TermsAgreeReportStart(r => agreed = r);
			RunUntil(() => agreed != null);

			Assert.Equal("", first);
			Assert.Equal(ServerApiResult.Success, agreed.result);
			Assert.NotEmpty(SignIn("token-of-ann"));
			Assert.Equal("", SignIn("token-of-bee"));
		}
		finally
		{
			AccountInfo.SetGarnorexToken(null);
			ServerInfo.currentServerInfo = kept;
		}
	}

	// A sign-in while no game server answers on its host is retried once, and that failure is reported (4097).
	[Fact]
	public void ASignInThatNoServerAnswersReportsTheFailure()
	{
		int closed = FreePort();
		net.EndAuth();
		int result = 0;
		net.StartCoroutine(net.StartAuthInternalNoDialog((r, gm) => result = r, new[] { new HostAndPort("127.0.0.1", closed) }));
		RunUntil(() => result != 0);
		Assert.Equal(4097, result);
	}

	// A game connection readied while no server answers on the mapped host ends with no reply and no socket.
	[Fact]
	public void AReadiedConnectionThatNoServerAnswersReportsTheFailure()
	{
		int closed = FreePort();
		ServerInfo kept = ServerInfo.currentServerInfo;
		ServerInfo.currentServerInfo = new ServerInfo();
		ServerInfo.currentServerInfo.serverMappingInfoList = new ServerMappingInfoList(new[] { new ServerMappingInfo(0, "127.0.0.1", closed, false) });
		bool reported = false;
		net.StartCoroutine(CommonApi.CoroutineReadyTcp(net, (auth, socket) => reported = auth == null && socket == null));
		RunUntil(() => reported);
		ServerInfo.currentServerInfo = kept;

		Assert.True(reported);
	}
}
