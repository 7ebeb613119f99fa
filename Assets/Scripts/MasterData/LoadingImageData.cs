using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum ImageType
{
	APP_ICON,
	BRAND_SETTINGS,
	PUBLISHER_SETTINGS,
	STORE,
	SETTINGS,
	POLICY,
	LAUCH_MOVIE,
}

/// <summary>An image of the loading screens and where it is fetched from (null: built in).</summary>
public class ImageUrlData
{
	public string image_url;
	public ImageType image_type;
	/// <summary>The sprite the loading window shows, and where it puts its progress bars over it.</summary>
	public string sprite_name;
	public float main_progress_y;
	public float sub_progress_y;
	/// <summary>The image once fetched from image_url.</summary>
	public Texture2D texture;

	/// <summary>A one-sprite atlas over the whole texture (LoadingWindow destroys it when replaced).</summary>
	public UIAtlas GetAtlas()
	{
		Material material = new Material(Shader.Find("Unlit/Transparent Colored"));
		material.mainTexture = texture;
		UIAtlas.Sprite sprite = new UIAtlas.Sprite();
		sprite.name = sprite_name;
		sprite.outer.xMin = 0.0f;
		sprite.outer.yMin = 0.0f;
		sprite.outer.xMax = 1.0f;
		sprite.outer.yMax = 1.0f;
		UIAtlas atlas = new GameObject().AddComponent<UIAtlas>();
		atlas.spriteMaterial = material;
		atlas.coordinates = UIAtlas.Coordinates.TexCoords;
		atlas.spriteList.Add(sprite);
		return atlas;
	}
}

/// <summary>The images the loading screens show (GlobalResourceLoader.LoadLoadingImageData).</summary>
public class LoadingImageData
{
	public MasterCreateOption createOption = new MasterCreateOption();
	public List<ImageUrlData> images = new List<ImageUrlData>();
	private readonly System.Random random = new System.Random();

	public static LoadingImageData CreateOnAsyncOption(int yield_point)
	{
		var data = new LoadingImageData();
		data.createOption.yield_point = yield_point;
		return data;
	}

	/// <summary>Keeps the images that have a place to come from, one per frame.</summary>
	public IEnumerator Create(ImageUrlData[] urls)
	{
		images.Clear();
		foreach (ImageUrlData url in urls)
		{
			if (!string.IsNullOrEmpty(url.image_url))
			{
				images.Add(url);
			}
			yield return null;
		}
	}

	/// <summary>One of the images at random, or null when there is none.</summary>
	public ImageUrlData GetRandomLoadingImage()
	{
		return images.Count == 0 ? null : images[random.Next(images.Count)];
	}
}
