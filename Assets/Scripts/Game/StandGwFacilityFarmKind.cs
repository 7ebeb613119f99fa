/// <summary>
/// Kind of farm plot in a guild room facility as the farm packets send it (the farm_kind number
/// of Farm_Kind). Callers pass the number through, so no kind is named here.
/// </summary>
public enum StandGwFacilityFarmKind
{
}
