/// <summary>
/// Sets a permission on one creation by sending its creation number and a byte permission value.
/// Like the other CreationRequestObject requests, it expects a CreationResponsePacket.
/// </summary>
[Packet(PacketType.CREATE_USER_PERMISSION_REQ, typeof(CreationResponsePacket))]
public class CreateUserPermissionRequestPacket : CreationRequestObject
{
	public ushort creation_no;
	public byte permission_value;

	public CreateUserPermissionRequestPacket()
	{
	}

	public CreateUserPermissionRequestPacket(ushort creation_no, byte permission_value)
	{
		this.creation_no = creation_no;
		this.permission_value = permission_value;
	}
}
