namespace FurnitureControl
{
	/// <summary>Windows of the furniture editor's WindowFactory that the location window returns to or opens.</summary>
	public enum Mode
	{
		/// <summary>The furniture edit window, the editor's front.</summary>
		FRONT = 0,
		/// <summary>Choosing the decoration that goes on the place.</summary>
		REBUILD_PLACE = 5,
	}
}
