// Stands in for the game server's side of equipment arousal: a character made at the arousal's level (55, e.g.
// GAME_SERVER_START_LEVEL=55) or above carries an arousal kit: two bronze helms (the first piece of an evolution
// group, whose pieces are each other's arousal material), an absorb stone and an arousal orb.
using System.Collections.Generic;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		/// <summary>The level arousal opens at (EquipArousalManager.CheckPlayer's default) and its kit's items.</summary>
		private const int arousalLevel = 55;
		private const int bronzeHelm = 1101, absorbStone = 2101, arousalOrb = 2102;

		private void AnswerUpgrade(object request, object reply)
		{
			ChrAddResponsePacket added = reply as ChrAddResponsePacket;
			Accounts.Character made = added != null && added.CharacterNo != 0 ? accounts.Find(added.CharacterNo) : null;
			if (made != null && made.info.inLv >= arousalLevel)
			{
				List<Bag> kit = made.Store(InventoryType.Bag.ToString());
				accounts.Give(kit, bronzeHelm, 2);
				accounts.Give(kit, absorbStone, 1);
				accounts.Give(kit, arousalOrb, 1);
			}
		}
	}
}
