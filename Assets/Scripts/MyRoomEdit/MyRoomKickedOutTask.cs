/*
 * Shows the given message in yellow and waits three seconds. If the player is still logged in, it
 * then changes map to the home field. Execute runs this as a coroutine and returns its handle.
 */
using UnityEngine;
using System.Collections;

namespace MyRoomEdit
{
	public class MyRoomKickedOutTask
	{
		public Coroutine Execute(string message)
		{
			return CommonUtilBase.StartCoroutine(ExecuteTask(message));
		}

		public IEnumerator ExecuteTask(string message)
		{
			GainItemWindow.ShowGainItemWindow(message, true, Color.yellow);
			yield return new WaitForSeconds(3.0f);
			if (NetManager.inst.isLogin)
			{
				CommonApi.MapChange(NetManager.inst.homeFieldNo, 0);
			}
		}
	}
}
