using UnityEngine;

/// <summary>
/// Tells which chat channels the player cannot say something on right now: party without a
/// party, guild without a guild, alliance without an alliance, and LINE where the LINE app
/// cannot be reached. The chat windows read the flags every frame.
/// </summary>
public class RemarkTypeDisableChecker
{
	// Sharing to the LINE app works only on phones.
	private bool m_IsLineSupported;

	public void Init()
	{
		m_IsLineSupported = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public bool is_party_disable
	{
		get { return PartyManager.inst == null || !PartyManager.inst.IsPartyAffiliation(); }
	}

	public bool is_guild_disable
	{
		get { return NetManager.inst == null || NetManager.inst.mainPlayer == null || NetManager.inst.mainPlayer.guildNo <= 0; }
	}

	public bool is_alliance_disable
	{
		get { return is_guild_disable || NetManager.inst.mainPlayer.alliNo <= 0; }
	}

	public bool is_line_disable
	{
		get { return !m_IsLineSupported; }
	}
}
