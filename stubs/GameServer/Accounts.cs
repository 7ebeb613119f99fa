// Stands in for the game server's account store: the characters each account has made, kept in memory for as
// long as the server runs, numbered uniquely across the server. Shared by all connections (each sign-in opens one).
using System.Collections.Generic;

namespace GameServer
{
	internal class Accounts
	{
		/// <summary>Character slots of an account (the client's own limit, CharacterSelectWindow.CHAR_LIMIT).</summary>
		private const byte slots = 2;

		/// <summary>ChrAddResponsePacket.inResult as the client reads it (CharacterCreateMainWindow): made, name taken.</summary>
		private const byte made = 16;
		private const byte nameTaken = 1;

		private class Character
		{
			public ChrListResponsePacket.LoginCharacterInfo info;
			public ChrAvatar2ResponsePacket avatar;
		}

		private readonly Dictionary<string, List<Character>> characters = new Dictionary<string, List<Character>>();
		private readonly Dictionary<string, int> lastLogin = new Dictionary<string, int>();
		private int lastNo;

		/// <summary>
		/// The account a sign-in names: its player id, else its device id, else its token ("" when it gives none).
		/// </summary>
		public static string Of(AccountInfo info)
		{
			foreach (string id in info == null ? new string[0] : new[] { info.unique_id, info.uuid, info.token })
			{
				if (!string.IsNullOrEmpty(id))
				{
					return id;
				}
			}
			return "";
		}

		/// <summary>
		/// Makes the character the request describes for the account, at level 1 and in no field yet; a name
		/// any character already has is refused.
		/// </summary>
		public void Add(string account, ChrAddRequestPacket request, ChrAddResponsePacket reply)
		{
			lock (characters)
			{
				foreach (List<Character> list in characters.Values)
				{
					if (list.Exists(c => c.info.inCharaName == request.name))
					{
						reply.inResult = nameTaken;
						reply.CharacterNo = 0;
						return;
					}
				}
				Character character = new Character();
				character.info.inCharaNo = ++lastNo;
				character.info.inCharaName = request.name;
				character.info.inJobNo = (byte)request.jobNo;
				character.info.inLv = 1;
				character.avatar = new ChrAvatar2ResponsePacket();
				character.avatar.inCharactorNumber = character.info.inCharaNo;
				character.avatar.inName = request.name;
				character.avatar.inSex_no = request.sexNo;
				character.avatar.inFace_no = request.faceNo;
				character.avatar.inHair_no = request.hairType;
				character.avatar.inHair_color_no = request.hairColorNo;
				character.avatar.inBody_color_no = request.bodyColorNo;
				CharactersOf(account).Add(character);
				reply.inResult = made;
				reply.CharacterNo = character.info.inCharaNo;
			}
		}

		/// <summary>
		/// Fills the list reply with the account's characters, the one that last entered a field (else the
		/// first) and its slots.
		/// </summary>
		public void List(string account, ChrListResponsePacket reply)
		{
			lock (characters)
			{
				List<Character> list = CharactersOf(account);
				reply.inChrNum = (byte)list.Count;
				reply.inCharaInfo = list.ConvertAll(c => c.info).ToArray();
				int last;
				reply.inLastLoginCharacterNo = lastLogin.TryGetValue(account, out last) ? last : list.Count > 0 ? list[0].info.inCharaNo : 0;
				reply.inChrMax = (byte)System.Math.Max(slots, list.Count);
			}
		}

		/// <summary>One avatar reply for each of the account's characters, in the order of the list.</summary>
		public List<object> Avatars(string account)
		{
			lock (characters)
			{
				return CharactersOf(account).ConvertAll(c => (object)c.avatar);
			}
		}

		/// <summary>The account's character entered a field: it is the last logged in, and the field its own.</summary>
		public void Entered(string account, int playerNo, int fieldNo)
		{
			lock (characters)
			{
				int index = CharactersOf(account).FindIndex(c => c.info.inCharaNo == playerNo);
				if (index >= 0)
				{
					Character character = CharactersOf(account)[index];
					character.info.inFieldNo = fieldNo;
					lastLogin[account] = playerNo;
				}
			}
		}

		private List<Character> CharactersOf(string account)
		{
			List<Character> list;
			if (!characters.TryGetValue(account, out list))
			{
				list = new List<Character>();
				characters[account] = list;
			}
			return list;
		}
	}
}
