using System;
using System.Collections.Generic;

/// <summary>Data the callers read (its fields as they use them).</summary>
public class AvatarsElement
{
	public AvatarDisplay avatarDisplay;
}
