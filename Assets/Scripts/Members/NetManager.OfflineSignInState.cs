/// <summary>The NetManager state the old offline sign-in (CommonApi.OldOfflineConnectTask) uses.</summary>
public partial class NetManager
{
	public readonly NetPartition partition = new NetPartition();
	public readonly NetPacketBuffer netPacketBuffer = new NetPacketBuffer();

	/// <summary>The battle time of the account being served offline, null when none is.</summary>
	public float? offlineBattleTime { get; private set; }

	public void SetBattleTime(float? battleTime)
	{
		offlineBattleTime = battleTime;
	}
}
