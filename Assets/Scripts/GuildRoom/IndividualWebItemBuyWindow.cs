/*
 * Opens the item purchase dialog for one item with the furniture_create situation, then starts the
 * base class's info refresh.
 */
namespace GuildRoom
{
	/// <summary>
	/// 個別アイテム購入ウィンドウ
	/// </summary>
	public class IndividualWebItemBuyWindow : IndividualWebItemBuyDialog {

		public static readonly string kResourcePath = CommonApiBase.UI_WIDGET_FIXED_PATH + "GuildRoom/GuildRoomIndividualWebItemBuyWindow";

		public void Init(System.Action<GameConstants.WindowResult> result, int item_no )
		{
			m_Result = result;
			m_ItemNo = item_no;

			this.SetStuetion(ProductSituationCodeType.furniture_create);

			// InfoUpdate must be run through StartCoroutine, because calling it directly would not
			// execute the iterator's body.
			this.StartCoroutine(base.InfoUpdate());
		}
	}
}
