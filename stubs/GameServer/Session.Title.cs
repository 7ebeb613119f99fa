// Stands in for the game server's answers around the title and the login beyond the character list (LocalGameServer,
// region Title): a field has two channels and a character enters the one it asks for; the first login of a day
// gives the daily login bonus (the day's item of the shipped constant EVERYDAY_LOGIN_BONUS, into the bag) and
// the total one (glo_LoginBonuss, by mail: Session.Social); with the setting GAME_SERVER_COMEBACK=1 every character
// counts as returning after long away, and its first comeback check offers the comeback gift (into the bag), once; a
// bonus check with nothing to offer (the extra login bonus, never) is refused; an
// account's deleted characters are listed and one is restored into a free slot for a restoration item, which a
// deletion hands the account's other characters; a name changes for a name-change item (a name taken is refused as
// taken), and the names a character had are listed.
using System;
using System.Collections.Generic;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The channels of every field.</summary>
		private const int channelCount = 2;

		/// <summary>The shipped constants (Assets/Resources/Data), for the login bonus items.</summary>
		private static readonly ConstData constants = Table<ConstData>("glo_ConstData");

		private void AnswerTitleJobs(object request, object reply)
		{
			switch (reply)
			{
			case MobfieldInfoRespons channels:
				MobfieldInfo[] info = new MobfieldInfo[channelCount];
				for (int i = 0; i < channelCount; i++)
				{
					info[i] = new MobfieldInfo { field_no = ((MobfieldInfoRequest)request).field_no, channel = i + 1 };
				}
				channels.info = channels.infoS = info;
				break;
			case MobfieldInResponse mapIn:
				int asked = ((MobfieldInRequest)request).requestChannel;
				mapIn.in_world_channel = asked > 0 && asked <= channelCount ? asked : 1;
				break;
			case LoginBonusGetResponsePacket bonus:
				bonus.dailyLoginBonusInfo = new LoginBonusGetResponsePacket.DailyLoginBonusInfoData();
				bonus.totalLoginBonusInfo = new LoginBonusGetResponsePacket.TotalLoginBonusInfoData();
				Accounts.Character me = Me;
				if (me.bonusDay != DateTime.Today)
				{
					me.bonusChain = me.bonusDay == DateTime.Today.AddDays(-1) ? me.bonusChain + 1 : 1;
					me.bonusDay = DateTime.Today;
					int itemNo = constants.GetEverydayLoginBonus((me.bonusChain - 1) % 7 + 1);
					if (itemNo != 0)
					{
						accounts.Give(Bag(me), itemNo, 1);
					}
					bonus.dailyLoginBonusInfo.isGetBonus = true;
					bonus.totalLoginBonusInfo.isGetBonus = bonus.totalLoginBonusInfo.isSendMailBonus = MailLoginBonus(me, ++me.bonusDays);
				}
				bonus.dailyLoginBonusInfo.chainGainCount = me.bonusChain;
				bonus.totalLoginBonusInfo.chainGainCount = me.bonusDays;
				break;
			case DeleteChrListResponse list:
				List<Accounts.Character> gone = accounts.Deleted(account);
				list.characterInfo = gone.ConvertAll(c => new DeleteChrListResponse.DeleteCharacterInfo
				{
					name = c.Name, number = c.No, level = c.info.inLv, reincarnationCount = c.info.reincarnationCount
				}).ToArray();
				list.characterNum = gone.Count;
				list.characterMax = accounts.Slots;
				list.characterEnableNum = accounts.Kept(account).Count;
				break;
			case ChangeNameGetHistoryResponse history:
				Accounts.Character named = accounts.Find(((ChangeNameGetHistoryRequest)request).charNo) ?? Me;
				history.name_histroy = named.names.ToArray();
				history.count = named.names.Count;
				break;
			}

			switch (request)
			{
			case CharaDelRequest deleting:
				// The account's other characters get the ticket that brings a deleted one back.
				ItemElement ticket = Array.Find(accounts.items.elements, e => e != null && e.isRestorationCharaItem);
				foreach (Accounts.Character kept in accounts.Kept(account))
				{
					if (kept.No != deleting.playerNo && ticket != null)
					{
						accounts.Give(Bag(kept), ticket.itemNo, 1);
					}
				}
				break;
			case DeleteChrResurrectionRequest restore:
				bool restored = HasItem(restore.SelectItemUniqueId, e => e.isRestorationCharaItem) && accounts.Restore(account, restore.PlayerNo);
				if (restored)
				{
					Accounts.Take(Bag(Me), restore.SelectItemUniqueId, 1, out Bag _);
				}
				SetResult(reply, restored ? ServerApiResult.Success : ServerApiResult.Error);
				break;
			case ChangeNameByItemRequest byItem:
				string name = byItem.changeName ?? "";
				ServerApiResult result = name == Me.Name ? ServerApiResult.ErrorChangeFirstNameSameName
					: accounts.Find(name) != null ? ServerApiResult.ErrorChangeFirstNameAlready
					: name.Length == 0 || !HasItem(byItem.itemUniqueNo, e => e.isNameChangeItem) ? ServerApiResult.Error
					: ServerApiResult.Success;
				if (result == ServerApiResult.Success)
				{
					Accounts.Take(Bag(Me), byItem.itemUniqueNo, 1, out Bag _);
					Accounts.Rename(Me, name);
				}
				SetResult(reply, result);
				break;
			}
		}

		/// <summary>Whether characters count as returning after long away (GAME_SERVER_COMEBACK=1).</summary>
		private static readonly bool returning = Environment.GetEnvironmentVariable("GAME_SERVER_COMEBACK") == "1";

		/// <summary>
		/// The game server's comeback check of a returning character not yet welcomed back: the gift (the last day's item of
		/// the daily login bonus) goes into its bag and the reply tells of it. False when there is nothing to offer.
		/// </summary>
		private bool WelcomeBack(object request, object reply)
		{
			ComeBackCheckRequestPacket check = request as ComeBackCheckRequestPacket;
			ConstElement daily = constants.Find("EVERYDAY_LOGIN_BONUS");
			if (check == null || !returning || check.server_type != (int)NetDefine.SERVER_API_TYPE.WX || Me.welcomedBack || daily == null)
			{
				return false;
			}
			int gift = constants.GetEverydayLoginBonus(daily.value.Length);
			Me.welcomedBack = true;
			accounts.Give(Bag(Me), gift, 1);
			((ComeBackCheckResponsePacket)reply).message = "Welcome back! A " + accounts.items.find(gift).jpName + " is in your bag.";
			return true;
		}

		/// <summary>True when the bag holds the item and its kind is the one asked for.</summary>
		private bool HasItem(long uid, Predicate<ItemElement> kind)
		{
			Bag bag = Bag(Me).Find(b => b.itemUniqueNo == uid);
			ItemElement element = bag.itemUniqueNo != 0 ? accounts.items.find(bag.itemNo) : null;
			return element != null && kind(element);
		}
	}
}
