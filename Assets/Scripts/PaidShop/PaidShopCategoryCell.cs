/*
 * A selectable category tab showing its category name, a highlight image and a notification badge.
 * Awake runs the base setup first, then hides the badge, writes the title from the serialized
 * category type and applies the unselected look; other code then changes state through SetSelect
 * and SetBadgeEnable.
 */
using UnityEngine;
using UnityEngine.UI;
using UGUI;

namespace PaidShop
{
	/// <summary>
	/// 有償ショップのカテゴリ選択用セルクラス
	/// </summary>
	public class PaidShopCategoryCell : ButtonControlBase<PaidShopCategoryCell>
	{
		[SerializeField]
		private Text _titleText;
		private Text titleText { get { return _titleText; } }

		[SerializeField]
		private Image _selectImage;
		private Image selectImage { get { return _selectImage; } }

		[SerializeField]
		private GameObject _notifyBadge;
		private GameObject notifyBadge { get { return _notifyBadge; } }

		[SerializeField]
		private PaidShopCategory _type;
		public PaidShopCategory type { get { return _type; } }
		
		/// <summary>
		/// Reads the badge object's own active flag; only this class can set it.
		/// </summary>
		public bool badgeEnable
		{
			get { return notifyBadge.activeSelf; }
			private set { notifyBadge.SetActive( value ); }
		}

		/// <summary>
		/// 起動時に呼ばれます
		/// </summary>
		protected override void Awake()
		{
			base.Awake();

			badgeEnable = false;

			titleText.text = PaidShopUtil.GetCategoryName(type);

			SetSelect(false);
		}

		/// <summary>
		/// 選択状態を変更します
		/// </summary>
		/// <param name="isOn">選択状態になる場合はtrue</param>
		public void SetSelect(bool isOn)
		{
			if(isOn)
			{
				titleText.color = UIUtil.DefaultSelectColor;
				selectImage.gameObject.SetActive(true);
			}
			else
			{
				titleText.color = UIUtil.DefaultNonSelectColor;
				selectImage.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// バッジの表示状態を設定します
		/// </summary>
		/// <param name="isOn">表示する場合はtrue</param>
		public void SetBadgeEnable( bool isOn )
		{
			badgeEnable = isOn;

			// After the badge toggles, the title's parent rect is refitted to the text.
			UIUtil.FitTextParentRect(titleText, false, true);
		}
	}
}
