using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class TournamentData
{
	public int finish;
	public int start;
	public int team1;
	public int team2;
	public int team3;
	public int team4;
}
