namespace Avabel.AutoGuide
{
	/// <summary>
	/// Keys of the auto guide's global parameters; node data names them as ${PARAMETER(Name)}, read
	/// back with Enum.Parse, so the names are what counts.
	/// </summary>
	public enum ParameterType
	{
		DestinationFieldNo,
		DestinationNPCNo,
		DestinationPortalId,
		UsePortal,
		QuestId,
		CurrentMap,
		Hp,
		Sp,
	}
}
