/*
 * Holds one ad entry's image list with an id and display order. Both lookups scan images in array
 * order and return the first match, or null when none matches.
 */
using UnityEngine;

public class ACShopAdsImages
{
	public int id;
	public ACShopAdsImagePath[] images;
	public int disp_order;

	private ACShopAdsImages()
	{
		id = 0;
		images = null;
		disp_order = 0;
	}

	/// <summary>
	/// The images array must be assigned before either lookup is called. Duplicate product ids
	/// resolve to the earliest entry.
	/// </summary>
	public ACShopAdsImagePath GetImagePath(int product_id)
	{
		foreach (var item in images)
		{
			if (item.product_id == product_id)
			{
				return item;
			}
		}

		return null;
	}

	public ACShopAdsImagePath GetImagePath(string img_path)
	{
		ACShopAdsImagePath image = null;
        int count = 0;
        while (count < images.Length)
        {
            image = images[count];
            if (image.path == img_path)
            {
                return image;
            }
            count++;
        }
        return null;
    }
	
}

public class ACShopAdsImagePath
{
	public int rev;
	public string path;
	public int product_id;

	private ACShopAdsImagePath()
	{
		rev = 0;
		path = string.Empty;
	}
}
