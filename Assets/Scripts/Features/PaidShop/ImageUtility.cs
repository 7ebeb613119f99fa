using System.IO;
using UnityEngine;

namespace PaidShop
{
	/// <summary>
	/// A shop picture held in memory: loading, loaded or failed, and its texture once loaded.
	/// </summary>
	public class ImageContainer
	{
		public enum Status
		{
			None,
			Loading,
			Loaded,
			Failed,
		}

		public Status status = Status.None;

		public Texture2D texture;

		/// <summary>Revision of the picture the texture was made from.</summary>
		public string revision;
	}

	/// <summary>
	/// A shop picture found in the device cache: its file and the revision it was saved with.
	/// </summary>
	public class ImageUtility
	{
		public enum Type
		{
			Icon,
			Banner,
			Stack,
		}

		public readonly string path;
		public readonly string revision;

		public ImageUtility(string path, string revision)
		{
			this.path = path;
			this.revision = revision;
		}

		/// <summary>Cache file of a picture URL saved with a revision.</summary>
		public static string GetCachePath(string url, string revision)
		{
			return Path.Combine(PaidShopUtil.imageCacheRootPath, CommonUtilBase.GetMd5String(url) + "_" + revision);
		}

		/// <summary>Loads the cached file into container.</summary>
		public void LoadFromFile(ImageContainer container)
		{
			container.status = ImageContainer.Status.Loading;
			container.revision = revision;
			container.texture = PaidShopUtil.LoadImage(path);
			container.status = container.texture != null ? ImageContainer.Status.Loaded : ImageContainer.Status.Failed;
		}
	}
}
