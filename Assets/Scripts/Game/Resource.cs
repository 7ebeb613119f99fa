/// <summary>Fixed formats of the case windows' labels.</summary>
public static class Resource
{
	public static class UI
	{
		/// <summary>Title of an element case list: {0} the list's name.</summary>
		public const string ELEMENT_CASE_INVENTORY_CAPACITY_TEXT = "{0}";
		/// <summary>Filling of the element case: {0} items held of {1} places.</summary>
		public const string ELEMENT_CASE_AMOUNT_TEST = "{0}/{1}";
	}
}
