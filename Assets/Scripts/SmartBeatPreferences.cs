/*
 * Stores a list of preference entries, each keyed by runtime platform and a develop flag, and
 * looks entries up by that pair. CreateDefault builds an in-memory instance holding the four
 * iPhone/Android × publish/develop combinations. The four named properties each call Find with one
 * fixed pair.
 */
using UnityEngine;

public class SmartBeatPreferences : ScriptableObject
{
    [SerializeField] public SmartBeatPreference[] preferences;

    public static SmartBeatPreferences CreateDefault()
    {
        var defaults = CreateInstance<SmartBeatPreferences>();
        // One slot per platform/flag combination; only the two iPhone entries are given a debugLog
        // value in this method.
        defaults.preferences = new SmartBeatPreference[4];

        defaults.preferences[0] = new SmartBeatPreference();
        defaults.preferences[0].platform = RuntimePlatform.IPhonePlayer;
        defaults.preferences[0].isDevelop = false;
        defaults.preferences[0].debugLog = "https://<SENTRY_PUBLISH_KEY>@sentry.io/<SENTRY_PUBLISH_PROJECT>";

        defaults.preferences[1] = new SmartBeatPreference();
        defaults.preferences[1].platform = RuntimePlatform.IPhonePlayer;
        defaults.preferences[1].isDevelop = true;
        defaults.preferences[1].debugLog = "https://<SENTRY_DEVELOP_KEY>@sentry.io/<SENTRY_DEVELOP_PROJECT>";

        defaults.preferences[2] = new SmartBeatPreference();
        defaults.preferences[2].platform = RuntimePlatform.Android;
        defaults.preferences[2].isDevelop = false;

        defaults.preferences[3] = new SmartBeatPreference();
        defaults.preferences[3].platform = RuntimePlatform.Android;
        defaults.preferences[3].isDevelop = true;

        return defaults;
    }

    /// <summary>
    /// Returns the first entry whose platform and isDevelop both match, or null when the array is
    /// unset or no entry matches. If a pair appears twice, the lower index wins; for example,
    /// Find(Android, true) on the defaults returns index 3.
    /// </summary>
    public SmartBeatPreference Find(RuntimePlatform platform, bool isDevelop)
    {
        if (preferences == null)
        {
            return null;
        }
        return System.Array.Find(preferences, (item) => item.platform == platform && item.isDevelop == isDevelop);
    }

    public SmartBeatPreference iOSPublish
    {
        get { return Find(RuntimePlatform.IPhonePlayer, false); }
    }

    public SmartBeatPreference iOSDevelop
    {
        get { return Find(RuntimePlatform.IPhonePlayer, true); }
    }

    public SmartBeatPreference androidPublish
    {
        get { return Find(RuntimePlatform.Android, false); }
    }

    public SmartBeatPreference androidDevelop
    {
        get { return Find(RuntimePlatform.Android, true); }
    }
}
