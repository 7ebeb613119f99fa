/*
 * Keeps one persistent GameObject named Services that lazily creates and caches the app's platform
 * services. Each static property goes through the instance property, which builds the holder on
 * first use and marks it to survive scene loads; the matching virtual instance property creates
 * its service on first access and stores it in a private field. Component services are parented
 * under the holder, created either by a type's own factory or by adding the component to a new
 * GameObject.
 */
using System;
using UnityEngine;
using auth;
using com.garnorex;
using com.garnorex.auth;
using com.garnorex.push;
using SmartBeat;
#pragma warning disable

namespace Avabel
{
    public class Services : MonoBehaviour
    {
        private  static Services _instance;

        #region services
        private RecordStorageService __playerPrefsService;
        private GarnorexAuth __alvotoAuthService;
        private SMSAuth __alvotoSmsAuthService;
        
        private AlvotoPushService __alvotoPushService;
        private SmartBeatBehaviour __smartBeatService;
        private AppsFlyerService __appsFlyerService;
        #endregion

        public Services()
        {
        }

        public static Services instance
        {
            get
            {
                // Unity's bool conversion treats a destroyed holder as false, so a fresh holder is
                // built after destruction.
                if (_instance)
                    return _instance;

                var created = Create();
                _instance = created;
                return created;
            }
        }

        private static Services Create()
        {
            
            GameObject holderObject = null;
            Services singletonObj = null;
            // Returns an existing live holder instead of building a second one.
            if(_instance)
                return _instance;

            holderObject = new GameObject("Services");
            singletonObj = holderObject.AddComponent<Services>();
            // Without this the holder and every service parented under it would be destroyed on
            // scene change.
            DontDestroyOnLoad(holderObject);
            
            return singletonObj;
        }

        /// <summary>
        /// Lets a service build itself, then moves it under the holder; reading instance here can
        /// create the holder if it does not exist yet.
        /// </summary>
        private static T CreateService<T>(Func<T> creater) where T : MonoBehaviour {
            var service = creater();
            service.transform.SetParent(instance.transform);
            return service;
        }

        private static T CreateService<T>(string name=null) where T : MonoBehaviour
        {
            T service = null;
            var serviceObject = new GameObject();
            {
                service = serviceObject.AddComponent<T>();
            }
            serviceObject.transform.SetParent(instance.transform);
            // A null or empty name falls back to the component type name, for example SMSAuth.
            serviceObject.name = string.IsNullOrEmpty(name) ? typeof(T).Name : name;
            return service;
        }
        #region playerprefs

        /// <summary>
        /// Virtual so a subclass can return a different service; the same lazy-cache pattern is
        /// used by each property below.
        /// </summary>
        public virtual RecordStorageService _playerPrefsService
        {
            get
            {
                var result = __playerPrefsService;
                // Built by its own factory without CreateService, so this getter does not reparent
                // it.
                result = result??RecordStorageService.CreatePlayerPrefsService();
                __playerPrefsService = result;
                return result;
            }
        }

        public static RecordStorageService playerPrefsService
        {
            get
            {
                return instance._playerPrefsService;
            }
        }

        #endregion
        #region garnorexauth

        public virtual GarnorexAuth _alvotoAuthService
        {
            get
            {
                var result = __alvotoAuthService;
               
                // ReferenceEquals checks only the C# reference and ignores Unity's destroyed
                // state, so once set the cached component is returned even if its GameObject was
                // destroyed.
                if(ReferenceEquals(result, null))
                    result = CreateService(GarnorexAuth.Create);
                    
                __alvotoAuthService = result;
                return result;
            }
        }

        public static GarnorexAuth alvotoAuthService
        {
            get
            {
                return instance._alvotoAuthService;
            }
        }
        #endregion
        #region smsauth

        public virtual SMSAuth _alvotoSmsAuthService
        {
            get
            {
                var result = __alvotoSmsAuthService;
                // The ?? operator also skips Unity's overloaded null check, matching the
                // ReferenceEquals tests used for the other services.
                result = result??CreateService<SMSAuth>();
                __alvotoSmsAuthService = result;
                return result;
            }
        }

        public static SMSAuth alvotoSmsAuthService
        {
            get
            {
                return instance._alvotoSmsAuthService;
            }
        }

        #endregion

        #region asppush

        public virtual AlvotoPushService _alvotoPushService
        {
            get
            {
                var result = __alvotoPushService;
                if (ReferenceEquals(result, null))
                    result = CreateService(AlvotoPushService.Create);
                __alvotoPushService = result;
                return result;
            }
        }

        public static AlvotoPushService alvotoPushService
        {
            get
            {
                return instance._alvotoPushService;
            }
        }
        #endregion

        #region smartbeat

        public virtual SmartBeatBehaviour _smartBeatService
        {
            get
            {
                var service = __smartBeatService;
                // Added as a component on a new GameObject named SmartBeatBehaviour.
                service = service??CreateService<SmartBeatBehaviour>();
                __smartBeatService = service;
                return service;
            }
        }

        public static SmartBeatBehaviour smartBeatService
        {
            get { return instance._smartBeatService; }
        }
        #endregion

        #region appsflayerService
        public virtual AppsFlyerService _appsFlyerService
        {
            get
            {
                var result = __appsFlyerService;
                if (ReferenceEquals(result, null))
                    result = CreateService(AppsFlyerService.Create);
                __appsFlyerService = result;
                return result;
            }
        }
        
        public static AppsFlyerService appsFlyerService
        {
            get { return instance._appsFlyerService; }
        }

        #endregion
    }
}
