using System;
using System.Collections.Generic;

/// <summary>GlobalResources.aiSkillSetData: rows of AISkillSetElement, found by the first column of the file.</summary>
public class AISkillSetData : MasterTable<AISkillSetData, AISkillSetElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AISkillSetElement
{
}
