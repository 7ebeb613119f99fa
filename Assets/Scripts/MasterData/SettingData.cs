using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A language setting file: "key TAB text" lines with every byte but tab and line feed XORed with
/// 91 (GlobalResourceLoader.BundleResourceLoadSetting).
/// </summary>
public class SettingData
{
	public Dictionary<string, string> values = new Dictionary<string, string>();

	public bool LoadBinaryFile(TextAsset asset)
	{
		if (asset == null)
		{
			return false;
		}
		byte[] bytes = (byte[])asset.bytes.Clone();
		for (int i = 0; i < bytes.Length; i++)
		{
			if (bytes[i] != 9 && bytes[i] != 10)
			{
				bytes[i] = (byte)(bytes[i] ^ 91);
			}
		}
		foreach (var line in StringTable.ReadLines(bytes, bytes.Length))
		{
			values[line.Key] = line.Value;
		}
		return true;
	}
}
