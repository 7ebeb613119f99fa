/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public struct SiegeFortDetailInfo
{
	public int continiou_deffence_count;
	public int exist_item;
}
