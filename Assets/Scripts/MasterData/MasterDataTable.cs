/// <summary>Tables kept outside GlobalResources (GlobalResourceLoader.LoadCustomNPCData stores here).</summary>
public static class MasterDataTable
{
	public static CustomNPCData custom_npc;
	public static NPCUrlData npc_url;
}
