using UnityEngine;

/// <summary>
/// The mail notice push: the mail icon and message of a mail received (CommonApi.NotifyMailRecieveTask).
/// </summary>
public partial class NetManager : MonoBehaviour
{
	private void ExcuteSystemPacketEvent_PACKET_TYPE_MAIL_NOTICE(PacketType packetType, ResponsePacket packet)
	{
		CommonApi.NotifyMailRecieveTask(((MailNoticePacket)packet).type);
	}
}
