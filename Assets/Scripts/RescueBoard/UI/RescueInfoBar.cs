/*
 * Holds one rescue info row: room name, number and creator name labels, exposed read-only, plus an
 * Index that callers set.
 */
using System;
using UnityEngine;

namespace RescueBoard.UI
{
	public class RescueInfoBar : MonoBehaviour
	{
		[SerializeField]
		private UILabel roomNameLabel;
		[SerializeField]
		private UILabel numLabel;
		[SerializeField]
		private UILabel roomCreatorNameLabel;
        public UILabel RoomNameLabel => roomNameLabel;
        public UILabel NumLabel => numLabel;
        public UILabel RoomCreateNameLabel => roomCreatorNameLabel;
		public int Index
		{
			get;
			set;
		}
	}
}
