/*
 * Reads game data tables from a zip archive or a Unity AssetBundle and parses their binary
 * contents into lists and arrays. BundleResourceLoadBin fetches the raw bytes, and the Create
 * methods decode them through FileDataInputStream: a header, an int count, then one record per
 * index, usually reached with SeekElementAt. The public IEnumerator methods package their
 * arguments into state objects for a coroutine runner, and LoadSysmotionStart starts one on
 * AssetBundleManager.inst. The static m_progress is shared by all callers and read through
 * getProgress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public partial class GlobalResourceLoader
{
	public static string pathDownloadFailure;

	private static SysmotionElement.LoadAnimationClip loadAnimationClip;
	/// <summary>
	/// Static, so every caller of getProgress sees the same value; it starts at 0.
	/// </summary>
	private static int m_progress = 0;

	public static int getProgress()
	{
		return GlobalResourceLoader.m_progress;
	}

	/// <summary>
	/// The zip takes priority: when zip is non-null the bundle is ignored, even if the entry is
	/// missing. With both absent the result is null. In the bundle branch the asset is also looked
	/// up by bare file name.
	/// </summary>
	private static byte[] BundleResourceLoadBin(ZipFile zip, AssetBundle bundle, string path)
	{
		byte[] data;
		if (zip != null)
		{
			// The zip lookup key is a fixed folder followed by the bare file name, so any
			// directory part of path is ignored. A null entry yields null rather than throwing.
			ZipEntry entry = zip.GetEntry(ConcatString("_assets/res_raw/", GetFileName(path)));
			if (entry == null)
			{
				data = null;
			}
			else
			{
				// The buffer is sized from the entry's uncompressed size cast to int, and
				// ReadFully fills exactly that many bytes; an entry of 1024 bytes yields a
				// 1024-byte array.
				data = new byte[(int)GetEntrySize(entry)];
				using (Stream inputStream = zip.GetInputStream(entry))
				{
					ReadFully(inputStream, data);
				}
			}
		}
		else
			data = IsNotEqual(bundle, null) ? GetTextAssetBytes(LoadAsset(bundle, GetFileName(path)) as TextAsset) : null;
		return data;
	}

	/// <summary>
	/// Only stores the arguments in a new state object and returns it. Nothing is loaded at the
	/// time of this call.
	/// </summary>
	[System.Diagnostics.DebuggerHidden]
	public static IEnumerator LoadSystemData(AssetBundle datBundle, ZipFile zip, Action<float> dst)
	{
		var iterator = new gjd();
		iterator.zip = zip;
		iterator.datBundle = datBundle;
		iterator.dst = dst;
		return iterator;
	}

	/// <summary>
	/// The coroutine runs on AssetBundleManager.inst, so Unity ties its lifetime to that
	/// MonoBehaviour. The returned Coroutine can be yielded on to wait for it.
	/// </summary>
	public static Coroutine LoadSysmotionStart(Action<AnimationClip> dst, string file_path)
	{
		return RunCoroutine(AssetBundleManager.inst, GlobalResourceLoader.LoadSysmotionTask(dst, file_path));
	}

	[System.Diagnostics.DebuggerHidden]
	public static IEnumerator LoadSysmotionTask(Action<AnimationClip> dst, string file_path)
	{
		var iterator = new gje();
		iterator.file_path = file_path;
		iterator.dst = dst;
		return iterator;
	}

	[System.Diagnostics.DebuggerHidden]
	public static IEnumerator LoadSysmotions(string[] motionTypes, Action<float> dst, bool useDlFailDialog)
	{
		var iterator = new gjg();
		iterator.motionTypes = motionTypes;
		iterator.useDlFailDialog = useDlFailDialog;
		iterator.dst = dst;
		return iterator;
	}

	/// <summary>
	/// Record layout: int group number, UTF-8 URL, int port, then two ints. is_title_server is true
	/// only when both of those ints are zero; the pair 0,0 gives true and 0,5 gives false.
	/// </summary>
	private static ServerMappingInfoList CreateServerMappingList(byte[] bin)
	{
		var list = NewServerMappingInfoList();
		var inputStream = NewByteArrayInputStream(bin, bin.Length);
		var fileDataInputStream = NewFileDataInputStream(inputStream);
		short headerVersion = 0;
		ReadHeaderVersion(fileDataInputStream, ref headerVersion);
		int count = ReadInt(fileDataInputStream);
		int index = 0;
		while (index < count)
		{
			SeekElementAt(fileDataInputStream, index);
			var serverMappingInfo = new ServerMappingInfo();
			serverMappingInfo.serverGroupNo = ReadInt(fileDataInputStream);
			serverMappingInfo.connect_url = ReadUtf8(fileDataInputStream);
			serverMappingInfo.connection_port = ReadInt(fileDataInputStream);
			int titleServerId = ReadInt(fileDataInputStream);
			int b = ReadInt(fileDataInputStream);
			serverMappingInfo.is_title_server = (titleServerId == 0 && b == 0);

			list.Add(serverMappingInfo);
			index++;
		}
		return list;
	}

	/// <summary>
	/// Unlike the other parsers, this one does not seek per element. The ints are read one after
	/// another straight after the count, so a count of 3 reads three consecutive ints.
	/// </summary>
	private static List<int> CreateCharaCreaeEquipList(byte[] bytes)
	{
		var inputStream = NewByteArrayInputStream(bytes, bytes.Length);
		var fileDataInputStream = NewFileDataInputStream(inputStream);
		ReadHeader(fileDataInputStream);
		int count = ReadInt(fileDataInputStream);
		int index = 0;
		var list = new List<int>();
		while (index < count)
		{
			int item = ReadInt(fileDataInputStream);
			list.Add(item);
			index++;
		}
		return list;
	}

	/// <summary>
	/// Each record holds a byte id, a skipped string, the name, three RGB bytes and two more
	/// skipped strings. Each channel is divided by 255, so bytes 255,128,0 give roughly (1, 0.502,
	/// 0), and alpha is forced to 1.
	/// </summary>
	private static List<CharactorColorInfo> CreateColorList(byte[] bytes, string fileName)
	{
		var list = new List<CharactorColorInfo>();
		var inputStream = NewByteArrayInputStream(bytes, bytes.Length);
		var fileDataInputStream = NewFileDataInputStream(inputStream);
		ReadHeader(fileDataInputStream);
		int count = ReadInt(fileDataInputStream);
		int i = 0;
		while (i < count)
		{
			SeekElementAt(fileDataInputStream, i);
			var charactorColorInfo = new CharactorColorInfo();
			charactorColorInfo.id = ReadByte(fileDataInputStream);
			ReadUtf8(fileDataInputStream);
			charactorColorInfo.name = ReadUtf8(fileDataInputStream);
			charactorColorInfo.color.r = ((float)ReadByte(fileDataInputStream) / 255f);
			charactorColorInfo.color.g = ((float)ReadByte(fileDataInputStream) / 255f);
			charactorColorInfo.color.b = ((float)ReadByte(fileDataInputStream) / 255f);
			charactorColorInfo.color.a = 1f;
			ReadUtf8(fileDataInputStream);
			ReadUtf8(fileDataInputStream);
			// For any language other than Japanese, a translated name replaces the file's name
			// when the string table has one. Otherwise the name read from the file stays.
			if (GlobalResourceLoader.GetLanguageType() != LanguageType.Japanese)
			{
				string s;
				// The key joins the file name, the numeric id and a fixed suffix; file name "x"
				// with id 3 gives "x3" followed by the suffix.
				if (StringTable.XlsDataDictionary.TryGetValue(ConcatKey(fileName, charactorColorInfo.id, 
					Module.gwp<string>(2458083060u)), out s))
				{
					charactorColorInfo.name = s;
				}
			}
			list.Add(charactorColorInfo);
			i++;
		}
		return list;
	}

	/// <summary>
	/// The record layout is shared with the color table up to the name, then adds a sex byte and a
	/// resource string. That string is turned into a numeric part id.
	/// </summary>
	private static List<CharactorPartsInfo> CreatePartsList(byte[] bytes, string fileName)
	{
		var list = new List<CharactorPartsInfo>();
		var inputStream = NewByteArrayInputStream(bytes, bytes.Length);
		var fileDataInputStream = NewFileDataInputStream(inputStream);
		short headerVersion = 0;
		ReadHeaderVersion(fileDataInputStream, ref headerVersion);
		int count = ReadInt(fileDataInputStream);
		int index = 0;
		while (index < count)
		{
			SeekElementAt(fileDataInputStream, index);
			var charactorPartsInfo = new CharactorPartsInfo();
			// The id width depends on the file: only the file compared here, at header version 1
			// or later, stores a short id. Every other case reads a single byte.
			if (StringEquals(fileName, Module.gwl<string>(3576811983u)))
			{
				if (headerVersion >= 1)
				{
					// The cast to ushort keeps ids above 32767. A stored short of -1 becomes 65535
					// instead of staying negative.
					charactorPartsInfo.id = (ushort)ReadShort(fileDataInputStream);
				}
				else
				{
					charactorPartsInfo.id = ReadByte(fileDataInputStream);
				}
			}
			else
			{
				charactorPartsInfo.id = ReadByte(fileDataInputStream);
			}
			ReadUtf8(fileDataInputStream);
			charactorPartsInfo.name = ReadUtf8(fileDataInputStream);
			charactorPartsInfo.sex = ReadByte(fileDataInputStream);
			charactorPartsInfo.resourceId = PartIdFromName(ReadUtf8(fileDataInputStream));
			if (GlobalResourceLoader.GetLanguageType() != LanguageType.Japanese)
			{
				string s;
				if (StringTable.XlsDataDictionary.TryGetValue(ConcatKey(fileName, charactorPartsInfo.id, 
					Module.gwp<string>(2458083060u)), out s))
				{
					charactorPartsInfo.name = s;
				}
			}
			list.Add(charactorPartsInfo);
			index++;
		}
		return list;
	}

	private static int[] CreateJobIds(byte[] bytes)
	{
		return GlobalResourceLoader.CreateIdsFromByte(bytes);
	}

	/// <summary>
	/// Each element contributes one byte, widened to int. A count of 0 returns an empty array, and
	/// a negative count makes the array allocation throw.
	/// </summary>
	private static int[] CreateIdsFromByte(byte[] bytes)
	{
		var inputStream = NewByteArrayInputStream(bytes, bytes.Length);
		var fileDataInputStream = NewFileDataInputStream(inputStream);
		ReadHeader(fileDataInputStream);
		var count = ReadInt(fileDataInputStream);
		var ids = new int[count];
		var i = 0;
		while (i < count)
		{
			SeekElementAt(fileDataInputStream, i);
			ids[i] = ReadByte(fileDataInputStream);
			i++;
		}
		return ids;
	}

	/// <summary>
	/// Stores the arguments, including parent, in a new state object and returns it. Nothing is
	/// loaded at the time of this call.
	/// </summary>
	[System.Diagnostics.DebuggerHidden]
	public static IEnumerator LoadMultilingualData(AssetBundle datBundle, ZipFile zip, MonoBehaviour parent, Action<float> dst)
	{
		var iterator = new gjj();
		iterator.zip = zip;
		iterator.datBundle = datBundle;
		iterator.parent = parent;
		iterator.dst = dst;
		return iterator;
	}

	#region inline_methods
	/// <summary>
	/// Each helper below forwards to a single library or project call with no added checks. Null
	/// arguments therefore fail exactly as the wrapped call would.
	/// </summary>
	internal static string GetFileName(string a)
	{
		return Path.GetFileName(a);
	}

	internal static string ConcatString(string a, string b)
	{
		return a + b;
	}

	internal static ZipEntry GetZipEntry(ZipFile a, string b)
	{
		return a.GetEntry(b);
	}

	internal static long GetEntrySize(ZipEntry a)
	{
		return a.Size;
	}

	internal static System.IO.Stream GetZipInputStream(ZipFile a, ZipEntry b)
	{
		return a.GetInputStream(b);
	}

	internal static void ReadFully(System.IO.Stream a, byte[] b)
	{
		StreamUtils.ReadFully(a, b);
	}

	internal static void DisposeObject(System.IDisposable a)
	{
		a.Dispose();
	}

	internal static bool IsNotEqual(UnityEngine.Object a, UnityEngine.Object b)
	{
		return a != b;
	}

	internal static UnityEngine.Object LoadAsset(AssetBundle a, string b)
	{
		return a.LoadAsset(b);
	}

	internal static byte[] GetTextAssetBytes(TextAsset a)
	{
		return a.bytes;
	}

	internal static Coroutine RunCoroutine(MonoBehaviour a, IEnumerator b)
	{
		return a.StartCoroutine(b);
	}

	internal static ServerMappingInfoList NewServerMappingInfoList()
	{
		return new ServerMappingInfoList();
	}

	internal static ByteArrayInputStream NewByteArrayInputStream(byte[] a, int b)
	{
		return new ByteArrayInputStream(a, b);
	}

	internal static FileDataInputStream NewFileDataInputStream(InputStream a)
	{
		return new FileDataInputStream(a);
	}

	/// <summary>
	/// The header version is passed back through the ref parameter. CreatePartsList uses it to
	/// choose the width of the id field.
	/// </summary>
	internal static void ReadHeaderVersion(FileDataInputStream a, ref short b)
	{
		a.readHeader(ref b);
	}

	internal static int ReadInt(DataInputStream a)
	{
		return a.readInt();
	}

	internal static bool SeekElementAt(FileDataInputStream a, int b)
	{
		return a.seekElementAt(b);
	}

	internal static string ReadUtf8(DataInputStream a)
	{
		return a.readUtf8Len1();
	}

	internal static void ReadHeader(FileDataInputStream a)
	{
		a.readHeader();
	}

	internal static byte ReadByte(DataInputStream a)
	{
		return a.readByte();
	}

	internal static LanguageType GetLanguageType()
	{
		return StringTable.languageType;
	}

	/// <summary>
	/// string.Concat on objects formats each value with ToString and turns a null argument into an
	/// empty string.
	/// </summary>
	internal static string ConcatKey(object a, object b, object c)
	{
		return string.Concat(a, b, c);
	}

	internal static bool StringEquals(string a, string b)
	{
		return a == b;
	}

	internal static short ReadShort(DataInputStream a)
	{
		return a.readShort();
	}

	internal static long PartIdFromName(string a)
	{
		return AvatarDisplay.PartIdFromName(a);
	}
	#endregion

	private sealed partial class gjd : IEnumerator<object>, IDisposable, IEnumerator
	{
		internal float progressRate;
		internal float progressStep;
		internal GlobalResources globalResources;
		internal System.DateTime startTime;
		internal ZipFile zip;
		internal AssetBundle datBundle;
		internal byte[] systemBin;
		internal Action<float> dst;
		internal MotionMoveData motionMoveData;
		internal ByteArrayInputStream inputStream;
		internal byte[] dataBin;
		internal int[] idsA;
		internal int[] idsB;
		internal int[] idsC;
		internal int[] idsD;
		/// <summary>
		/// current, finished and state hold the enumerator's position. The constructor leaves them
		/// at their defaults, so state starts at 0 and current at null.
		/// </summary>
		internal object current;
		internal bool finished;
		internal int state;

		[System.Diagnostics.DebuggerHidden]
		public gjd()
		{
		}
	}
}
