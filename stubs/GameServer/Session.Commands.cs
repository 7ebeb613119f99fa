// Stands in for the game server's command module (CommandRequestPacket, GameCommandApi): the reply to a command
// carries, space-separated, the values its caller parses. The dotted commands ("core.now", "quest.accept") answer
// a result code and then their values (the callers read from args[1]); the others answer their values, a result
// code first where their callers read one (args[0]). Commands are known by the name the client sends. A quest
// finished is kept, for the quest checks.
using System;
using System.Globalization;
using System.Reflection;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>ServerApiResult.Success as a command writes it.</summary>
		private static readonly string success = ((int)ServerApiResult.Success).ToString(CultureInfo.InvariantCulture);

		/// <summary>How far the server's clock ("core.now") stands from this machine's: GAME_SERVER_NOW ("yyyy/MM/dd HH:mm:ss")
		/// is where it stands at the start (e.g. between two WvW sessions), and it runs on from there; unset, none.</summary>
		private static readonly TimeSpan clockShift = DateTime.TryParseExact(Environment.GetEnvironmentVariable("GAME_SERVER_NOW"), "yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime set) ? set - DateTime.Now : TimeSpan.Zero;

		/// <summary>The pet box's size and its holding (CommonApi.PetGetBoxLimitStart / PetGetBoxAmountStart).</summary>
		private const string petBoxLimit = "'zj{x}blXVa|cl}Vl{}`xz";
		private const string petBoxAmount = "XjWzzVkzzbz";
		private const int petBoxSize = 100;

		/// <summary>The return to the game after an offline purchase (CommonApi.OfflineReviveStart): "1" is done.</summary>
		private const string offlineRevive = "復帰";

		private void AnswerCommand(object request, CommandPacket reply)
		{
			FieldInfo argsField = request.GetType().GetField("args_str");
			string argsText = argsField != null ? (string)argsField.GetValue(request) : null;
			string[] args = string.IsNullOrEmpty(argsText) ? new string[0] : argsText.Split(' ');
			reply.all_args = string.Join(" ", CommandValues(reply.command ?? "", args));
		}

		private string[] CommandValues(string command, string[] args)
		{
			Accounts.Character me = Me;
			switch (command)
			{
			case "core.now":
				DateTime now = DateTime.Now + clockShift;
				return Dotted(now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), now.ToString("HH:mm:ss", CultureInfo.InvariantCulture));
			case "guild.style.use.check":
				// No guild style is in use: not a success, the style asked about, no effect.
				return Dotted("0", Arg(args, 0), "0", "0");
			case "quest.clear.check":
				return Dotted(me.clearedQuests.Contains(Number(args, 0)) ? success : "0");
			case "quest.clear.check2":
				return Dotted(me.clearedQuests.Contains(Number(args, 0)) && me.clearedQuests.Contains(Number(args, 1)) ? success : "0");
			case "migration.send.check":
				return Dotted("0");
			case "char.rename":
				Accounts.Character named = accounts.Find(Number(args, 0)) ?? me;
				string name = args.Length > 1 ? args[1] : "";
				if (name.Length == 0 || accounts.Find(name) != null)
				{
					return Dotted(((int)ServerApiResult.InvalidInput).ToString(CultureInfo.InvariantCulture));
				}
				Accounts.Rename(named, name);
				return Dotted(success);
			case "char.slotopen":
				return Dotted(((int)OpenJob(Number(args, 0))).ToString(CultureInfo.InvariantCulture));
			case "trade.info":
				// Offers sent today and offers answered today.
				int sent = accounts.trades.FindAll(t => t.info.owner_player_no == me.No && t.info.request_display_no == 0).Count;
				int answered = accounts.trades.FindAll(t => t.info.owner_player_no == me.No && t.info.request_display_no != 0).Count;
				return Dotted(sent.ToString(CultureInfo.InvariantCulture), answered.ToString(CultureInfo.InvariantCulture));
			case "guild.id.get":
				// The character's guild, -1 for none.
				return Dotted((me.guild != null ? me.guild.info.guild_no : -1).ToString(CultureInfo.InvariantCulture));
			case "user.reselect_uneven":
				// A weapon of the bag takes a new type (CommonApi.ChangeUnevenTypeStart) for the change's items (WEP_TYPE_CHANGE_ITEM_NO,
				// WEP_TYPE_CHANGE_COST) and half the weapon's cost, as the type window states them.
				int weapon = Bag(me).FindIndex(b => b.itemUniqueNo.ToString(CultureInfo.InvariantCulture) == Arg(args, 0));
				int fee = weapon < 0 ? 0 : accounts.items.find(Bag(me)[weapon].itemNo).cost / 2;
				int changeItem = int.Parse(constants.Find("WEP_TYPE_CHANGE_ITEM_NO").value[0]), changeCount = int.Parse(constants.Find("WEP_TYPE_CHANGE_COST").value[0]);
				ServerApiResult changing = weapon < 0 ? ServerApiResult.Error : me.money < fee ? ServerApiResult.MoneyShortage
					: Held(Bag(me), changeItem) < changeCount ? ServerApiResult.ItemShortage : ServerApiResult.Success;
				if (changing != ServerApiResult.Success)
				{
					return new[] { ((int)changing).ToString(CultureInfo.InvariantCulture) };
				}
				InventoryListResponsePacket.Bag changed = Bag(me)[weapon];
				changed.uneven_reduce = Number(args, 1);
				Bag(me)[weapon] = changed;
				TakeItems(Bag(me), changeItem, changeCount);
				me.money -= fee;
				return Dotted();
			case "creation.bonus.check":
				return Dotted("0", "0");
			case "user.night_banner_list":
				// No recipe has a bonus now (a JSON array).
				return new[] { "[]" };
			case GameCommand.ServerCommon.GuildLevelUp:
				return new[] { GuildLevelUp() };
			case "gw_notify_opening_guildroom":
				OpenGuildRoom();
				return new string[0];
			case "gw_notify_end_opening_guildroom":
				// The field entry's check: whether the character's guild room is open (the client's command of it, under the
				// name the obfuscator stand-in gives it).
				Send(new CommandPacket { command = "1554479658", all_args = Me.guild != null && guildRooms.Contains(Me.guild) ? "1" : "0" });
				return new string[0];
			case "guildroom.house.floorblock.delete":
				SaveGuildLayout();
				return Dotted(success);
			case "gw_stock_tent":
				TakeGuildFurniture(Number(args, 0));
				return new[] { success };
			case GameCommand.ServerCommon.GetHomeInfo:
				return new[] { me.homeField.ToString(CultureInfo.InvariantCulture), me.homeEntrance.ToString(CultureInfo.InvariantCulture) };
			case GameCommand.ServerCommon.ChangeHome:
				me.homeField = Number(args, 0);
				me.homeEntrance = Number(args, 1);
				return new[] { success };
			case GameCommand.Beginner.BeginnerJobChange:
				me.info.inJobNo = (byte)Number(args, 0);
				return new[] { success, "0", Arg(args, 0) };
			case GameCommand.ClambakeCommon.GetRoomTeamName:
				// The rooms' sides have no names of their own (the result windows name them by their players).
				return new[] { "" };
			case GameCommand.ClambakeCommon.GetPvpScore:
				// The points the character scored in rooms (its place in the PvP ranking).
				return new[] { Array.Find(PvpRanking(), r => r.character_no == me.No).pvp_point.ToString(CultureInfo.InvariantCulture) };
			case GameCommand.ClambakeCommon.GetGuildPvpScore:
				return new[] { "0" };
			case petBoxLimit:
				return new[] { petBoxSize.ToString(CultureInfo.InvariantCulture) };
			case petBoxAmount:
				return new[] { GrowthOf(me).pets.Count.ToString(CultureInfo.InvariantCulture), petBoxSize.ToString(CultureInfo.InvariantCulture) };
			case offlineRevive:
				return new[] { "1" };
			}
			// Any other command succeeds (a dotted one's callers read the result at args[1]).
			return command.IndexOf('.') >= 0 ? Dotted(success) : new[] { success };
		}

		/// <summary>A quest finished is cleared; the reply names the command and quest it answers (CommonApi.QuestFinishStart).</summary>
		private void AnswerQuest(object request, object reply)
		{
			if (request is QuestFinishRequest finish && reply is QuestFinishResponse finished)
			{
				Me.clearedQuests.Add(finish.questId);
				finished.source_name = "quest.finish";
				finished.target_name = finish.questId.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>A dotted command's reply: success, then the values.</summary>
		private static string[] Dotted(params string[] values)
		{
			string[] all = new string[values.Length + 1];
			all[0] = success;
			values.CopyTo(all, 1);
			return all;
		}

		private static string Arg(string[] args, int index)
		{
			return index < args.Length ? args[index] : "0";
		}

		private static int Number(string[] args, int index)
		{
			int value;
			return int.TryParse(Arg(args, index), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}
	}
}
