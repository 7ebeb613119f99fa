/// <summary>
/// Message texts the windows put together: the named ones come from the string table under their
/// own names, the mbx_ ones are hidden strings looked up by their id.
/// </summary>
public static class Message
{
	/// <summary>
	/// Each property in this group passes a string literal spelled like its own name as the key to
	/// StringTable.StringTableGetValue, on every read and with nothing cached. Renaming a property
	/// leaves its key unchanged, but editing the literal changes which text it gets.
	/// </summary>
	public static string global_sysmsg_type_armed { get { return StringTable.StringTableGetValue("global_sysmsg_type_armed"); } }
	public static string global_sysmsg_type_wear { get { return StringTable.StringTableGetValue("global_sysmsg_type_wear"); } }
	public static string global_sysmsg_type_adapter { get { return StringTable.StringTableGetValue("global_sysmsg_type_adapter"); } }
	public static string global_sysmsg_type_link { get { return StringTable.StringTableGetValue("global_sysmsg_type_link"); } }
	public static string inventory_filter_page { get { return StringTable.StringTableGetValue("inventory_filter_page"); } }
	public static string item_detail_2 { get { return StringTable.StringTableGetValue("item_detail_2"); } }
	public static string number_pack_individual_unit { get { return StringTable.StringTableGetValue("number_pack_individual_unit"); } }

	/// <summary>
	/// These getters pass the number written in the property's name to Module.gwm as a uint, and
	/// return the result typed as string. Nothing ties the name to the number, so they must be kept
	/// in step by hand.
	/// </summary>
	public static string mbx_3028015364u { get { return Module.gwm<string>(3028015364u); } }
	public static string mbx_841320495u { get { return Module.gwm<string>(841320495u); } }
	public static string mbx_2153546645u { get { return Module.gwm<string>(2153546645u); } }
	public static string mbx_301687216u { get { return Module.gwm<string>(301687216u); } }
	public static string mbx_4242440910u { get { return Module.gwm<string>(4242440910u); } }
	public static string mbx_2730908004u { get { return Module.gwm<string>(2730908004u); } }
	public static string mbx_3218920212u { get { return Module.gwm<string>(3218920212u); } }
	public static string mbx_645674445u { get { return Module.gwm<string>(645674445u); } }
}
