public partial struct SeatNo
{
	/// <summary>No seat.</summary>
	public static readonly SeatNo INVALID = -1;
	/// <summary>The middle seat, where a lone occupant (an NPC) sits.</summary>
	public static readonly SeatNo Center = 0;
	/// <summary>The first of the numbered seats.</summary>
	public static readonly SeatNo SeatNoA = 1;
}
