// Stands in for the game server's furniture shop of a character's room: a piece bought for its shop price
// (glo_MyRoomShopItemData) goes to the room's store, which the store's list (MyRoomGetHouseGarageRequestPacket)
// shows; a piece sold from the store pays its item's sell price.
using System.Collections.Generic;
using Bag = InventoryListResponsePacket.Bag;

namespace GameServer
{
	internal partial class Session
	{
		private static readonly MyRoomShopItemData furnitureGoods = Table<MyRoomShopItemData>("glo_MyRoomShopItemData");

		private void AnswerFurniture(object request, object reply)
		{
			Accounts.Character me = Me;
			List<Bag> store = me.Store(nameof(MyRoomGetHouseGarageRequestPacket));
			switch (request)
			{
			case MyRoomPurchaseFurniureRequestPacket buy:
				MyRoomShopItemElement goods = furnitureGoods.Find(buy.product_id);
				long price = goods != null ? (long)goods.purchase_price * buy.item_count : -1;
				bool paid = goods != null && buy.item_count > 0 && price <= me.money;
				SetResult(reply, paid ? ServerApiResult.Success : ServerApiResult.NOT_ENOUGH_MONEY);
				if (paid)
				{
					me.money -= price;
					accounts.Give(store, goods.item_id, buy.item_count);
				}
				break;
			case MyRoomSellFurniureRequestPacket sell:
				Bag sold;
				bool taken = Accounts.Take(store, sell.item_unique_no, 1, out sold);
				SetResult(reply, taken ? ServerApiResult.Success : ServerApiResult.Error);
				ItemElement piece = taken ? accounts.items.find(sold.itemNo) : null;
				me.money += piece != null ? piece.sellPrice : 0;
				break;
			}
		}
	}
}
