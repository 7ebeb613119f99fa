/*
 * Holds two lists of character numbers and sends them to the server. It removes the unapproved
 * ones from the room's friends before adding the approved ones, then reports one combined result.
 * Both arrays are read when the requests are sent, so they must be set before the coroutine
 * starts.
 */
namespace MyRoom
{
	public class PermissionManager : IPermissionManager
	{
		private int[] m_not_approved_characters = new int[] { };

		public int[] not_approved_characters
		{
			get
			{
				return m_not_approved_characters;
			}
			set
			{
				m_not_approved_characters = value;
			}
		}

		private int[] m_approved_characters = new int[] { };

		public int[] approved_characters
		{
			get
			{
				return m_approved_characters;
			}
			set
			{
				m_approved_characters = value;
			}
		}

		public UnityEngine.Coroutine PermissionSettingStart(System.Action<ServerApiResult> dst)
		{
			return CommonUtilBase.StartCoroutine(PermissionSettingTask(dst));
		}

		public System.Collections.IEnumerator PermissionSettingTask(System.Action<ServerApiResult> dst)
		{
			// Stays Ok unless a request fails; if both fail, the add request's error is reported
			// because it is written last.
			ServerApiResult server_api_result = ServerApiResult.Ok;
			ConnectCounter.GetInstance().PlusCount();
			yield return CommonApi.RemoveMyRoomFriends(result => { if(result != ServerApiResult.Ok) server_api_result = result; }, m_not_approved_characters);
			yield return CommonApi.AddMyRoomFriends(result => { if(result != ServerApiResult.Ok) server_api_result = result; }, m_approved_characters);
			ConnectCounter.GetInstance().MinusCount();
			dst(server_api_result);
		}
	}
}
