namespace Net.Packet.MasterData
{
	/// <summary>
	/// The kind of a particle effect in the master data packets (CommonApi.7 names it through an
	/// alias; no code reads a kind yet, so none is listed).
	/// </summary>
	public enum ParticleType
	{
	}
}
