
/*
 * Static entry point that forwards push-service calls to Services.alvotoPushService, converting
 * LanguageType into the integer code its Login expects and exposing named milestones as
 * CustomEvent calls with fixed IDs.
 */
namespace Avabel.Context
{
  public static class AlvotoPushService
  {
    /// <summary>
    /// Any LanguageType not listed returns 3, the same code as Brazil.
    /// </summary>
    private static int ToLanguageType(LanguageType type)
    {
      switch (type)
      {
        case LanguageType.Japan:
          return 1;
        case LanguageType.Brazil:
          return 3;
        case LanguageType.China:
          return 5;
        case LanguageType.India:
          return 2;
        case LanguageType.Indonesia:
          return 4;
        case LanguageType.Italy:
          return 11;
        case LanguageType.Korea:
          return 6;
        case LanguageType.Philippines:
          return 7;
        case LanguageType.Russia:
          return 9;
        case LanguageType.Taiwan:
          return 8;
        case LanguageType.Thailand:
          return 10;
        default:
          return 3;
      }
    }

    /// <summary>
    /// Read through to the service on every access; nothing is cached here.
    /// </summary>
    public static string firebaseDeviceToken => Services.alvotoPushService.firebaseDeviceToken;

    /// <summary>
    /// Only the language is converted; serverUrl, serverID and garnorexID pass through unchanged.
    /// </summary>
    public static void Login(string serverUrl, int serverID, LanguageType languageType, string garnorexID) => Services.alvotoPushService.Login(serverUrl, serverID, ToLanguageType(languageType), garnorexID);

    public static void FirstLaunch() => Services.alvotoPushService.FirstLaunch();

    public static void LastLogin() => Services.alvotoPushService.CustomEvent(2);

    public static void Purchase() => Services.alvotoPushService.Purchase();

    public static void TutorialFinish() => Services.alvotoPushService.CustomEvent(6);

    public static void TowerFirstArrival() => Services.alvotoPushService.CustomEvent(7);

    public static void DashQuestFinish() => Services.alvotoPushService.CustomEvent(8);

    /// <summary>
    /// Passes any event ID straight through, for events that have no named wrapper here.
    /// </summary>
    public static void CustomEvent(int eventID) => Services.alvotoPushService.CustomEvent(eventID);
  }
}
