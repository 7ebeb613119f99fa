using System;
using System.Collections.Generic;

/// <summary>GlobalResources.appTutorialMovieData: rows of AppTutorialMovieElement, found by the first column of the file.</summary>
public class AppTutorialMovieData : MasterTable<AppTutorialMovieData, AppTutorialMovieElement>
{
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class AppTutorialMovieElement
{
	/// <summary>MovieSystem.Phenomenon that plays the movie.</summary>
	public int phenomenon;
	public int[] clearAchieve;
	public string[] expression;
	public int[] expressionType;
	public int id;
	/// <summary>Player level from which the movie is offered (outside Japanese, always).</summary>
	public int neglectLevel;
	public int notClear;
	public bool[] openEvent;
	public string path;
}
