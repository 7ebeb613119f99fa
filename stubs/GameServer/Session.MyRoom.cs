// Stands in for the game server's my-room layouts: a character's room lists the pieces placed in it (taken out of
// its room's store). A layout edit's changes (a piece placed anew or moved) are kept until the edit finishes, which
// makes them the room's layout: the pieces it places leave the store, the pieces it leaves out go back there. A room's
// publish settings (open in its owner's absence, how many may enter from the profile) are kept and described back.
using System.Collections.Generic;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The store of the pieces placed in a character's room.</summary>
		private const string placedPieces = "MyRoomLayout";

		/// <summary>The store of the pieces a character holds for the room, not placed (the garage the client fetches).</summary>
		private const string garage = nameof(MyRoomGetHouseGarageRequestPacket);

		/// <summary>Each character's room layout, and the changes of the edit under way (none before its first change).</summary>
		private static readonly Dictionary<Accounts.Character, List<MyRoomLayoutInfo>> layouts = new Dictionary<Accounts.Character, List<MyRoomLayoutInfo>>();
		private static readonly Dictionary<Accounts.Character, List<MyRoomLayoutInfo>> layoutEdits = new Dictionary<Accounts.Character, List<MyRoomLayoutInfo>>();

		/// <summary>Each character's room publish settings (by default closed in its absence, open to the most the profile lets in, glo_ConstData).</summary>
		private static readonly Dictionary<Accounts.Character, MyRoomBaseInfo> roomSettings = new Dictionary<Accounts.Character, MyRoomBaseInfo>();

		private static MyRoomBaseInfo RoomSettings(Accounts.Character owner)
		{
			MyRoomBaseInfo settings;
			if (!roomSettings.TryGetValue(owner, out settings))
			{
				settings = roomSettings[owner] = new MyRoomBaseInfo { CharacterNo = owner.No, Enable = true, HousingLevel = 1, Capacity = int.Parse(constants.Find(GameConstants.MY_ROOM_MAX_USER_FROM_PROFILE).value[0]), MaxObjCount = Accounts.Capacity };
			}
			return settings;
		}

		private void AnswerMyRoom(object request, object reply, Accounts.Character me)
		{
			switch (request)
			{
			case MyRoomGetBaseInfoRequestPacket get:
				// The room of the character asked about (a friend's), else one's own: the first kind of room it owns (the
				// one it is in first in its list), at the first housing level, with its publish settings.
				Accounts.Character owner = accounts.Find(get.char_no != 0 ? get.char_no : get.character_no) ?? me;
				MyRoomBaseInfo settings = RoomSettings(owner);
				settings.MyRoomType = Rooms(owner)[0];
				((MyRoomGetBaseInfoResponsePacket)reply).data = ((MyRoomGetBaseInfoResponsePacket)reply).Info = settings;
				break;
			case MyRoomChangeOpenStatusRequestPacket open:
				RoomSettings(me).FriendEnterRoomFlg = open.open_flg;
				break;
			case MyRoomRegistCapacityRequestPacket capacity:
				RoomSettings(me).Capacity = capacity.person;
				break;
			case MyRoomGetLayoutInfoRequestPacket get:
				// The room of the character asked about (a friend's), else one's own.
				MyRoomGetLayoutInfoResponsePacket infos = (MyRoomGetLayoutInfoResponsePacket)reply;
				infos.table = infos.Infos = Layout(accounts.Find(get.character_no) ?? me).ToArray();
				break;
			case MyRoomChangeLayoutRequestPacket change:
				// A piece of the room's store placed anew, or one of the layout moved.
				MyRoomLayoutInfo piece = change.layoutInfo;
				string from = change.changeType == (int)MyRoomLayoutChangeType.Placement ? garage : placedPieces;
				bool held = piece != null && me.Store(from).Exists(b => b.itemUniqueNo == piece.ItemUniqueId);
				SetResult(reply, held ? ServerApiResult.Success : ServerApiResult.Failure);
				if (held)
				{
					List<MyRoomLayoutInfo> edit;
					if (!layoutEdits.TryGetValue(me, out edit))
					{
						edit = layoutEdits[me] = new List<MyRoomLayoutInfo>();
					}
					edit.RemoveAll(p => p.ItemUniqueId == piece.ItemUniqueId);
					edit.Add(piece);
				}
				break;
			case MyRoomFinishLayoutChangeRequestPacket finish:
				List<MyRoomLayoutInfo> changed;
				layoutEdits.TryGetValue(me, out changed);
				layoutEdits.Remove(me);
				changed = changed ?? new List<MyRoomLayoutInfo>();
				foreach (MyRoomLayoutInfo left in Layout(me))
				{
					if (!changed.Exists(p => p.ItemUniqueId == left.ItemUniqueId))
					{
						MovePiece(me, placedPieces, garage, left.ItemUniqueId);
					}
				}
				changed.RemoveAll(p => !me.Store(placedPieces).Exists(b => b.itemUniqueNo == p.ItemUniqueId) && !MovePiece(me, garage, placedPieces, p.ItemUniqueId));
				layouts[me] = changed;
				break;
			}
		}

		private static List<MyRoomLayoutInfo> Layout(Accounts.Character owner)
		{
			List<MyRoomLayoutInfo> layout;
			return layouts.TryGetValue(owner, out layout) ? layout : new List<MyRoomLayoutInfo>();
		}

		/// <summary>Moves a piece (the same piece, its unique number kept) from one store to another.</summary>
		private static bool MovePiece(Accounts.Character me, string from, string to, long uid)
		{
			Bag piece;
			if (!Accounts.Take(me.Store(from), uid, 1, out piece))
			{
				return false;
			}
			me.Store(to).Add(piece);
			return true;
		}
	}
}
