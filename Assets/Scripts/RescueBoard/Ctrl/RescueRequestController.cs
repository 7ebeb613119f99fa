/*
 * Shows a one-shot rescue request panel under the UI root for the room uid given to Create. The
 * first click runs RequestRescue, which sends a relief settings request for that room, shows an OK
 * window, waits for it to close and then greys the label and background. Later clicks are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RescueBoard.Ctrl
{
	public class RescueRequestController : UiPanelControl
	{
		[SerializeField]
		private UILabel rescueIconLabel;
		[SerializeField]
		private UISprite backSprite;

		/// <summary>
		/// Set at the start of the request, so clicks during the network exchange cannot start a
		/// second request.
		/// </summary>
		private bool done;
		private long roomUid;

		public static RescueRequestController Create(long room_uid)
		{
			var prefab = (GameObject)Resources.Load("Prefab/UI/RescueBoard/RescueRequestController");
			var go = UnityEngine.Object.Instantiate(prefab);


			go.transform.SetParent(GameSystemBase.UIRoot.transform, false);
			var controller = go.GetComponent<RescueRequestController>();
			// Unity runs Awake during Instantiate, so roomUid is still unset there and is only
			// read later by RequestRescue.
			controller.roomUid = room_uid;
			return controller;
		}
		protected override void Awake()
		{
			base.Awake();

			rescueIconLabel.text = StringTable.GetStringTable(StringTable.TableData.sysTos0024);
		}
		public override void OnChildClick(GameObject Component)
		{
			if (done)
			{
				return;
			}
			StartCoroutine(RequestRescue());
		}
		IEnumerator RequestRescue()
		{
			done = true;

			yield return NetManager.inst.ExchangePacket<ReliefSetingsResponsePacket>((ReliefSetingsResponsePacket res) =>
			{
			}, new ReliefSetingsRequestPacket(roomUid, true));

			var okw = OkWindowExec.Create((bool result) =>
			{
			}, StringTable.GetStringTable(StringTable.TableData.sysTos0024), StringTable.GetStringTable(StringTable.TableData.sysTos0025));
			// Relies on Unity's object truth test, so it resumes once the OK window object is
			// destroyed.
			yield return new WaitWhile(() => okw);
			rescueIconLabel.color = Color.gray;
			backSprite.color = Color.gray;
		}
	}
}
