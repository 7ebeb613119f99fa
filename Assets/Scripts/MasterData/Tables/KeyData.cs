using System;
using System.Collections.Generic;

/// <summary>Kinds of the files the client fetches by key (CommonApi.27.cs).</summary>
public class KeyData
{
	/// <summary>Named by an alias in CommonApi.27.cs; nothing reads it.</summary>
	public static class Serializable
	{
		public static class DateUtil
		{
		}
	}

	public enum FileType
	{
		FILETYPE_ANOUNSE_MESSAGE,
		FILETYPE_MASTER_DATA,
		FILETYPE_SYSTEM_FIRMWARE,
		FILETYPE_UPDATE_INFORMATION,
		FILETYPE_UPDATE_INFORMATION2,
	}
}
