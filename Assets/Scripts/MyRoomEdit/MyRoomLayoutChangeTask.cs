/*
 * Shows a fixed string-table message in yellow and waits three seconds. It then changes map to the
 * room of the owner stored on MyRoomEditManager. Execute starts this as a coroutine and returns
 * its handle.
 */
using UnityEngine;
using System.Collections;

namespace MyRoomEdit
{
	public class MyRoomLayoutChangeTask
	{
		public Coroutine Execute()
		{
			return CommonUtilBase.StartCoroutine(ExecuteTask());
		}

		public IEnumerator ExecuteTask()
		{
			GainItemWindow.ShowGainItemWindow(StringTable.GetStringTable(StringTable.TableData.STRING_TABLE_MYROOM_USING_ITEM_DEL_TEXT), true, Color.yellow);
			yield return new WaitForSeconds(3.0f);
			CommonApi.MapChangeCharactorRoom(MyRoomEditManager.GetInstance().owner);
		}
	}
}
