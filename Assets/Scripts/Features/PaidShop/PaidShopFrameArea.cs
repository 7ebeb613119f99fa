using UnityEngine;
using UnityEngine.UI;

namespace PaidShop
{
	/// <summary>
	/// The frame around the shop and gacha screens: title, back/close button, the player's gems and
	/// tickets with an add-gem button, and a loading mark while images load.
	/// </summary>
	public class PaidShopFrameArea : MonoBehaviour
	{
		/// <summary>
		/// The back button closes the shop (Close) or returns to the previous page (Back).
		/// </summary>
		public enum ButtonType
		{
			Back,
			Close,
		}

		[SerializeField] private Text _titleText;
		[SerializeField] private Button _backButton;
		[SerializeField] private Button _closeButton;
		[SerializeField] private Button _killButton;
		[SerializeField] private Button _addGemButton;
		[SerializeField] private GameObject _gemRoot;
		[SerializeField] private Text _gemText;
		[SerializeField] private GameObject _ticketRoot;
		[SerializeField] private Text _ticketText;
		[SerializeField] private GameObject _loadingObject;

		/// <summary>
		/// The back button in its Back role.
		/// </summary>
		public Button.ButtonClickedEvent onClickKill { get { return _killButton.onClick; } }

		/// <summary>
		/// The back button in its Close role.
		/// </summary>
		public Button.ButtonClickedEvent onClickClose { get { return _closeButton.onClick; } }

		public Button.ButtonClickedEvent onClickAddGem { get { return _addGemButton.onClick; } }

		public void SetTitle(string title)
		{
			_titleText.text = title;
		}

		/// <summary>
		/// Shows the back button for the given role; only one of the two is visible at a time.
		/// </summary>
		public void SetBackButton(ButtonType type)
		{
			_killButton.gameObject.SetActive(type == ButtonType.Back);
			_closeButton.gameObject.SetActive(type == ButtonType.Close);
		}

		public void SetGem(int gem, int ticket)
		{
			_gemText.text = gem.ToString();
			_ticketText.text = ticket.ToString();
		}

		/// <summary>
		/// Shows or hides the gem display; the ticket count shows only with it and when tickets are on.
		/// </summary>
		public void SetGemEnable(bool show, bool ticketEnable)
		{
			_gemRoot.SetActive(show);
			_addGemButton.gameObject.SetActive(show);
			_ticketRoot.SetActive(show && ticketEnable);
		}

		public void SetLoadingState(bool isLoading)
		{
			_loadingObject.SetActive(isLoading);
		}

		/// <summary>
		/// Lets the frame's buttons be pressed again (true) or locks them while a request runs.
		/// </summary>
		public void ButtonControl(bool enable)
		{
			_killButton.interactable = enable;
			_closeButton.interactable = enable;
			_addGemButton.interactable = enable;
		}
	}
}
