using System;
using System.Collections.Generic;

namespace PaidShop
{
	public partial class PaidShopImageManager
	{
		/// <summary>Picture packs in memory, by URL.</summary>
		private readonly Dictionary<string, ImageContainer> stackContainers = new Dictionary<string, ImageContainer>();

		/// <summary>
		/// The container of an entry's picture pack at a revision; a new empty one when the pack
		/// is not in memory at that revision.
		/// </summary>
		public ImageContainer FindContainer(GachaDetailInfo info, string revision, ImageUtility.Type type)
		{
			return FindContainer(info.stackPackUrl, revision);
		}

		public ImageContainer FindContainer(ProductData info, string revision, ImageUtility.Type type)
		{
			return FindContainer(info.stackPackUrl, revision);
		}

		private ImageContainer FindContainer(string url, string revision)
		{
			ImageContainer container;
			if (url == null || !stackContainers.TryGetValue(url, out container) || container.revision != revision)
			{
				container = new ImageContainer();
				container.revision = revision;
				if (url != null)
				{
					stackContainers[url] = container;
				}
			}
			return container;
		}

		/// <summary>
		/// Drops an entry's picture pack from memory so it is loaded again when shown; done gets whether
		/// it was cancelled (never) and an error text.
		/// </summary>
		public void RefreshImage(GachaDetailInfo info, Action<bool, string> done)
		{
			RefreshImage(info.stackPackUrl, done);
		}

		public void RefreshImage(ProductData info, Action<bool, string> done)
		{
			RefreshImage(info.stackPackUrl, done);
		}

		private void RefreshImage(string url, Action<bool, string> done)
		{
			if (url != null)
			{
				stackContainers.Remove(url);
			}
			done(false, null);
		}
	}
}
