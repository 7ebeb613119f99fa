/// <summary>
/// One of the CreationRequestObject requests that share CreationResponsePacket as their reply. It
/// sends a creation number, two user slot values, a progress delay, a random-weapon index and a
/// byte numerator. The constructor copies each argument unchanged, and the ushort fields range from
/// 0 to 65535.
/// </summary>
[Packet(PacketType.CREATE_EXEC_ADD_REQ, typeof(CreationResponsePacket))]
public class CreateExecAddRequestPacket : CreationRequestObject
{
	public ushort creation_no;
	public ushort exec_user_slot;
	public ushort need_user_slot;
	public ushort delay_progress;
	public ushort select_random_weapon_idx;
	public byte result_code_set_numerator;

	public CreateExecAddRequestPacket()
	{
	}

	public CreateExecAddRequestPacket(ushort creation_no, ushort exec_user_slot, ushort need_user_slot, ushort delay_progress, ushort select_random_weapon_idx, byte result_code_set_numerator)
	{
		this.creation_no = creation_no;
		this.exec_user_slot = exec_user_slot;
		this.need_user_slot = need_user_slot;
		this.delay_progress = delay_progress;
		this.select_random_weapon_idx = select_random_weapon_idx;
		this.result_code_set_numerator = result_code_set_numerator;
	}
}
