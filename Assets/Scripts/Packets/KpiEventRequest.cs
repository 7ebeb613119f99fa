/// <summary>
/// KPI event request; KpiType has only START, so a request built with the parameterless constructor
/// also carries START, since START is 0.
/// </summary>
[Packet(PacketType.KPI_EVENT_REQ, typeof(KpiEventRespons))]
public class KpiEventRequest : RequestPacket
{
	public enum KpiType
	{
		START,
	}

	public int authenticationId;
	public KpiEventRequest.KpiType kpi_type;

	public KpiEventRequest()
	{
	}

	public KpiEventRequest(KpiEventRequest.KpiType kpi_type)
	{
		this.kpi_type = kpi_type;
	}
}

[Packet(PacketType.KPI_EVENT_RES)]
public class KpiEventRespons : ResponsePacket
{
}
