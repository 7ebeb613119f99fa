using UnityEngine;
using UnityEngine.UI;
using UGUI;

namespace PaidShop
{
	/// <summary>
	/// One spin button of the gacha detail window: it carries the set it spins and how it is paid,
	/// and shows the count and the price of that set.
	/// </summary>
	public class PaidShopGachaButton : ButtonControlBase<PaidShopGachaButton>
	{
		[SerializeField] private Text _countText;
		[SerializeField] private Text _priceText;
		[SerializeField] private Button _button;

		public SpinType spinType { get; private set; }

		public GachaSet gachaSet { get; private set; }

		public void SetGachaSet(SpinType type, GachaSet set)
		{
			spinType = type;
			gachaSet = set;
			_countText.text = set.stack.ToString();
			// Gacha points pay the in-game (Super) spin; a free spin shows no price.
			switch (type)
			{
				case SpinType.Free:
					_priceText.text = string.Empty;
					break;
				case SpinType.Super:
					_priceText.text = set.price_gacha_point.ToString();
					break;
				default:
					_priceText.text = set.price.ToString();
					break;
			}
			_button.interactable = set.is_purchase_available;
		}
	}
}
