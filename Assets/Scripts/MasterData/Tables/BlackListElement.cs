using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class BlackListElement
{
	public int charactor_no;
	/// <summary>Job and level of the player; none when the server did not send them.</summary>
	public int? job_no;
	public int? level;
	public string name;
}
