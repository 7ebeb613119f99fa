/*
 * Turns status strings into authentication enums and sorts result codes into success and error
 * groups. The type and origin converters compare exact, case-sensitive strings and fall back to
 * None. ToAuthResultCode builds a shared string-to-number table on its first call, then switches
 * that number to an AuthResultCode and falls back to UNKNOWN. isSuccess and isGoogleSignInError
 * then classify that result.
 */
using System.Collections.Generic;

namespace com.garnorex.auth
{
	public static class AuthenticationState
	{
		/// <summary>
		/// Null until the first ToAuthResultCode call; after that it holds the 16 result names
		/// keyed to 0 through 15 for every later lookup.
		/// </summary>
		private static Dictionary<string, int> StringToItemDictionary;
		
		public static AuthenticationType ToAuthenticationType(string type)
		{
			AuthenticationType result = AuthenticationType.None;
			
			// The match is exact and case-sensitive, so "terminal_ios", null or any other text
			// yields None.
			if (type == "Terminal_Ios")
			{
				result = AuthenticationType.Ios;
			}
			else if (type == "Terminal_Android")
			{
				result = AuthenticationType.Android; 
			}

			return result;
		}

		public static AuthenticationFrom ToAuthenticationFrom(string from)
		{
			AuthenticationFrom result = AuthenticationFrom.None;
			
			if (from == "Terminal_Mobile")
			{
				result = AuthenticationFrom.Mobile;
			}
			else if (from == "Terminal_Sms")
			{
				result = AuthenticationFrom.SMS;
			}
			else if (from == "Terminal_GarnorexAccount")
			{
				result = AuthenticationFrom.GarnorexAccount;
			}

			return result;
		}

		public static AuthResultCode ToAuthResultCode(string code)
		{
			if (StringToItemDictionary == null)
			{
				// The table is filled in a local and assigned to the field only after all 16
				// entries are added.
				Dictionary<string, int> stringToItemDictionary = new Dictionary<string, int>(16);
				stringToItemDictionary.Add("SUCCESS", 0);
				stringToItemDictionary.Add("SUCCESS_GOOGLESIGN", 1);
				stringToItemDictionary.Add("SUCCESS_CHANGEPASSCORD", 2);
				stringToItemDictionary.Add("SUCCESS_NEW", 3);
				stringToItemDictionary.Add("ERROR_PERMISSION_CANCELLED", 4);
				stringToItemDictionary.Add("ERROR_CANT_FIND_GOOGLE_ACCOUNT", 5);
				stringToItemDictionary.Add("INTENT_ACCESS_PERMISSION", 6);
				stringToItemDictionary.Add("ERROR_GOOGLESIGNIN", 7);
				stringToItemDictionary.Add("ERROR_GETGOOGLESIGNINAUTH", 8);
				stringToItemDictionary.Add("ERROR_NETWORK_AT_GOOGLESIGNIN_0", 9);
				stringToItemDictionary.Add("ERROR_NETWORK_AT_GOOGLESIGNIN_1", 10);
				stringToItemDictionary.Add("ERROR_NETWORK_AT_GOOGLESIGNIN_2", 11);
				stringToItemDictionary.Add("ERROR_NETWORK_AT_GOOGLESIGNIN_3", 12);
				stringToItemDictionary.Add("ERROR_NETWORK_AT_GOOGLESIGNIN_4", 13);
				stringToItemDictionary.Add("ERROR_GOOGLESIGN_CANCEL", 14);
				stringToItemDictionary.Add("ERROR_GOOGLESIGNERROR_BACK", 15);
				StringToItemDictionary = stringToItemDictionary;
			}
			int value;
			AuthResultCode result = AuthResultCode.UNKNOWN;
			// The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
			// on a null key, so a null code returns UNKNOWN instead.
			if(code != null && StringToItemDictionary.TryGetValue(code, out value))
			{
				// Every number from 0 to 15 has a case, so UNKNOWN survives only when the lookup
				// misses. For example, "SUCCESS_NEW" finds 3 and returns SUCCESS_NEW, while
				// "success" misses and stays UNKNOWN.
				switch (value)
				{
					case 0:
						result = AuthResultCode.SUCCESS;
						break;
					case 1:
						result = AuthResultCode.SUCCESS_GOOGLESIGN;
						break;
					case 2:
						result = AuthResultCode.SUCCESS_CHANGEPASSCORD;
						break;
					case 3:
						result = AuthResultCode.SUCCESS_NEW;
						break;
					case 9:
						result = AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_0;
						break;
					case 10:
						result = AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_1;
						break;
					case 11:
						result = AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_2;
						break;
					case 12:
						result = AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_3;
						break;
					case 13:
						result = AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_4;
						break;
					case 7:
						result = AuthResultCode.ERROR_GOOGLESIGNIN;
						break;
					case 5:
						result = AuthResultCode.ERROR_CANT_FIND_GOOGLE_ACCOUNT;
						break;
					case 8:
						result = AuthResultCode.ERROR_GETGOOGLESIGNINAUTH;
						break;
					case 14:
						result = AuthResultCode.ERROR_GOOGLESIGN_CANCEL;
						break;
					case 4:
						result = AuthResultCode.ERROR_PERMISSION_CANCELLED; 
						break;
					case 15:
						result = AuthResultCode.ERROR_GOOGLESIGNERROR_BACK;
						break;
					case 6:
						result = AuthResultCode.INTENT_ACCESS_PERMISSION;
						break;
				}
			}

			return result;
		}
		
		/// <summary>
		/// True only for the four SUCCESS codes; every error code, INTENT_ACCESS_PERMISSION and
		/// UNKNOWN give false.
		/// </summary>
		public static bool isSuccess(AuthResultCode code)
		{
			switch (code)
			{
				case AuthResultCode.SUCCESS:
				{
					return true;
				}
				case AuthResultCode.SUCCESS_GOOGLESIGN:
				{
					return true;
				}
				case AuthResultCode.SUCCESS_CHANGEPASSCORD:
				{
					return true;
				}
				case AuthResultCode.SUCCESS_NEW:
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// A plain negation, so any code not treated as an error counts as a sign-in success,
		/// including the four SUCCESS codes and INTENT_ACCESS_PERMISSION.
		/// </summary>
		public static bool isGoogleSignInSuccess(AuthResultCode code)
		{
			return !isGoogleSignInError(code);
		}
		
		public static bool isGoogleSignInError(AuthResultCode code)
		{

			switch (code)
			{
				case AuthResultCode.ERROR_PERMISSION_CANCELLED:
				{
					return true;
				}
				case AuthResultCode.ERROR_CANT_FIND_GOOGLE_ACCOUNT:
				{
					return true;
				}
				// This code is listed but returns false, so INTENT_ACCESS_PERMISSION makes
				// isGoogleSignInSuccess true.
				case AuthResultCode.INTENT_ACCESS_PERMISSION:
				{
					return false;
				}
				case AuthResultCode.ERROR_GOOGLESIGNIN:
				{
					return true;
				}
				case AuthResultCode.ERROR_GETGOOGLESIGNINAUTH:
				{
					return true;
				}
				case AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_0:
				{
					return true;
				}
				case AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_1:
				{
					return true;
				}
				case AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_2:
				{
					return true;
				}
				case AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_3:
				{
					return true;
				}
				case AuthResultCode.ERROR_NETWORK_AT_GOOGLESIGNIN_4:
				{
					return true;
				}
				case AuthResultCode.ERROR_GOOGLESIGN_CANCEL:
				{
					return true;
				}
				case AuthResultCode.ERROR_GOOGLESIGNERROR_BACK:
				{
					return true;
				}
				// UNKNOWN counts as an error, so a string that ToAuthResultCode could not map is
				// treated as a failed sign-in.
				case AuthResultCode.UNKNOWN:
				{
					return true;
				}
			}
			// Reached for the SUCCESS codes and for any enum value not listed above.
			return false;
		}
	}
}
