using System;
using System.IO;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// Unpacks a downloaded zip one entry per MoveNext into GlobalResourceLoader.UnpackedDataPath,
/// each file under its bare name, where GlobalResourceLoader.LoadSystemBin reads it.
/// </summary>
public class ZipEndUnpacker : IDisposable
{
	private readonly ZipFile zip;
	private readonly string destination;
	private int index;

	private ZipEndUnpacker(ZipFile zip, string destination)
	{
		this.zip = zip;
		this.destination = destination;
	}

	public static ZipEndUnpacker Create(ZipFile zip)
	{
		return new ZipEndUnpacker(zip, GlobalResourceLoader.UnpackedDataPath);
	}

	/// <summary>Unpacks the next entry; false once every entry is done.</summary>
	public bool MoveNext()
	{
		if (index >= zip.Count)
		{
			return false;
		}
		ZipEntry entry = zip[index++];
		if (entry.IsFile)
		{
			Directory.CreateDirectory(destination);
			var buffer = new byte[4096];
			using (Stream input = zip.GetInputStream(entry))
			using (Stream output = File.Create(Path.Combine(destination, Path.GetFileName(entry.Name))))
			{
				StreamUtils.Copy(input, output, buffer);
			}
		}
		return true;
	}

	public void Dispose()
	{
	}
}
