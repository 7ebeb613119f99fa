/// <summary>Sprite names of the 3x3 sliced list-row backgrounds (a selected row has the thick border).</summary>
public class D_3X3_0302_00087
{
	public readonly string thickness_border = "d_3x3_0302_00087_thickness_border";
	public readonly string number_board = "d_3x3_0302_00087_number_board";
}
