using System;
using System.Collections;

namespace GachaDirection
{
	public partial class GachaDirection
	{
		/// <summary>The player closed the last draw's result with the close (back) button.</summary>
		public bool isBackButtonTapped { get; private set; }

		/// <summary>The player asked for one more draw from the last result.</summary>
		public bool isEnabledOneMore { get; private set; }

		/// <summary>Shows the currency spent on a draw: the gem display is brought up to date.</summary>
		public IEnumerator StartDirectionConsumingTask(UserPropertyData.CurrencyType type)
		{
			UpdateGem();
			yield return null;
		}

		/// <summary>
		/// Plays the direction of a draw result and waits until the player closes it or asks for
		/// one more; backCallback runs when it is closed.
		/// </summary>
		public IEnumerator StartDirectionTask(PaidShop.GachaSpinResult data, Action backCallback = null)
		{
			isBackButtonTapped = false;
			isEnabledOneMore = false;
			if (data.purchase == null)
			{
				// A draw refused has no result to show: it is over, as if closed.
				isBackButtonTapped = true;
				yield break;
			}
			bool answered = false;
			UnityEngine.Events.UnityAction onClose = () =>
			{
				isBackButtonTapped = true;
				answered = true;
				if (backCallback != null)
				{
					backCallback();
				}
			};
			UnityEngine.Events.UnityAction onOneMore = () =>
			{
				isEnabledOneMore = true;
				answered = true;
			};
			onClickClose.AddListener(onClose);
			onClickOneMore.AddListener(onOneMore);
			StartDirection(data.purchase, new DispData());
			while (!answered)
			{
				yield return null;
			}
			onClickClose.RemoveListener(onClose);
			onClickOneMore.RemoveListener(onOneMore);
		}

		/// <summary>Ends the direction of a draw that may have had a coaster direction.</summary>
		public IEnumerator EndDirectionTask(PaidShop.GachaDirectionData coaster)
		{
			return EndDirectionTask();
		}
	}
}
