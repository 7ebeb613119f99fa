using System;

namespace Avabel.Context.PlayerPrefsService
{
  /// <summary>
  /// First-launch progress and the transfer flag, kept in the root preferences block.
  /// </summary>
  public static class ApplicationConfig
  {
    private static RecordStorageService.RecordBlock _recordBlock;
    private const string isInheritedKey = "isInherited";
    private const string isFirstLaunchNewKey = "isFirstLaunch";
    private const string isFirstLaunchOldKey = "LonginStatusReporter_State";

    /// <summary>
    /// The block is fetched once, on first use, and cached for the rest of the process.
    /// </summary>
    private static RecordStorageService.RecordBlock recordBlock => _recordBlock ?? (_recordBlock = Services.playerPrefsService.GetRecordBlock());

    public static bool isInherited
    {
      // Also true once first-launch progress has moved past Default, even if the flag was never
      // stored.
      get => recordBlock.Get("isInherited", false) || firstLaunchState != FirstLaunchState.Default;
      set => recordBlock.Set("isInherited", value);
    }

    public static bool isFirstLaunch => firstLaunchState != FirstLaunchState.Finish;

    /// <summary>
    /// The old key (the one the login flow writes, Keys.FirstLaunch.STATE) is used while the new key
    /// is absent; once the new key exists, reads and writes go to it.
    /// </summary>
    private static string isFirstLaunchKey => !recordBlock.HasKey("isFirstLaunch") ? "LonginStatusReporter_State" : "isFirstLaunch";

    public static FirstLaunchState firstLaunchState
    {
      get => recordBlock.Get<FirstLaunchState>(isFirstLaunchKey, (Enum) FirstLaunchState.Default);
      set
      {
        recordBlock.Set(isFirstLaunchKey, (Enum) value);
        // Saved immediately so that progress survives a crash during first launch.
        recordBlock.Save();
      }
    }

    public enum FirstLaunchState
    {
      Finish = -1,
      Default = 0,
      FinishLoading = 1,
      TitleDisp = 2,
      BeginCharMake = 3,
      ClickLogin = 4,
      BeginLogin = 5,
    }
  }
}
