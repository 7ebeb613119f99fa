using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

// The string table loads the shipped language file through Resources.Load and gives each window its text.
public class StringTableTests
{
	static void Load()
	{
		UnityEngine.TextAsset text = (UnityEngine.TextAsset)UnityEngine.Resources.Load("Language/StringTable_English");
		StringTable.StringTableLoad(text.bytes, text.bytes.Length);
	}

	[Fact]
	public void LoadedTextIsFoundAndAMissingKeyGivesEmpty()
	{
		Load();
		Assert.Equal("Back", StringTable.GetStringTable(StringTable.TableData.COMMON_BACK));
		Assert.Equal("", StringTable.GetStringTable((StringTable.TableData)99999));
	}

	// Every string a caller reads has a text: each id named by a caller (TableData), each key constant or text
	// property, each number a caller casts to an id and each name read through StringMaster (read from the scripts'
	// sources, as the generator reads them).
	[Fact]
	public void EveryStringACallerReadsHasAText()
	{
		Load();
		List<string> missing = new List<string>();
		foreach (StringTable.TableData id in Enum.GetValues(typeof(StringTable.TableData)))
		{
			if (StringTable.GetStringTable(id) == "")
			{
				missing.Add(id.ToString());
			}
		}
		foreach (FieldInfo key in typeof(StringTable).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (key.IsLiteral && key.GetValue(null) as string == key.Name && StringTable.StringTableGetValue(key.Name) == "")
			{
				missing.Add(key.Name);
			}
		}
		foreach (PropertyInfo text in typeof(StringTable).GetProperties(BindingFlags.Public | BindingFlags.Static))
		{
			if (text.PropertyType == typeof(string) && (string)text.GetValue(null) == "")
			{
				missing.Add(text.Name);
			}
		}
		string root = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(root, "Assets", "Scripts")))
		{
			root = Path.GetDirectoryName(root);
		}
		foreach (string file in Directory.GetFiles(Path.Combine(root, "Assets", "Scripts"), "*.cs", SearchOption.AllDirectories))
		{
			string source = File.ReadAllText(file);
			foreach (Match name in Regex.Matches(source, @"StringMaster\.GetString\(""([^""]+)""\)"))
			{
				if (StringTable.StringTableGetValue(name.Groups[1].Value) == "")
				{
					missing.Add(name.Groups[1].Value);
				}
			}
			foreach (Match cast in Regex.Matches(source, @"\((?:StringTable\.)?TableData\)\s*\(?\s*(0[xX][0-9a-fA-F]+|\d+)"))
			{
				string n = cast.Groups[1].Value;
				int id = n.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? Convert.ToInt32(n.Substring(2), 16) : int.Parse(n);
				if (StringTable.GetStringTable(id) == "")
				{
					missing.Add(n);
				}
			}
		}
		Assert.Empty(missing);
	}
}
