// Stands in for the game server. Listens on 127.0.0.1 and answers every request frame with the
// reply classes its [Packet] attribute names, result set to success; reply fields are copied from
// same-named request fields, else from what earlier requests of the session carried (the last
// value of a field of that name; the objects of a class, for a list of that class). A frame no
// request class reads gets a PACKET_TYPE_ERROR reply. The title's and character screens' replies
// follow the signed-in account's characters (Accounts, region Title); what a character owns and
// does is kept in Accounts and given back (Session.Items.cs, Session.Social.cs), game commands
// are answered with the values their callers read (Session.Commands.cs), and the pushes a
// request implies go out with its reply (Session.Pushes.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace GameServer
{
	public class LocalGameServer
	{
		private readonly List<Session> sessions = new List<Session>();
		private readonly Accounts accounts = new Accounts();
		/// <summary>The accounts it keeps (the web stand-in describes their items).</summary>
		internal Accounts Accounts
		{
			get { return accounts; }
		}
		private TcpListener listener;

		/// <summary>
		/// The port listened on (the one picked by the system when Start was given 0).
		/// </summary>
		public int Port { get; private set; }

		public void Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			Thread accepter = new Thread(AcceptLoop);
			accepter.IsBackground = true;
			accepter.Start();
		}

		public void Stop()
		{
			listener.Stop();
			lock (sessions)
			{
				foreach (Session session in sessions)
				{
					session.Close();
				}
				sessions.Clear();
			}
		}

		private void AcceptLoop()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = listener.AcceptTcpClient();
				}
				catch (SocketException)
				{
					return;
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (InvalidOperationException)
				{
					// Stopped between two accepts: the listener no longer listens.
					return;
				}
				Session session = new Session(client, accounts);
				lock (sessions)
				{
					sessions.Add(session);
				}
				Thread reader = new Thread(session.Run);
				reader.IsBackground = true;
				reader.Start();
			}
		}
	}

	/// <summary>
	/// One client connection and what its requests have carried.
	/// </summary>
	internal partial class Session
	{
		private const int fillDepth = 3;
		private static readonly string[] successNames = { "Success", "SUCCESS", "OK", "Ok", "none", "None" };

		private readonly TcpClient client;
		private readonly NetworkStream stream;
		private readonly Dictionary<string, object> lastByName = new Dictionary<string, object>();
		private readonly Dictionary<Type, List<object>> stored = new Dictionary<Type, List<object>>();
		private readonly Accounts accounts;
		private string account = "";
		private Accounts.Character me;

		public Session(TcpClient client, Accounts accounts)
		{
			this.client = client;
			this.accounts = accounts;
			client.NoDelay = true;
			stream = client.GetStream();
		}

		/// <summary>
		/// The character this connection plays: the one its account entered a field with, else one of its own
		/// (a connection that asks without having entered a field still has a bag, friends and mails).
		/// </summary>
		private Accounts.Character Me
		{
			get
			{
				if (me == null)
				{
					me = accounts.Guest();
					me.session = this;
				}
				return me;
			}
		}

		public void Close()
		{
			client.Close();
		}

		public void Run()
		{
			try
			{
				PacketType type;
				byte[] body;
				while (PacketCodec.ReadFrame(stream, out type, out body))
				{
					Answer(type, body);
				}
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				client.Close();
				lock (accounts)
				{
					if (me != null && me.session == this)
					{
						me.session = null;
					}
				}
			}
		}

		private void Answer(PacketType type, byte[] body)
		{
			object request = null;
			Type requestClass = null;
			foreach (Type candidate in PacketCodec.RequestClassesOf(type))
			{
				try
				{
					request = PacketCodec.Decode(candidate, body);
					requestClass = candidate;
					break;
				}
				catch (Exception)
				{
				}
			}
			if (request == null)
			{
				SendError(type);
				return;
			}
			lock (accounts)
			{
				foreach (Type replyClass in PacketCodec.RepliesOf(requestClass))
				{
					object reply = New(replyClass);
					Fill(reply, replyClass, request, 0);
					AnswerField(request, reply);
					foreach (object each in AnswerTitle(request, reply))
					{
						foreach (object answer in AnswerState(request, each))
						{
							Send(answer);
						}
					}
				}
				Pushes(request);
				Remember(request);
			}
		}

		/// <summary>
		/// What a reply says beyond its copied fields (a question about a monster's seat is answered about the monster,
		/// Session.Field.cs): the store it lists, what the request changed, the values a
		/// command's caller reads. Empty when the reply waits for another character's answer.
		/// </summary>
		private IEnumerable<object> AnswerState(object request, object reply)
		{
			object[] mob = MobInfo(request);
			if (mob != null)
			{
				return mob;
			}
			AnswerBuffItem(request);
			AnswerRaidItem(request);
			AnswerItems(request, reply);
			AnswerFurniture(request, reply);
			AnswerGrowth(request, reply);
			AnswerUpgrade(request, reply);
			if (reply is CommandPacket command)
			{
				AnswerCommand(request, command);
			}
			AnswerQuest(request, reply);
			AnswerPvp(request, reply);
			AnswerMarket(request, reply);
			AnswerEvents(request, reply);
			AnswerSiege(request, reply);
			AnswerRescue(request, reply);
			return AnswerSocial(request, reply) ? new[] { reply } : new object[0];
		}

		#region Field
		/// <summary>
		/// What the field needs beyond the copied fields: a character's info describes the character on the seat
		/// asked about (by default the player's own): its number, name, level, job, guild, life and team (none); the room the player
		/// is in (room 0) or another is described as it was made, its wait counted to the time asked.
		/// </summary>
		private void AnswerField(object request, object reply)
		{
			if (reply is PvpRoomDetailResponsePacket detail)
			{
				long uid = request is PvpRoomDetailRequest byId ? byId.roomId : ((PvpRoomDetailRequestPacket)request).room_uid;
				uid = uid != 0 ? uid : Me.roomUid;
				int at = accounts.rooms.FindIndex(r => r.room_uid == uid);
				detail.data = at >= 0 ? CountedDown(accounts.rooms[at]) : (PvpRoomDetailInfo?)null;
			}
			ChrInfoResponsePacket info = reply as ChrInfoResponsePacket;
			if (info != null)
			{
				ChrInfoRequestPacket asked = request as ChrInfoRequestPacket;
				Accounts.Character character = asked != null && asked.inSeatNumber != 0 ? accounts.Find((int)asked.inSeatNumber) : null;
				character = character ?? Me;
				info.inPlayerNo = character.No;
				info.inSeatNumber = character.Seat;
				info.inCharaName = character.Name;
				info.level = character.info.inLv;
				info.inProfession = character.info.inJobNo;
				info.hp_rate_100 = HpPercent(character);
				info.teamType = GameConstants.TeamType.None;
				info.guild_no = character.guild != null ? character.guild.info.guild_no : 0;
				info.guild_name = character.guild != null ? character.guild.info.name : null;
			}
		}
		#endregion

		#region Title
		/// <summary>
		/// What the title and the character screens ask. Replies that depend on the signed-in account
		/// (Accounts): the sign-in names it and hears when it agreed to the terms; a character made is kept for it; the list holds its characters,
		/// followed by one avatar reply for each; a character that enters a field keeps it. Channels, the login bonus, deleted
		/// characters and renames: Session.Title.cs. The server's version is that of the client release it serves.
		/// </summary>
		private IEnumerable<object> AnswerTitle(object request, object reply)
		{
			AnswerTitleJobs(request, reply);
			AuthRequest auth = request as AuthRequest;
			if (auth != null)
			{
				account = Accounts.Of(auth.accinfo);
				// The time the account agreed to the terms ("": not yet, and the start asks them), kept once it agrees; a
				// sign-in that names no account ("") has none kept.
				((AuthResponse)reply).tosAgreeTime = accounts.termsAgreed.TryGetValue(account, out string agreed) ? agreed : "";
			}
			if (request is TosAgreeRequestPacket && account != "")
			{
				accounts.termsAgreed[account] = (DateTime.Now + clockShift).ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
			}
			if (reply is ChrAddResponsePacket added)
			{
				accounts.Add(account, (ChrAddRequestPacket)request, added);
			}
			else if (reply is ChrListResponsePacket list)
			{
				accounts.List(account, list);
			}
			else if (reply is ChrAvatar2ResponsePacket)
			{
				return accounts.Avatars(account);
			}
			else if (reply is MobfieldInResponse mapIn)
			{
				// The field a field change sent the character to, else the one it was last in (a new one: the lobby).
				Accounts.Character entered = accounts.Entered(account, ((MobfieldInRequest)request).playerNo);
				if (entered != null)
				{
					if (me != null && me.session == this)
					{
						me.session = null;
					}
					me = entered;
					me.session = this;
				}
				mapIn.inFieldNumber = mapIn.inFieldGeometryNumber = Me.destination != 0 ? Me.destination : Me.info.inFieldNo ?? Accounts.startFieldNo;
				Me.info.inFieldNo = mapIn.inFieldNumber;
				arrival = Me.arrival ?? (Me.destination != 0 ? Entrance(mapIn.inFieldNumber, 0) : null);
				Me.arrival = null;
				Me.destination = 0;
				MoveNextMember();
				mapIn.inSeatNumber = Me.Seat;
				mapIn.isEnableHomeReturnIcon = true;
			}
			else if (request is CharaDelRequest deleted)
			{
				((PacketResult)reply).code = accounts.Delete(account, deleted.playerNo) ? PacketResult.OK.code : 0;
				((CharaDelResponse)reply).result = (PacketResult)reply;
			}
			else if ((request is ComeBackCheckRequestPacket || request is ExtraLoginBonusRequestPacket) && !WelcomeBack(request, reply))
			{
				// A bonus check with nothing to offer is refused (Session.Title.cs).
				SendError(PacketCodec.TypeOf(request.GetType()));
				return new object[0];
			}
			else if (reply is ServerDebug.ServerDebugResponsePacket debug)
			{
				debug.ServerVersion = UnityEngine.Application.version;
			}
			return new[] { reply };
		}
		#endregion

		private void SendError(PacketType requested)
		{
			byte[] body = new byte[0];
			Type[] classes = PacketCodec.ResponseClassesOf(PacketType.PACKET_TYPE_ERROR);
			if (classes.Length > 0)
			{
				object error = New(classes[0]);
				foreach (FieldInfo field in PacketCodec.FieldsOf(classes[0]))
				{
					if (field.FieldType == typeof(PacketType))
					{
						field.SetValue(error, requested);
					}
					else if (field.FieldType == typeof(ServerApiResult))
					{
						field.SetValue(error, ServerApiResult.Error);
					}
				}
				body = PacketCodec.Encode(error);
			}
			Send(PacketType.PACKET_TYPE_ERROR, body);
		}

		private void Send(PacketType type, byte[] body)
		{
			byte[] frame = PacketCodec.Frame(type, body);
			lock (stream)
			{
				stream.Write(frame, 0, frame.Length);
			}
		}

		/// <summary>Sends a packet on this connection (a reply, or a push another connection's request implies).</summary>
		public void Send(object packet)
		{
			try
			{
				Send(PacketCodec.TypeOf(packet.GetType()), PacketCodec.Encode(packet));
			}
			catch (IOException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// Keeps the request's field values: by name, and objects of composite classes by class.
		/// </summary>
		private void Remember(object request)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(request.GetType()))
			{
				object value = field.GetValue(request);
				if (value == null)
				{
					continue;
				}
				lastByName[field.Name] = value;
				IEnumerable elements = value as IEnumerable;
				if (elements != null && !(value is string))
				{
					foreach (object element in elements)
					{
						Store(element);
					}
				}
				else
				{
					Store(value);
				}
			}
		}

		private void Store(object value)
		{
			if (value == null || !IsComposite(value.GetType()))
			{
				return;
			}
			List<object> list;
			if (!stored.TryGetValue(value.GetType(), out list))
			{
				list = new List<object>();
				stored[value.GetType()] = list;
			}
			list.Add(value);
		}

		private static bool IsComposite(Type type)
		{
			return !type.IsPrimitive && !type.IsEnum && type != typeof(string) && type != typeof(DateTime) && type != typeof(decimal)
				&& Nullable.GetUnderlyingType(type) == null && !type.IsArray && !typeof(IEnumerable).IsAssignableFrom(type)
				&& !type.IsAbstract && !type.IsInterface;
		}

		private static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return RuntimeHelpers.GetUninitializedObject(type);
		}

		private void Fill(object target, Type type, object request, int depth)
		{
			foreach (FieldInfo field in PacketCodec.FieldsOf(type))
			{
				object value = ValueFor(field, request, depth);
				if (value != null)
				{
					field.SetValue(target, value);
				}
			}
		}

		private object ValueFor(FieldInfo field, object request, int depth)
		{
			Type type = field.FieldType;
			if (type == typeof(ServerApiResult))
			{
				return ServerApiResult.Success;
			}
			if (type.IsEnum && field.Name.IndexOf("result", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				// The first success the enum declares (OK before a later SUCCESS), else its none.
				string[] names = Enum.GetNames(type);
				string success = Array.Find(names, n => Array.IndexOf(successNames, n) >= 0 && !n.Equals("none", StringComparison.OrdinalIgnoreCase))
					?? Array.Find(names, n => Array.IndexOf(successNames, n) >= 0);
				if (success != null)
				{
					return Enum.Parse(type, success);
				}
			}
			if (request != null)
			{
				FieldInfo same = request.GetType().GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
				object value = same != null ? same.GetValue(request) : null;
				if (value != null && type.IsInstanceOfType(value))
				{
					return value;
				}
			}
			object last;
			if (lastByName.TryGetValue(field.Name, out last) && type.IsInstanceOfType(last))
			{
				return last;
			}
			Type elementType = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
			if (elementType != null)
			{
				List<object> kept;
				stored.TryGetValue(elementType, out kept);
				kept = kept ?? new List<object>();
				IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, kept.Count) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < kept.Count; i++)
				{
					if (type.IsArray)
					{
						list[i] = kept[i];
					}
					else
					{
						list.Add(kept[i]);
					}
				}
				return list;
			}
			if (IsComposite(type))
			{
				List<object> kept;
				if (stored.TryGetValue(type, out kept) && kept.Count > 0)
				{
					return kept[kept.Count - 1];
				}
				if (depth < fillDepth)
				{
					object composite = New(type);
					Fill(composite, type, null, depth + 1);
					return composite;
				}
			}
			return null;
		}
	}
}
