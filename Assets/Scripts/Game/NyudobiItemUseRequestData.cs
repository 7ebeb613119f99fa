/// <summary>What a map event item use asks of the event (sent inside MapEventItemUseRequestPacket).</summary>
public class NyudobiItemUseRequestData
{
	public uint nyudobiaction;

	public NyudobiItemUseRequestData()
	{
	}

	public NyudobiItemUseRequestData(uint nyudobiaction)
	{
		this.nyudobiaction = nyudobiaction;
	}
}
