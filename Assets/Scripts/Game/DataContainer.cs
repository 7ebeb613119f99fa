using UnityEngine;

/// <summary>Facts about the device the client runs on.</summary>
public class DataContainer
{
	/// <summary>SP: a smartphone (Android or iOS); PC: any other platform.</summary>
	public enum DeviceType
	{
		SP,
		PC,
	}

	public static readonly DataContainer INSTANCE = new DataContainer();

	public DeviceType deviceType
	{
		get
		{
			RuntimePlatform platform = Application.platform;
			return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer ? DeviceType.SP : DeviceType.PC;
		}
	}
}
