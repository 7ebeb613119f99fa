// Stands in for the game server's field services and events: a transporter takes a floor's price (the shipped
// glo_MainTowerTransportData row the client asks by its transport id) and sends the character to the floor's field,
// a moment after the reply (the client's window reads the reply before the field change closes the connection).
// Field events run in the fields the setting GAME_SERVER_EVENTS names ("Event201509=300 AsfGuildBattle=300
// NicoTeam=300"; none by default): a character entering one is told of its event. A field named MyTower is a floor of
// the character's tower: where it first stands there the floor's portal appears; its answer takes it up a floor (the
// same field again) or out to the town.
using System;
using System.Threading.Tasks;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly string events = Environment.GetEnvironmentVariable("GAME_SERVER_EVENTS") ?? "";

		/// <summary>Whether the setting holds the event in the field.</summary>
		private static bool EventIn(string name, int field)
		{
			return Array.IndexOf(events.Split(' ', StringSplitOptions.RemoveEmptyEntries), name + "=" + field) >= 0;
		}

		/// <summary>What a field entry says of the field's events.</summary>
		private void AnswerEvents(object request, object reply)
		{
			if (reply is MobfieldInResponse mapIn)
			{
				mapIn.ExistEvent201509 = EventIn("Event201509", mapIn.inFieldNumber);
				mapIn.ExistAsfGuildBattle = EventIn("AsfGuildBattle", mapIn.inFieldNumber);
				mapIn.ExistNicoTeam = EventIn("NicoTeam", mapIn.inFieldNumber);
			}
		}

		/// <summary>Whether the tower floor the character entered still waits for its portal.</summary>
		private bool towerPortalDue;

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
			case MobfieldInRequest _:
				towerPortalDue = EventIn("MyTower", me.info.inFieldNo ?? 0);
				break;
			case PostPositionRequestPacket position when towerPortalDue:
				towerPortalDue = false;
				Send(new PortalSpawnResponsePacket { inX = (int)Math.Round(position.position.x), inY = (int)Math.Round(position.position.y), inZ = (int)Math.Round(position.position.z) });
				break;
			case MyTowerReplyRequestPacket answer:
				me.destination = answer.replyCode == MyTowerReplyRequestPacket.ReplyCode.NEXT_FLOOR ? me.info.inFieldNo ?? Accounts.startFieldNo : Accounts.startFieldNo;
				Send(new MobfieldChangeResponsePacket { mapNo = me.destination });
				break;
			}
		}
	}
}
