// Stands in for the game server's field services and events: a transporter takes a floor's price (the shipped
// glo_MainTowerTransportData row the client asks by its transport id) and sends the character to the floor's field,
// a moment after the reply (the client's window reads the reply before the field change closes the connection).
using System;
using System.Threading.Tasks;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly MainTowerTransportData transports = Table<MainTowerTransportData>("glo_MainTowerTransportData");

		/// <summary>What a field service or event request implies, after its reply.</summary>
		private void EventPushes(object request)
		{
			Accounts.Character me = Me;
			switch (request)
			{
			case MainTowerTransportRequestPacket transport:
				MainTowerTransportElement floor = Array.Find(transports.elements, t => t.transportId == transport.transport_id);
				if (floor != null && me.money >= floor.price)
				{
					me.money -= floor.price;
					me.destination = floor.publish_transport_point;
					Task.Delay(500).ContinueWith(_ => Send(new MobfieldChangeResponsePacket { mapNo = floor.publish_transport_point }));
				}
				break;
			}
		}
	}
}
