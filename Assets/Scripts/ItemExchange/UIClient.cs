/*
 * Starts an item exchange session for a shop: builds the operations, resets the connection
 * counter, loads categories at once and opens the exchange window only after item stacks arrive
 * from the server.
 */
using System;

namespace ItemExchange
{
	public class UIClient
	{
		/// <summary>
		/// アイテム交換を開始します。
		/// </summary>
		/// <param name="dst">アイテム交換を終了するときに呼ばれます。</param>
		/// <param name="shop_no">ショップ番号。</param>
		public void Start(System.Action dst, int shop_no)
		{
			UIFactory factory = new UIFactory(dst);
			Operations operations = new Operations();
			operations.CreateOperations(new OperationFactory());
			factory.operations = operations;

			ConnectCounter.GetInstance().ResetCount();

			operations.category_list_acquisiton.Initialize(shop_no);
			operations.item_list_acquisition.Initialize(() =>
			{
				factory.CreateItemExchangeWindow();
			});
		}
	}
}
