/// <summary>
/// Guild room facility kind as the farm and rental packets send it: the facility id of the guild
/// room facility master (the facility_type the rental info reply gives, an int). Callers pass the
/// number through, so no kind is named here.
/// </summary>
public enum StandGwFacilityKind
{
}
