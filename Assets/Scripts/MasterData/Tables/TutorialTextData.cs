using System;
using System.Collections.Generic;

/// <summary>GlobalResources.tutorialTextData: rows of TutorialTextElement, found by the first column of the file.</summary>
public class TutorialTextData : MasterTable<TutorialTextData, TutorialTextElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TutorialTextElement
{
	public string id;
	public string text;
}
