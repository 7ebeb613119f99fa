namespace FurnitureControl
{
	/// <summary>The furniture editor's windows (ids of its WindowFactory) that the edit menu's buttons open.</summary>
	public static class FurnitureObjectWindow
	{
		public static class OperationMode
		{
			/// <summary>Move the furniture.</summary>
			public const int MOVE = 1;
			/// <summary>Confirm removing the furniture.</summary>
			public const int REMOVAL = 2;
			/// <summary>Choose where a decoration goes.</summary>
			public const int ACCESSORY = 4;
		}
	}
}
