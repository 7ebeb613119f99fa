using UnityEngine;
using UnityEngine.UI;
using UGUI;

namespace PaidShop
{
	/// <summary>
	/// One heading of the gacha page's index: clicking it scrolls the page to its row.
	/// </summary>
	public class PaidShopGachaIndexCell : ButtonControlBase<PaidShopGachaIndexCell>
	{
		[SerializeField] private Text _titleText;
		[SerializeField] private RawImage _iconImage;
		[SerializeField] private GameObject _selectObject;

		/// <summary>
		/// The row of the page this heading belongs to.
		/// </summary>
		public PaidShopGachaGridCell gridCell { get; set; }

		/// <summary>
		/// Shows the heading's name and asks the image manager for its icon; the icon appears when
		/// it has loaded.
		/// </summary>
		public void SetInfo(PaidShopImageManager manager, string title, string iconUrl)
		{
			_titleText.text = title;
			_iconImage.gameObject.SetActive(false);
			if (!string.IsNullOrEmpty(iconUrl))
			{
				manager.RequestImage(OnLoadedIcon, PaidShopImageInfo.ImageType.Icon, iconUrl);
			}
		}

		public void SetSelect(bool isOn)
		{
			_selectObject.SetActive(isOn);
			_titleText.color = isOn ? UIUtil.DefaultSelectColor : UIUtil.DefaultNonSelectColor;
		}

		private void OnLoadedIcon(Texture2D texture)
		{
			// The load can finish after the cell is destroyed.
			if (!this || !texture)
			{
				return;
			}
			_iconImage.texture = texture;
			_iconImage.gameObject.SetActive(true);
		}
	}
}
