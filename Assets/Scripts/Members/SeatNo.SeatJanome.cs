public partial struct SeatNo
{
	/// <summary>
	/// The seat given when the target is picked from the party member list rather than from a seat
	/// of the field: no seat of its own (the INVALID number).
	/// </summary>
	public static readonly SeatNo SEAT_JANOME = -1;
}
