using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class LinkIconData
{
	public string LinkImg;
	public int LinkImgWidth;
	public string LinkUrl;
}
