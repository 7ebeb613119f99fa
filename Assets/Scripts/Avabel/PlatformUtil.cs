/*
 * Lazily builds one shared PlatformUtil, which Create always makes as the Android subclass, and
 * exposes its protected ClearGarnorexAuthInfo through the static Context.ClearGarnorexAuthInfo
 * forwarder.
 */
namespace Avabel
{
	public class PlatformUtil
	{
		private static PlatformUtil _instance;
		public static PlatformUtil instance
		{
			get
			{
				PlatformUtil instance;
				if (_instance != null)
				{
					instance = _instance;
				}
				else
				{
					// The first access creates the instance and caches it in _instance, and later
					// accesses reuse it.
					instance = Create();
					_instance = instance;
				}

				return instance;
			}
		}

		private static PlatformUtil Create()
		{
			PlatformUtil instance = null;
			instance = new Android();
			return instance;
		}

		protected virtual void ClearGarnorexAuthInfo()
		{
		}

		protected class Android : PlatformUtil
		{
		}

		public class Context
		{
			public static void ClearGarnorexAuthInfo()
			{
				PlatformUtil.instance.ClearGarnorexAuthInfo();
			}
		}
	}
}
