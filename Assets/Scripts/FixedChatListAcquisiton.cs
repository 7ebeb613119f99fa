/*
 * Builds three groups of fixed chat phrases as FixedChatBar2.BarMetaData arrays. LoadAllSettings
 * reads each group from a binary file in Application.temporaryCachePath. When a read yields
 * nothing, it uses five strings from StringTable instead. All three arrays stay empty until that
 * call. Reading depends on a PlayerPrefs key and on a binder that accepts only
 * FixedStringTableData, and any failure gives an empty array rather than an exception.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;

public class FixedChatListAcquisiton
{
    private FixedChatBar2.BarMetaData[] m_meta_datas1 = new FixedChatBar2.BarMetaData[0];
    public FixedChatBar2.BarMetaData[] meta_datas1 { get { return m_meta_datas1; } }

    private FixedChatBar2.BarMetaData[] m_meta_datas2 = new FixedChatBar2.BarMetaData[0];
    public FixedChatBar2.BarMetaData[] meta_datas2 { get { return m_meta_datas2; } }

    private FixedChatBar2.BarMetaData[] m_meta_datas3 = new FixedChatBar2.BarMetaData[0];
    public FixedChatBar2.BarMetaData[] meta_datas3 { get { return m_meta_datas3; } }

    /// <summary>
    /// 保存済みの固定文だけを読み込むためのバインダー
    /// </summary>
    private sealed class FixedStringTableBinder : SerializationBinder
    {
        /// <summary>
        /// Only the full type name is compared, and the assembly name is ignored. Any other type
        /// throws SerializationException, which LoadFixedStrings catches and turns into an empty
        /// array.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == typeof(FixedStringTableData).FullName)
                return typeof(FixedStringTableData);
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }

	/// <summary>
    /// テーブルデータの固定文から読み込む
    /// </summary>
    public void LoadAllSettings()
    {
        // The counter runs on across all three groups and is pre-incremented, so with five phrases
        // each the ids are 1–5, 6–10 and 11–15.
        int count = 0;
        string[] text_array = LoadFixedStrings(Application.temporaryCachePath + "/FixedStrings1");
        int length = text_array.Length;
        if (length == 0)
        {
            // An empty result is the only trigger for the defaults, whether it comes from a
            // missing file, an absent key or a failed read.
            text_array = GetDefaultFixedStrings1();
            length = text_array.Length;
        }
        //データ1
        m_meta_datas1 = new FixedChatBar2.BarMetaData[length];
        for (int index = 0; index < length; ++index)
        {
            m_meta_datas1[index] = new FixedChatBar2.BarMetaData(++count, text_array[index]);
        }

        text_array = LoadFixedStrings(Application.temporaryCachePath + "/FixedStrings2");
        length = text_array.Length;
        if (length == 0)
        {
            text_array = GetDefaultFixedStrings2();
            length = text_array.Length;
        }
        //データ2
        m_meta_datas2 = new FixedChatBar2.BarMetaData[length];
        for (int index=0;index<length;index++)
        {
            m_meta_datas2[index] = new FixedChatBar2.BarMetaData(++count,text_array[index]);
        }

        text_array = LoadFixedStrings(Application.temporaryCachePath + "/FixedStrings3");
        length = text_array.Length;
        if (length == 0)
        {
            text_array = GetDefaultFixedStrings3();
            length = text_array.Length;
        }
        //データ3
        m_meta_datas3 = new FixedChatBar2.BarMetaData[length];
        for (int index=0;index<length;index++)
        {
            m_meta_datas3[index] = new FixedChatBar2.BarMetaData(++count, text_array[index]);
        }
    }


	/// <summary>
	/// テーブルデータの定型文字列から読み込むメソッド。
	/// </summary>
    /// <param name="path">FixedStringsデータが収められているパス情報</param>
    /// <returns></returns>
    public string[] LoadFixedStrings(string path)
    {
        // The file is read only when PlayerPrefs holds Define.TemporarySavePath and the file
        // exists. Otherwise the method falls through, deletes a key and returns an empty array.
        if (PlayerPrefs.HasKey (Define.TemporarySavePath)) 
		{
			if (File.Exists(path))
			{
				FixedStringTableData fixedStringTableData = null;
				using (FileStream fileStream = File.OpenRead (path)) 
				{
					BinaryFormatter binaryFormatter = new BinaryFormatter ();
					binaryFormatter.Binder = new FixedStringTableBinder ();
					try {
						fixedStringTableData = (FixedStringTableData)binaryFormatter.Deserialize (fileStream);
					} catch (Exception) {
						// Clears Define.FixedStringSavePath before reporting the failure as an
						// empty array.
						PlayerPrefs.DeleteKey (Define.FixedStringSavePath);
						return new string[]{ };
					}
				}
				// A successful read always gives exactly five entries, one per field, in field
				// order, so a loaded group always has five bars.
				return new string[]{ 
					fixedStringTableData.fixedString0, 
					fixedStringTableData.fixedString1, 
					fixedStringTableData.fixedString2, 
					fixedStringTableData.fixedString3, 
					fixedStringTableData.fixedString4
				};
			}
		} 
        PlayerPrefs.DeleteKey("FixedStringSavePath");
		return new string[]{ }; 
    }
		
	/// <summary>
	/// デフォルトの固定文字列1
	/// </summary>
	/// <returns></returns>
	public string[] GetDefaultFixedStrings1()
	{
		// The defaults are read from StringTable at call time, so they follow whatever that table
		// returns then.
		return new string[]{
			StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0000_JA),
		    StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0001_JA),
			StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0002_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0003_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0004_JA)
			};
	}

    /// <summary>
    /// デフォルトの固定文字列2
    /// </summary>
    /// <returns></returns>
    public string[] GetDefaultFixedStrings2()
    {
        return new string[]{
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0005_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0006_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0007_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0008_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0009_JA)
            };
    }

    /// <summary>
    /// デフォルトの固定文字列3
    /// </summary>
    /// <returns></returns>
    public string[] GetDefaultFixedStrings3()
    {
        return new string[]{
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0010_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0011_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0012_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0013_JA),
            StringTable.GetStringTable(StringTable.TableData.FIXED_MESSAGE_0014_JA)
            };
    }
}
