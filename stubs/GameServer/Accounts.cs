// Stands in for the game server's store: the accounts and their characters, and what each character owns and
// has done (bag and warehouses, money, friends, mails, guild, party, home, cleared quests), kept in memory for as
// long as the server runs, numbered uniquely across the server. Shared by all connections (each sign-in opens one);
// the connections lock it while they answer.
using System;
using System.Collections.Generic;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal class Accounts
	{
		/// <summary>Character slots of an account (the client's own limit, CharacterSelectWindow.CHAR_LIMIT).</summary>
		private const byte slots = 2;

		/// <summary>ChrAddResponsePacket.inResult as the client reads it (CharacterCreateMainWindow): made, name taken.</summary>
		private const byte made = 16;
		private const byte nameTaken = 1;

		/// <summary>What a new character starts with: money, and this many rows of the item table in its bag.</summary>
		private const long startMoney = 10000;
		private const int startItems = 4;

		/// <summary>A new character's level: 1, or the setting GAME_SERVER_START_LEVEL (a character prepared past the level checks).</summary>
		private static readonly short startLevel = short.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_START_LEVEL"), out short level) ? level : (short)1;

		/// <summary>Items a bag, and each warehouse, holds.</summary>
		public const int Capacity = 100;

		public class Guild
		{
			public GuildInfo info;
			public readonly List<Character> members = new List<Character>();
			/// <summary>Its bulletin board, the newest first, and the characters asking to join (Session.Guild.cs).</summary>
			public readonly List<GuildMessageElement> messages = new List<GuildMessageElement>();
			public readonly List<Character> applicants = new List<Character>();
			/// <summary>Applications answered and not yet seen by their applicant: accepted or refused.</summary>
			public readonly Dictionary<Character, bool> answers = new Dictionary<Character, bool>();
			/// <summary>The members its leader asks for (levels, policy, message); null while it asks for none.</summary>
			public GuildRecruitListRespons.GuildRecruitInfo recruit;
		}

		public class Party
		{
			public long no;
			public Character leader;
			public readonly List<Character> members = new List<Character>();
			/// <summary>The members its leader asks for (comment, count, levels, password); null while it asks for none.</summary>
			public PartyAcceptInfo? accept;
		}

		/// <summary>A trade offer: what its owner put up, for whom, and how it ended.</summary>
		public class Trade
		{
			public TradeListResponse.TradeDisplayInfo info;
			public List<Bag> items = new List<Bag>();
		}

		public class Character
		{
			public ChrListResponsePacket.LoginCharacterInfo info;
			public ChrAvatar2ResponsePacket avatar;
			/// <summary>The connection playing it; null while it is not in a field.</summary>
			public Session session;
			public long money = startMoney;
			public long bank;
			/// <summary>When it was made (Unix seconds), as its profile tells.</summary>
			public readonly long created = DateTimeOffset.Now.ToUnixTimeSeconds();
			/// <summary>Its items by store: the inventory type's name (Bag, Garage...) or, for a store no type names, the request's.</summary>
			public readonly Dictionary<string, List<Bag>> stores = new Dictionary<string, List<Bag>>();
			public readonly List<Character> friends = new List<Character>();
			/// <summary>The characters on its block list.</summary>
			public readonly List<Character> blocked = new List<Character>();
			public readonly List<MailInfo> mails = new List<MailInfo>();
			public readonly HashSet<int> clearedQuests = new HashSet<int>();
			public Guild guild;
			public Party party;
			public int homeField = startFieldNo;
			public int homeEntrance;
			/// <summary>Hits taken since it last stood up (the second fells it).</summary>
			public int hits;
			/// <summary>The room it is in (0: none), and the field a field change sent it to (0: none, the lobby).</summary>
			public long roomUid;
			public int destination;
			/// <summary>Where the field change places it (null: the field's entrance; Session.Field.cs).</summary>
			public UnityEngine.Vector3? arrival;
			/// <summary>The day it last got its login bonus and how many days in a row, and the names it had before (oldest first).</summary>
			public DateTime bonusDay;
			/// <summary>The campaigns entered (UnitCampaignControl) with the lots of each, and the campaign code kept.</summary>
			public readonly Dictionary<int, int> campaigns = new Dictionary<int, int>();
			public string campaignCode;
			/// <summary>The campaigns applied for (CampaignApplyControl).</summary>
			public readonly HashSet<int> applied = new HashSet<int>();
			public int bonusChain;
			/// <summary>Whether it got the comeback gift (GAME_SERVER_COMEBACK).</summary>
			public bool welcomedBack;
			/// <summary>The days it got its login bonus in all (the total login bonus).</summary>
			public int bonusDays;
			public readonly List<ChangeNameGetHistoryResponse.NameHistory> names = new List<ChangeNameGetHistoryResponse.NameHistory>();

			public int No
			{
				get { return info.inCharaNo; }
			}

			public string Name
			{
				get { return info.inCharaName; }
			}

			/// <summary>Its seat in a field: its number, so that every character in the field has its own.</summary>
			public SeatNo Seat
			{
				get { return info.inCharaNo; }
			}

			public List<Bag> Store(string name)
			{
				List<Bag> store;
				if (!stores.TryGetValue(name, out store))
				{
					store = new List<Bag>();
					stores[name] = store;
				}
				return store;
			}
		}

		/// <summary>The field a new character of this stand-in enters: the shipped data's lobby (SYSTEM_FIELD_LOBY).</summary>
		public const int startFieldNo = 100;

		private readonly Dictionary<string, List<Character>> characters = new Dictionary<string, List<Character>>();
		/// <summary>The characters each account deleted, which it can restore.</summary>
		private readonly Dictionary<string, List<Character>> deleted = new Dictionary<string, List<Character>>();
		private readonly Dictionary<int, Character> byNo = new Dictionary<int, Character>();
		private readonly Dictionary<string, int> lastLogin = new Dictionary<string, int>();
		/// <summary>When each account agreed to the terms (the server's clock); an account not in it has not agreed.</summary>
		public readonly Dictionary<string, string> termsAgreed = new Dictionary<string, string>();
		/// <summary>The character that entered a field last, of any account (the web's inventory list answers its bag).</summary>
		public Character lastEntered;
		public readonly List<Guild> guilds = new List<Guild>();
		public readonly List<Trade> trades = new List<Trade>();
		public readonly List<PvpRoomDetailInfo> rooms = new List<PvpRoomDetailInfo>();
		/// <summary>When each waiting free PvP room starts, and who waits in it (Session.Pvp.cs).</summary>
		public readonly Dictionary<long, DateTime> roomStarts = new Dictionary<long, DateTime>();
		public readonly Dictionary<long, List<Character>> roomMembers = new Dictionary<long, List<Character>>();
		/// <summary>
		/// Started rooms' members still to be sent to their maps, one at a time (the next once the one before has entered:
		/// a field change's login names no character, and two of one account would otherwise enter as each other).
		/// </summary>
		public readonly Queue<KeyValuePair<Character, int>> roomMoves = new Queue<KeyValuePair<Character, int>>();
		public Character roomMoving;
		private int lastNo;
		private long lastUid;
		private long lastSerial;

		/// <summary>The shipped item table (Assets/Resources/Data), for prices, stacks and the starting bag.</summary>
		public readonly ItemData items = Session.Table<ItemData>("glo_ItemData");

		/// <summary>
		/// The account a sign-in names: its player id, else its device id, else its token ("" when it gives none); a token the
		/// sign-in service gave (LocalWebServer) names the account it gave it for (the phone number's).
		/// </summary>
		public static string Of(AccountInfo info)
		{
			foreach (string id in info == null ? new string[0] : new[] { info.unique_id, info.uuid, info.token })
			{
				if (!string.IsNullOrEmpty(id))
				{
					return LocalWebServer.tokenUsers.TryGetValue(id, out string user) ? user : id;
				}
			}
			return "";
		}

		/// <summary>A number not given out before (mails, guilds, parties, trades).</summary>
		public long NextSerial()
		{
			return ++lastSerial;
		}

		/// <summary>
		/// Makes the character the request describes for the account, at the start level, in no field yet, with the starting
		/// money and bag; a name any character already has is refused.
		/// </summary>
		public void Add(string account, ChrAddRequestPacket request, ChrAddResponsePacket reply)
		{
			if (Find(request.name) != null)
			{
				reply.inResult = nameTaken;
				reply.CharacterNo = 0;
				return;
			}
			Character character = NewCharacter(request.name);
			character.info.inJobNo = (byte)request.jobNo;
			character.avatar.inSex_no = request.sexNo;
			character.avatar.inFace_no = request.faceNo;
			character.avatar.inHair_no = request.hairType;
			character.avatar.inHair_color_no = request.hairColorNo;
			character.avatar.inBody_color_no = request.bodyColorNo;
			// The character just made heads the list: the create screen logs in with the list's first.
			CharactersOf(account).Insert(0, character);
			reply.inResult = made;
			reply.CharacterNo = character.No;
		}

		/// <summary>A character of no account: what a connection plays that enters no field of its own.</summary>
		public Character Guest()
		{
			return NewCharacter("");
		}

		private Character NewCharacter(string name)
		{
			Character character = new Character();
			character.info.inCharaNo = ++lastNo;
			character.info.inCharaName = name;
			character.info.inLv = startLevel;
			character.avatar = new ChrAvatar2ResponsePacket();
			character.avatar.inCharactorNumber = character.No;
			character.avatar.inName = name;
			for (int i = 0; i < Math.Min(startItems, items.element_count); i++)
			{
				ItemElement item = items.elements[i];
				Give(character.Store(InventoryType.Bag.ToString()), item.itemNo, item.maxStack > 1 ? 5 : 1);
			}
			byNo[character.No] = character;
			return character;
		}

		/// <summary>Puts amount of the item into the store: onto its stack when it stacks, else as new items.</summary>
		public void Give(List<Bag> store, int itemNo, int amount)
		{
			ItemElement element = items.find(itemNo);
			int stack = element != null ? Math.Max(1, element.maxStack) : 1;
			int at = stack > 1 ? store.FindIndex(b => b.itemNo == itemNo && b.itemCount < stack) : -1;
			while (amount > 0)
			{
				if (at < 0)
				{
					Bag bag = new Bag();
					bag.itemNo = itemNo;
					bag.item_id = itemNo;
					bag.itemUniqueNo = ++lastUid;
					bag.itemElement = element;
					bag.itemName = element != null ? element.jpName : null;
					bag.index = store.Count;
					bag.slot_item_no = new int[0];
					bag.slot_cap = bag.slot_cnt = element != null ? element.slot_cap : 0;
					bag.additional_status_array = new InventoryListResponsePacket.AdditionalStatus_New[0];
					bag.common_info = new Bag.CommonInfoData { unique_no = (int)bag.itemUniqueNo };
					bag.enable_mail_attach = true;
					store.Add(bag);
					at = store.Count - 1;
				}
				Bag top = store[at];
				int put = Math.Min(amount, stack - top.itemCount);
				top.itemCount += put;
				store[at] = top;
				amount -= put;
				at = -1;
			}
		}

		/// <summary>Puts amount of a piece taken out before (onto a stall, into a trade) into the store: as it was, or onto its stack when it stacks.</summary>
		public void Give(List<Bag> store, Bag piece, int amount)
		{
			if (amount <= 0 || piece.itemElement == null || piece.itemElement.maxStack > 1)
			{
				Give(store, piece.itemNo, amount);
				return;
			}
			piece.index = store.Count;
			store.Add(piece);
		}

		/// <summary>Takes amount of the item (by its unique number) out of the store; false when it holds less.</summary>
		public static bool Take(List<Bag> store, long uid, int amount, out Bag taken)
		{
			int at = store.FindIndex(b => b.itemUniqueNo == uid);
			taken = at >= 0 ? store[at] : default(Bag);
			if (at < 0 || amount <= 0 || store[at].itemCount < amount || store[at].locked)
			{
				return false;
			}
			taken.itemCount = amount;
			Bag rest = store[at];
			rest.itemCount -= amount;
			if (rest.itemCount == 0)
			{
				store.RemoveAt(at);
			}
			else
			{
				store[at] = rest;
			}
			return true;
		}

		/// <summary>The item of that unique number in any character's stores; null when none holds it.</summary>
		public Bag? FindItem(long uid)
		{
			foreach (Character character in byNo.Values)
			{
				foreach (List<Bag> store in character.stores.Values)
				{
					int at = store.FindIndex(b => b.itemUniqueNo == uid);
					if (at >= 0)
					{
						return store[at];
					}
				}
			}
			return null;
		}

		public Character Find(int no)
		{
			Character character;
			return byNo.TryGetValue(no, out character) ? character : null;
		}

		public Character Find(string name)
		{
			foreach (Character character in byNo.Values)
			{
				if (character.Name == name && !string.IsNullOrEmpty(name))
				{
					return character;
				}
			}
			return null;
		}

		/// <summary>The characters of accounts now in a field, in the order they were made.</summary>
		public List<Character> Online()
		{
			List<Character> online = new List<Character>();
			foreach (Character character in byNo.Values)
			{
				if (character.session != null && !string.IsNullOrEmpty(character.Name))
				{
					online.Add(character);
				}
			}
			online.Sort((a, b) => a.No.CompareTo(b.No));
			return online;
		}

		/// <summary>
		/// Fills the list reply with the account's characters, the one that last entered a field (else the
		/// first) and its slots.
		/// </summary>
		public void List(string account, ChrListResponsePacket reply)
		{
			List<Character> list = CharactersOf(account);
			reply.inChrNum = (byte)list.Count;
			reply.inCharaInfo = list.ConvertAll(c => c.info).ToArray();
			int last;
			reply.inLastLoginCharacterNo = lastLogin.TryGetValue(account, out last) ? last : list.Count > 0 ? list[0].No : 0;
			reply.inChrMax = (byte)Math.Max(slots, list.Count);
		}

		/// <summary>One avatar reply for each of the account's characters, in the order of the list.</summary>
		public List<object> Avatars(string account)
		{
			return CharactersOf(account).ConvertAll(c => (object)c.avatar);
		}

		/// <summary>
		/// The account's character enters a field: it is the last logged in (a field change logs in again naming no
		/// character: the one sent to a field whose connection has closed, else the last one). Null when the account
		/// has no such character.
		/// </summary>
		public Character Entered(string account, int playerNo)
		{
			Character moving = playerNo == 0 ? CharactersOf(account).Find(c => c.destination != 0 && c.session == null) : null;
			if (moving != null)
			{
				playerNo = moving.No;
			}
			else if (playerNo == 0)
			{
				lastLogin.TryGetValue(account, out playerNo);
			}
			Character character = CharactersOf(account).Find(c => c.No == playerNo);
			if (character != null)
			{
				lastLogin[account] = playerNo;
				lastEntered = character;
			}
			return character;
		}

		/// <summary>Deletes the account's character (kept among its deleted ones); false when it has none of that number.</summary>
		public bool Delete(string account, int playerNo)
		{
			Character character = CharactersOf(account).Find(c => c.No == playerNo);
			if (character == null)
			{
				return false;
			}
			CharactersOf(account).Remove(character);
			byNo.Remove(playerNo);
			CharactersOf(account, deleted).Add(character);
			return true;
		}

		/// <summary>The characters the account deleted.</summary>
		public List<Character> Deleted(string account)
		{
			return CharactersOf(account, deleted);
		}

		/// <summary>
		/// Gives the account its deleted character back, into a free slot; one whose name another character took
		/// meanwhile must choose a new one (need_rename). False when it has no such character or no free slot.
		/// </summary>
		public bool Restore(string account, int playerNo)
		{
			Character character = Deleted(account).Find(c => c.No == playerNo);
			if (character == null || CharactersOf(account).Count >= slots)
			{
				return false;
			}
			Deleted(account).Remove(character);
			character.info.need_rename = Find(character.Name) != null;
			CharactersOf(account).Add(character);
			byNo[character.No] = character;
			return true;
		}

		/// <summary>Character slots of an account.</summary>
		public int Slots
		{
			get { return slots; }
		}

		/// <summary>The account's characters.</summary>
		public List<Character> Kept(string account)
		{
			return CharactersOf(account);
		}

		/// <summary>Renames the character everywhere it is listed, keeping the name it had.</summary>
		public static void Rename(Character character, string name)
		{
			character.names.Add(new ChangeNameGetHistoryResponse.NameHistory { timestamp = DateTimeOffset.Now.ToUnixTimeSeconds(), old_name = character.Name, new_name = name });
			character.info.inCharaName = name;
			character.info.need_rename = false;
			character.avatar.inName = name;
		}

		private List<Character> CharactersOf(string account, Dictionary<string, List<Character>> of = null)
		{
			of = of ?? characters;
			List<Character> list;
			if (!of.TryGetValue(account, out list))
			{
				list = new List<Character>();
				of[account] = list;
			}
			return list;
		}
	}
}
