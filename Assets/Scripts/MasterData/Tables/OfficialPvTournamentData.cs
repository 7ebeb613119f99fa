using System;
using System.Collections.Generic;

/// <summary>GlobalResources.officialPvTournamentData: rows of OfficialPvTournamentElement, found by the first column of the file.</summary>
public class OfficialPvTournamentData : MasterTable<OfficialPvTournamentData, OfficialPvTournamentElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class OfficialPvTournamentElement
{
}
