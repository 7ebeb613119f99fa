using System;
using UnityEngine;

namespace PaidShop
{
	/// <summary>
	/// What a coaster direction needs of a draw: the result and the coaster prize's picture.
	/// </summary>
	public class GachaDirectionData
	{
		public readonly GachaSpinResult result;

		public Texture2D coasterTexture { get; private set; }

		public GachaDirectionData(GachaSpinResult result)
		{
			this.result = result;
		}

		/// <summary>Loads the coaster picture from the shop cache; done gets whether it was found.</summary>
		public void LoadCoaster(Action<bool> done)
		{
			var prize = result != null ? result.GetCoasterById(result.thanks) : null;
			if (prize != null && result.info != null)
			{
				var path = ImageUtility.GetCachePath(result.info.stackPackUrl, result.info.packRevision);
				if (System.IO.File.Exists(path))
				{
					coasterTexture = PaidShopUtil.LoadImage(path);
				}
			}
			done(coasterTexture != null);
		}
	}
}

namespace GachaDirection
{
	/// <summary>The coaster direction part: shows a draw's coaster and returns with backCallback.</summary>
	public class GachaDirectionCoasterLoadOld : MonoBehaviour
	{
		public PaidShop.GachaSpinResult spinData { get; private set; }

		public PaidShop.GachaDirectionData directionData { get; private set; }

		private Action backCallback;

		public void SetSpinData(PaidShop.GachaSpinResult data)
		{
			spinData = data;
		}

		public void Unload()
		{
			directionData = null;
			backCallback = null;
		}

		public void LoadDirect(PaidShop.GachaDirectionData data, Action back)
		{
			directionData = data;
			backCallback = back;
		}

		/// <summary>The part's back button.</summary>
		public void OnClickBack()
		{
			if (backCallback != null)
			{
				backCallback();
			}
		}
	}
}
