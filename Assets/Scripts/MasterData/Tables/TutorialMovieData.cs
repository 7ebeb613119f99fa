using System;
using System.Collections.Generic;

/// <summary>GlobalResources.tutorialMovieData: rows of TutorialMovieElement, found by the first column of the file.</summary>
public class TutorialMovieData : MasterTable<TutorialMovieData, TutorialMovieElement>
{
	/// <summary>Adds the id of every movie to the list, in table order.</summary>
	public void addIdList(ref List<int> ids)
	{
		foreach (TutorialMovieElement movie in elements)
		{
			ids.Add(movie.Id);
		}
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class TutorialMovieElement
{
	public int ControlMode;
	public int Id;
	public string Name;
	public string Path;
	public int PlayStyle;
	public int PlayTime;
}
