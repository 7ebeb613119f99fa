using System;

/// <summary>
/// Marks a packet class with its wire type id. On a request, replies names the response classes the
/// client waits for after sending it; responses and pushes name none.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public sealed class PacketAttribute : Attribute
{
	public PacketType type { get; private set; }
	public Type[] replies { get; private set; }

	public PacketAttribute(PacketType type, params Type[] replies)
	{
		this.type = type;
		this.replies = replies ?? new Type[0];
	}
}
