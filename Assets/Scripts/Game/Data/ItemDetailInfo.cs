/// <summary>Data carried in server replies and requests; fields as the callers read them.</summary>
public class ItemDetailInfo
{
}
