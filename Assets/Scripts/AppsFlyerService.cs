using System.Collections.Generic;
using Avabel.Context;
using UnityEngine;

/// <summary>
/// Sends milestone events to AppsFlyer. Every Send method is virtual so that Norvelin can replace
/// it with an empty body.
/// </summary>
public class AppsFlyerService : MonoBehaviour
{
    private const string ALVOTO_ID = "ava_alvoto_id";
    private const string CHARA_NO = "ava_chara_no";
    private const string CHARA_LEVEL = "ava_chara_level";
    private const string CHARA_REBIRTH = "ava_chara_rebith";
    private const string CHARA_JOB = "ava_chara_job";
    private const string QUEST_ID = "ava_quest_id";
    private const string QUEST_ACCEPT = "ava_quest_accept";
    private const string QUEST_STOP = "ava_quest_stop";
    private const string QUEST_FINISH = "ava_quest_finish";

    public static AppsFlyerService Create()
    {
        AppsFlyerService result = null;
        // Create always builds the Norvelin subclass, typed as AppsFlyerService for callers. Its
        // overrides skip init and the overridden sends.
        result = new GameObject(typeof(AppsFlyerService).Name).AddComponent<Norvelin>();

        return result;
    }

    /// <summary>
    /// Init runs only when all three checks pass: the platform setting allows AppsFlyer, the server
    /// is not a development one, and the platform is Google Play. Otherwise AppsFlyer stays
    /// uninitialised.
    /// </summary>
    protected virtual void Start()
    {
        if (AvabelSetting.Instance.GetDataOnPlatform().IgnoreAppsFlyer)
        {
            return;
        }

        if (GameSystemBase.isDevelopServer || !GameSystemBase.IsGoogleplayPlatform)
        {
            return;
        }

        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY");
    }

    public virtual void SendPurchase(double price, string contentType, string contentId, string currency)
    {
        var eventValue = new Dictionary<string, string>()
        {
            { AFInAppEvents.PRICE, price.ToString() },
            { AFInAppEvents.CONTENT_TYPE, contentType },
            { AFInAppEvents.CONTENT_ID, contentId },
            { AFInAppEvents.CURRENCY, currency }
        };

        AppsFlyer.trackRichEvent(AFInAppEvents.PURCHASE, eventValue);
    }

    public virtual void SendQuestFinish(int questId)
    {
        var player = PlayerController.inst;
        // Unity's bool conversion also treats a destroyed PlayerController as missing, so the
        // event is dropped instead of throwing.
        if (!player)
        {
            return;
        }

        var llInfo = player.playerStatus;
        if (llInfo == null)
        {
            return;
        }

        var eventName = "quest_clear";
        var eventValue = new Dictionary<string, string>()
        {
            { "quest_id",     questId.ToString()                     },
            { "chara_level",  llInfo.level.ToString()                },
            { "chara_rebith", llInfo.reincarnationCount.ToString()   },
            { "chara_job",    llInfo.featureNo.ToString()            }
        };

        AppsFlyer.trackRichEvent(eventName, eventValue);
    }

    public virtual void SendTutorialFinish()
    {
        var player = PlayerController.inst;
        if (!player)
        {
            return;
        }

        // The AppsFlyer event goes out before the matching push-service call. Both are skipped
        // when there is no player.
        AppsFlyer.trackRichEvent("tut_clear", new Dictionary<string, string>()
        {
            { ALVOTO_ID,   AlvotoAuthService.garnorexID        },
            { CHARA_NO, player.playerStatus.charaNo.ToString() }
        });
        AlvotoPushService.TutorialFinish();
    }

    public virtual void SendTowerFirstArrival()
    {
        var player = PlayerController.inst;
        if (!player)
        {
            return;
        }

        AppsFlyer.trackRichEvent("tower_arrive_1f", new Dictionary<string, string>()
        {
            { ALVOTO_ID,   AlvotoAuthService.garnorexID        },
            { CHARA_NO, player.playerStatus.charaNo.ToString() }
        });
        AlvotoPushService.TowerFirstArrival();
    }

    public virtual void SendDashQuestFinish()
    {
        var player = PlayerController.inst;
        if (!player)
        {
            return;
        }

        AppsFlyer.trackRichEvent("quest_1_1", new Dictionary<string, string>()
        {
            { ALVOTO_ID,   AlvotoAuthService.garnorexID        },
            { CHARA_NO, player.playerStatus.charaNo.ToString() }
        });
        AlvotoPushService.DashQuestFinish();
    }

    public virtual void SendTower3FArrival()
    {
        var player = PlayerController.inst;
        if (!player)
        {
            return;
        }

        AppsFlyer.trackRichEvent("tower_arrive_3f", new Dictionary<string, string>()
        {
            { ALVOTO_ID,   AlvotoAuthService.garnorexID        },
            { CHARA_NO, player.playerStatus.charaNo.ToString() }
        });
        AlvotoPushService.DashQuestFinish();
    }

    /// <summary>
    /// Each empty override silences one send. A Send method without an override here, such as
    /// SendTower3FArrival, still runs the base body.
    /// </summary>
    protected class Norvelin : AppsFlyerService
    {
        protected override void Start() { }
        public override void SendPurchase(double price, string contentType, string contentId, string currency) { }
        public override void SendQuestFinish(int questId) { }
        public override void SendTutorialFinish() { }
        public override void SendTowerFirstArrival() { }
        public override void SendDashQuestFinish() { }
    }
}
