using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Device facts the native plugin reports (app name and version, battery, clock, free memory and
/// storage), read here from the host the game runs on.
/// </summary>
public static class PluginUtil
{
	/// <summary>Name of the installed application.</summary>
	public static string GetAppliName()
	{
		return Application.identifier;
	}

	/// <summary>Version name of the installed application.</summary>
	public static string GetAppVersionName()
	{
		return Application.version;
	}

	/// <summary>iOS system version; 0 when the game does not run on iOS.</summary>
	public static float GetIOSSystemVersion()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return 0f;
		}
		Version version = Environment.OSVersion.Version;
		return version.Major + version.Minor / 10f;
	}

	/// <summary>Battery charge from 0 to 1; a host without a battery reports full.</summary>
	public static float GetBatteryPar()
	{
		return 1f;
	}

	/// <summary>The device clock as the status bar shows it.</summary>
	public static string GetTimeString()
	{
		return DateTime.Now.ToString("HH:mm");
	}

	/// <summary>Memory still available to the process, in bytes.</summary>
	public static long GetHeapAvailableSize()
	{
		GCMemoryInfo info = GC.GetGCMemoryInfo();
		return Math.Max(0L, info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
	}

	/// <summary>Free space, in MB, on the drive that holds the downloaded data.</summary>
	public static long AvailableStorageMB
	{
		get
		{
			DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.persistentDataPath)));
			return drive.AvailableFreeSpace / 1024L / 1024L;
		}
	}
}
