/*
 * Bridges the game to a native push-notification plugin. The base class gives no-op virtual
 * methods and two string events. Platform subclasses override the methods to do real work. The
 * Android subclass calls static methods on a Java plugin class, and Login runs initialization
 * before logging in. Received messages and token refreshes go through a protected method and then
 * an Invoke method, which fires the public event if one is set.
 */
using UnityEngine;
using System;

namespace com.garnorex.push
{
	/// <summary>
	/// Push bridge. Create always attaches the Norvelin subclass, which overrides nothing, so every
	/// call falls through to the empty base methods.
	/// </summary>
	public class AlvotoPushService : MonoBehaviour
	{
		public static AlvotoPushService Create()
		{
			var newObj = new GameObject("AlvotoPushService");
			AlvotoPushService ret = null;
			ret = newObj.AddComponent<Norvelin>();
			return ret;
		}

		protected class Norvelin : AlvotoPushService
		{
		}

		protected class Android : AlvotoPushService
		{
			private UnityEngine.AndroidJavaClass _pushPlugin;
			protected virtual UnityEngine.AndroidJavaClass pushPlugin
			{
				get
				{
					// The Java class is looked up on first use and then reused for every later
					// call.
					if(_pushPlugin == null)
					{
						_pushPlugin = new AndroidJavaClass("com.garnorex.android.push.GarnorexPushPlugin");
					}
					return _pushPlugin;
				}
			}

			protected override string GetFirebaseDeviceToken()
			{
				return pushPlugin.CallStatic<string>("getFirebaseDeviceToken");
			}

			protected override void SetGarnorexPushServerURL(string serverURL)
			{
				pushPlugin.CallStatic("setServerUrl", serverURL);
			}

			protected override void Initialize(string serverUrl, int serverID, int languageID, string garnorexID)
			{
				// An empty or null URL skips the server update, so the plugin keeps whatever URL
				// it already has.
				if(!string.IsNullOrEmpty(serverUrl))
				{
					SetGarnorexPushServerURL(serverUrl);
				}
				var unityplayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
				AndroidJavaObject unitycurrentActivity = unityplayer.GetStatic<AndroidJavaObject>( "currentActivity" );
				// The arguments are the current activity, this GameObject's name, serverID,
				// garnorexID, languageID and isDebugMode twice. This order differs from the
				// method's parameter order.
				pushPlugin.CallStatic("initialize", unitycurrentActivity, name, serverID, garnorexID, languageID, isDebugMode, isDebugMode);
			}

			public override void Login(string serverUrl, int serverID, int languageID, string garnorexID)
			{
				// Initialization runs again on each Login, before the plugin's login call.
				Initialize(serverUrl, serverID, languageID, garnorexID);
				pushPlugin.CallStatic("login");
			}

			public override void Purchase()
			{
				pushPlugin.CallStatic("purchase");
			}

			public override void FirstLaunch()
			{
				// The plugin always receives the constant 1 here.
				pushPlugin.CallStatic("firstLaunch",1);
			}

			public override void CustomEvent(int eventID)
			{
				pushPlugin.CallStatic("customEvent",eventID);
			}
		}

		protected class Editor : AlvotoPushService
		{
		}

		protected class iOS : AlvotoPushService
		{
		}
		
		/// <summary>
		/// Debug mode is off unless a subclass overrides this.
		/// </summary>
		protected virtual bool isDebugMode { get{ return false; } }

		#region properties

		public virtual string firebaseDeviceToken
		{
			get
			{
				return GetFirebaseDeviceToken();
			}
		}


		public virtual string garnorexPushServerURL
		{
			// The getter is protected and always returns empty; only the setter reaches the
			// platform through SetGarnorexPushServerURL.
			protected get
			{
				return string.Empty;
			}
			set
			{
				SetGarnorexPushServerURL(value);
			}
		}

		public virtual System.Action<string> onMessageRecivedEvent { get; set; }

		public virtual System.Action<string> onTokenRefreshEvent { get; set; }
		#endregion

		protected virtual void SetGarnorexPushServerURL(string serverURL)
		{
		}

		protected virtual void Initialize(string serverUrl, int serverID, int languageID, string garnorexID)
		{
		}

		public virtual void Login(string serverUrl, int serverID, int languageID, string garnorexID)
		{
		}

		public virtual void FirstLaunch()
		{
		}

		public virtual void Purchase()
		{
		}

		public virtual void CustomEvent(int eventID)
		{
		}

		protected virtual void onMessageReceived(string message)
		{
			// Handling is split into two steps so a subclass can override either the entry point
			// or the event dispatch.
			InvokeOnMessageReceived(message);
		}

		protected virtual void InvokeOnMessageReceived(string message)
		{
			if(onMessageRecivedEvent != null)
			{
				onMessageRecivedEvent.Invoke(message);
			}
		}

		protected virtual void onTokenRefresh(string token)
		{
			InvokeOnTokenRefresh(token);
		}

		protected virtual void InvokeOnTokenRefresh(string token)
		{
			if(onTokenRefreshEvent != null)
			{
				onTokenRefreshEvent.Invoke(token);
			}
		}

		protected virtual string GetFirebaseDeviceToken()
		{
			// The base returns empty, so firebaseDeviceToken is empty unless a subclass overrides
			// this method.
			return string.Empty;
		}
	}
}
