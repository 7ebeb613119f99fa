/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class MobfieldInfo
{
	public int field_no;
	public int channel;
	public int connection_status_percent;
}
