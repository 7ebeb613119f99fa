/*
 * Opens the room UI: builds a window factory with the finish callback and operations, resets the
 * connect counter, then shows the housing menu.
 */
using System;
using UnityEngine;

namespace MyRoom
{
	public class UIClient
	{
		public UIClient()
		{
		}

		public void Start(Action dst)
		{
			UIFactory uifactory = new UIFactory(dst);
			Operations operations = new Operations();
			operations.CreateOperations(new OperationFactory());
			uifactory.operations = operations;

			ConnectCounter.GetInstance().ResetCount();
			uifactory.CreateHousingMenuWindow();
		}
	}
}
