using System;
using System.Collections.Generic;

/// <summary>GlobalResources.recoveryInvalidFieldData: rows of RecoveryInvalidFieldElement, found by the first column of the file.</summary>
public class RecoveryInvalidFieldData : MasterTable<RecoveryInvalidFieldData, RecoveryInvalidFieldElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class RecoveryInvalidFieldElement
{
}
