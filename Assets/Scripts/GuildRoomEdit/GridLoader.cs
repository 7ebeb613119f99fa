/*
 * Starts one web request per grid path listed in the global furniture data, decodes each
 * successful response into a texture stored under its path, and uses the shared grid_loading_count
 * on that data to decide when the last pending request has finished and dst should run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GuildRoomEdit
{
	public class GridLoader
	{
		/// <summary>
		/// Calls dst once, after every grid image request has finished, or at once when furniture_data lists
		/// no grid paths.
		/// </summary>
		public void LoadGridStart(Action dst)
		{
			FurnitureData furniture_data = GlobalResources.GLOBAL_RESOURCES.furnitureData;
			List<string> list = new List<string>(furniture_data.grid_paths.Keys);
			if (list.Count == 0)
			{
				dst();
				return;
			}
			int i = 0;
			while (i < list.Count)
			{
				string path = list[i];
				furniture_data.grid_loading_count = furniture_data.grid_loading_count + 1;
				AssetBundleManager.inst.StartCoroutine(WWWUtil.LoadWWW(delegate(string error_message, byte[] bytes)
				{
					if (string.IsNullOrEmpty(error_message) && bytes != null)
					{
						Texture2D texture2D = new Texture2D(1, 1);
						ImageConversion.LoadImage(texture2D, bytes);
						furniture_data.SetGridFromTexture2D(path, texture2D);
					}
					// Failed or empty responses still decrement the counter, so one missing image
					// does not stop dst from being called.
					int grid_loading_count = furniture_data.grid_loading_count - 1;
					furniture_data.grid_loading_count = grid_loading_count;
					if (grid_loading_count != 0)
					{
						return;
					}
					dst();
				}, AssetBundleManager.inst.getBaseUrl() + path, null, null, 30f, 6));
				i++;
			}
		}
	}
}
