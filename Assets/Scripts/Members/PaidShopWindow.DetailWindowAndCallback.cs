using System;
using UnityEngine.Events;

namespace PaidShop
{
	public partial class PaidShopWindow
	{
		/// <summary>The detail window placed in detailArea, or null before it is made.</summary>
		public PaidShopDetailWindow detailWindow
		{
			get { return detailArea.GetComponentInChildren<PaidShopDetailWindow>(true); }
		}

		/// <summary>Runs callback when the window is closed with its close button or back key.</summary>
		public void SetCallback(Action callback)
		{
			frameArea.onClickClose.AddListener(new UnityAction(callback));
		}
	}
}
