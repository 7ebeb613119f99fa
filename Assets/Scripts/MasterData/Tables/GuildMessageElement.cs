using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class GuildMessageElement
{
	public string message;
	public string name;
	public System.DateTime update_date;
}
