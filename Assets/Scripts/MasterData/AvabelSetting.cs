/*
 * Keeps the client's run settings in public fields that XmlSerializer maps from XML elements of
 * the same names. load fills the shared Instance in place, so code that holds Instance sees the
 * new values. Platform-specific values live in Data entries, and GetDataOnPlatform picks one by
 * Application.platform. UpdateCurrentServerInfo passes the loaded ServerInfoList on so the current
 * world is refreshed from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The client's run settings, read from an XML file (CommonUtilBase.LoadFromXmlBinThrowsException
/// or load): switches, URLs, the listed worlds and, per platform, the shop and loading-screen
/// settings (Data). Unset switches are off.
/// </summary>
public class AvabelSetting
{
	/// <summary>
	/// Holds field defaults (empty arrays and list, false flags, null strings) until load copies a
	/// file's values over it.
	/// </summary>
	public static AvabelSetting Instance = new AvabelSetting();

	public const string ASSET_PREFAB_PREFIX_AND = "Assets/Prefabs/Android/";
	public const string ASSET_PREFAB_PREFIX_IOS = "Assets/Prefabs/iOS/";

	public enum Type
	{
		TABLE_LOADING_IMAGE_DATA,
	}

	/// <summary>Settings of one platform ("Android", "IPhonePlayer" ...; the first is the default).</summary>
	public class Data
	{
		public string platform;
		/// <summary>
		/// Array fields start empty rather than null, so when the XML leaves a list out, loops over
		/// it run zero times.
		/// </summary>
		public GameLogoSceneBackImage[] GameLogoSceneBackImageList = new GameLogoSceneBackImage[0];
		public LinkIconData[] OtherLinkIconList = new LinkIconData[0];
		public bool EnableGachaTicket;
		public bool ForceDispLoginButton;
		public bool ForceGetProccessMapping;
		public bool ForceSelectInternationalServer;
		public bool IgnoreACShop;
		public bool IgnoreAppsFlyer;
		public bool IgnoreFriendCode;
		public bool IgnoreGachaAddStatus;
		public bool IgnoreInternalResources;
		public bool IgnoreMonthlyCourse;
		public bool IgnorePGSAutoLoginOnTitle;
		public bool IgnorePremiumTrade;
		public bool IgnoreSerialCode;
		public bool IgnoreUserAffiliate;
		public bool IgnoreWebApiOnTimeout;
		public bool IsNewVerWvWCircumstancesWindow;
		public bool NotUseHttpsOnWebviewLogin;
		public bool UseDialogPGSAutoLoginOnTitle;
		public bool ACShopIgnoreMyRoomOpenCheck;
		public int ACShopGachaIdAuction;
		public int ACShopGachaIdEquipElement;
		public int ACShopGachaIdEquipEvolution;
		public int ACShopGachaIdEquipUpgrade;
		public int ACShopGachaIdEquipLvUnlimit;
		public int ACShopGuideDaysInventory;
		public int ACShopItemIdBagFrame;
		public int ACShopItemIdBagWeight;
		public int ACShopItemIdDefenseStamina;
		public int ACShopItemIdDungeonPoint;
		public int ACShopItemIdPetBoxFrame;
		public int ACShopItemIdQuest;
		public int ACShopItemIdQuest2;
		public int FreeMemorySpaceThreshold;
		public int NeoAuthLoginOverloadErrorCode;
		public string ACShopImgSettingFileName;
		public string ACShopHelpUrlAvatar;
		public string ACShopHelpUrlBeginner;
		public string ACShopHelpUrlEquip;
		public string ACShopHelpUrlItem;
		public string ACShopHelpUrlOther;
		public string ACShopHelpUrlPickup;
		public string ACShopHelpUrlShop;
		public string background0;
		public string brand_setting;
		public string list_file;
		public string policy_text;
		public string publisher_setting;
		public string setting_button;
		public string store_button;
	}

	/// <summary>
	/// Entries are searched in order by GetDataOnPlatform, and the first entry also serves as the
	/// fallback for platforms not listed.
	/// </summary>
	public Data[] platforms = new Data[0];
	public List<ServerInfo> ServerInfoList = new List<ServerInfo>();
	public LinkIconData[] OtherLinkIconList = new LinkIconData[0];
	public bool isEncryption;
	public bool MyCacheSystem;
	public bool IgnoreStartupWebApiAllOnPlatform;
	public bool MentenansExist;
	public bool StopNewAcShop;
	public bool NeedForceOptionSetting;
	public bool IsOffline;
	public bool IgnoreWebApiAllOnPlatform;
	public bool IgnoreNeoAuthLogin;
	public bool IgnoreFirstOpenBrowserOnPlatform;
	public bool IgnoreDrawRangeNoticeServerOnPlatform;
	public bool IgnoreAssetLoad;
	public bool EmergencyExist;
	public bool CRCCheck;
	public string MentenansText;
	public string VersionupUrlOnPlatform;
	public string MarketUrlOnPlatform;
	public string LineUrlSchemeOnPlatform;
	public string GachaRevisionTextUrl;
	public string ApkUrlOnPlatform;
	public string PromotionUrlOnPlatform;
	public string NewClientVersionOnPlatform;
	public string MentenansUrlOnPlatform;
	public string InfomationOnPlatform;
	public string GachaListUrl;
	public string GachaImageRevisionTextUrl;
	public string EmergencyUrlOnPlatform;
	public string EmergencyText;

	/// <summary>The settings of the running platform, else the first, else empty settings.</summary>
	public Data GetDataOnPlatform()
	{
		string name = Application.platform.ToString();
		foreach (Data data in platforms)
		{
			// An exact, case-sensitive match against the enum name of the running platform.
			if (data.platform == name)
			{
				return data;
			}
		}
		// With an empty platforms array a fresh Data is made on every call, so values set on it
		// are not kept.
		return platforms.Length > 0 ? platforms[0] : new Data();
	}

	/// <summary>Where the file of a setting table lies (loadResourceTask path).</summary>
	public static string GetDataPath(Type type)
	{
		// For TABLE_LOADING_IMAGE_DATA this gives "Data/AvabelSetting_TABLE_LOADING_IMAGE_DATA".
		return "Data/AvabelSetting_" + type;
	}

	/// <summary>Reads the settings from an XML file over this instance's.</summary>
	public bool load(byte[] bytes, int length)
	{
		AvabelSetting read;
		try
		{
			// Only the first length bytes are parsed; the rest of the buffer is ignored.
			using (var stream = new MemoryStream(bytes, 0, length))
			{
				read = (AvabelSetting)new XmlSerializer(typeof(AvabelSetting)).Deserialize(stream);
			}
		}
		catch (InvalidOperationException e)
		{
			Debug.LogWarning("AvabelSetting: " + e.Message);
			return false;
		}
		// Copies each public instance field from the parsed object. The static Instance is not
		// included, and array and list fields are taken by reference from the parsed object.
		foreach (FieldInfo field in typeof(AvabelSetting).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			field.SetValue(this, field.GetValue(read));
		}
		return true;
	}

	/// <summary>Takes the listed world of the current server group as the current world.</summary>
	public static void UpdateCurrentServerInfo()
	{
		// Does nothing until a current server is known; ServerInfoList may still be empty if no
		// file was loaded.
		if (ServerInfo.currentServerInfo != null && Instance != null)
		{
			ServerInfo.OverwriteCurrentServerInfoFromWorldSelectMenu(ServerInfo.currentServerInfo.serverGroupNo, Instance.ServerInfoList);
		}
	}
}
