namespace ClientCommon
{
	/// <summary>Names the network layer gives characters and objects of its own.</summary>
	public static class NetWorkCommon
	{
		/// <summary>Start of the name of a character whose name is not set yet.</summary>
		public const string InvalidName = "?";

		/// <summary>Start of the name of the operation's own characters (and its objects).</summary>
		public const string OperationName = "Operation";
	}
}
