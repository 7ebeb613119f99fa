/*
 * Holds the shop's category cells and a help button whose text comes from the string table in
 * Awake. Other code reaches the cells through categoryList and attaches help handlers through
 * onClickHelp, which is the button's own click event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PaidShop
{
	/// <summary>
	/// 有償ショップのカテゴリエリアクラス
	/// </summary>
	public class PaidShopCategoryArea : MonoBehaviour
	{
		[SerializeField]
		private GameObject _categoryRoot;
		private GameObject categoryRoot { get { return _categoryRoot; } }

		[SerializeField]
		private Button _helpButton;
		private Button helpButton { get { return _helpButton; } }

		[SerializeField]
		private Text _helpText;
		private Text helpText { get { return _helpText; } }

		[SerializeField]
		private PaidShopCategoryCell[] _categoryList;
		public PaidShopCategoryCell[] categoryList { get { return _categoryList; } }

		/// <summary>
		/// Listeners added here go straight onto the serialized help button, so that button must be
		/// assigned in the Inspector.
		/// </summary>
		public Button.ButtonClickedEvent onClickHelp { get { return helpButton.onClick; } }

		/// <summary>
		/// 起動時に呼ばれます
		/// </summary>
		private void Awake()
		{
			SetText();
		}

		/// <summary>
		/// テキストをセットします
		/// </summary>
		private void SetText()
		{
			helpText.text = StringTable.GetStringTable(StringTable.TableData.PaidShopGachaCoinHelp);
		}
	}
}
