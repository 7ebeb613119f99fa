/// <summary>Whose room the grid world lays out.</summary>
public partial class GridWorld
{
	/// <summary>The character that owns the room being edited.</summary>
	public int character_no
	{
		get { return MyRoomEdit.MyRoomEditManager.GetInstance().owner; }
	}
}
