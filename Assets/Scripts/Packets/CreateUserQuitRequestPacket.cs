/// <summary>
/// Quits one creation, given by its number. force_value is signed and ranges from -128 to 127. The
/// reply is a CreationResponsePacket.
/// </summary>
[Packet(PacketType.CREATE_USER_QUIT_REQ, typeof(CreationResponsePacket))]
public class CreateUserQuitRequestPacket : CreationRequestObject
{
	public ushort creation_no;
	public sbyte force_value;

	public CreateUserQuitRequestPacket()
	{
	}

	public CreateUserQuitRequestPacket(ushort creation_no, sbyte force_value)
	{
		this.creation_no = creation_no;
		this.force_value = force_value;
	}
}
