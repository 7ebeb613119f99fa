using System;
using System.Collections.Generic;

/// <summary>GlobalResources.webViewUrlData: rows of WebViewUrlElement, found by the first column of the file.</summary>
public class WebViewUrlData : MasterTable<WebViewUrlData, WebViewUrlElement>
{
	/// <summary>Where the translated URLs lie (a language resource), when set.</summary>
	public string trans_web_url_file_path;

	/// <summary>Reads the URLs from JSON: an array of objects with the element's fields (id first).</summary>
	public override bool create(byte[] bytes, int length)
	{
		WebViewUrlElement[] rows;
		try
		{
			rows = Newtonsoft.Json.JsonConvert.DeserializeObject<WebViewUrlElement[]>(System.Text.Encoding.UTF8.GetString(bytes, 0, length));
		}
		catch (Newtonsoft.Json.JsonException)
		{
			return false;
		}
		if (rows == null)
		{
			return false;
		}
		var keys = new List<object>();
		foreach (WebViewUrlElement row in rows)
		{
			keys.Add(row.id);
		}
		SetElements(rows, keys);
		return true;
	}
}

/// <summary>A row of master data (fields as callers read them; tools/masterdata writes the columns).</summary>
public class WebViewUrlElement
{
	public int id;
	public bool back_btn_enable;
	public string url;
}
