/*
 * Sends an accept request for the recipe in the slot set by frame_index, keeping the counter
 * balanced around it and passing the server result on to dst.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class CreateFurnitureAcceptManager : ICreateFurnitureAcceptManager
	{
		private int m_frame_index = 0;

		/// <summary>
		/// Read when AcceptStart is called.
		/// </summary>
		public int frame_index { get { return m_frame_index; } set { m_frame_index = value; } }
		public Coroutine AcceptStart(Action<ServerApiResult> dst)
		{
			ConnectCounter.GetInstance().PlusCount();
			return CommonApi.AcceptMyRoomRecipe(( result ) => {
				ConnectCounter.GetInstance().MinusCount();

				dst( result );
			}, m_frame_index);
		}
	}
}
