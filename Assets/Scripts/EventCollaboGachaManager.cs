/*
 * Loads a gacha manager from a resource; on Start it creates its window and hands the window a
 * reference back to itself, and Close destroys both. The two coroutines each show a window, poll
 * once per frame until Unity reports that window destroyed, and then run an optional callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventCollaboGachaManager : MonoBehaviour
{				
	private EventCollaboGachaWindow 			m_GachaWnd;
	private int 								m_shopNo = 0;

	public int ShoptNo
	{
		set
		{
			m_shopNo = value;
		}
		get
		{
			return m_shopNo;
		}
	}

	public static EventCollaboGachaManager Create()
	{
		GameObject Rgwo = (GameObject)Resources.Load(Module.gwo<string>(615096349u));
		if(!Rgwo)
		{
			// Returns null when the resource cannot be loaded, so callers must check the result.
			return null;
		}
		GameObject GachaManager = Instantiate(Rgwo) as GameObject;
		EventCollaboGachaManager Emngr = GachaManager.GetComponent<EventCollaboGachaManager>();
		return Emngr;
	}

	void Start()
	{
		CreateWindow();
	}

	private void CreateWindow()
	{
		m_GachaWnd = CommonApiBase.CreateUi(Module.gwm<string>(3018954045u), Module.gwo<string>(4113782072u)).GetComponent<EventCollaboGachaWindow>();
		m_GachaWnd.SetManager = this;
	}

	public void Close()
	{
		if(m_GachaWnd)
		{
			Destroy(m_GachaWnd.gameObject);
		}

		Destroy(this.gameObject);
	}

	public IEnumerator CreateResultWindow(GameGachaDoResponse res , System.Action call_back , string SendMsg)
	{
		// The outer loop runs only once and serves as a block that break can leave; if no result
		// window is created, the callback still runs at once.
		while(true)
		{
			EventCollaboGachaResultWindow ResultWnd = null;
			
			ResultWnd = EventCollaboGachaResultWindow.Create(res , SendMsg);
			
			if(!ResultWnd)
			{
				break;
			}
			
			while(true)
			{
				//操作受付。
				yield return null;
				
				// Unity's overloaded null check turns true once the window has been destroyed,
				// which ends the wait.
				if(!ResultWnd)
				{
					break;
				}
			}
			
			break;
		}
		
		//ガチャに戻る
		if(call_back != null)
		{
			call_back();
		}
	}	
	
	public static IEnumerator CreateOKWindow(System.Action<bool> wndAction ,string wndTitle , string wndMsg, System.Action call_Back)
	{
		GameObject wnd = null;
		
		wnd = OkWindowExec.Create(wndAction ,wndTitle , wndMsg).gameObject;
		
		while(true)
		{
			if(!wnd)
			{
				break;
			}
			
			//操作受付。
			yield return null;
			
		}
		
		if(call_Back != null)
		{
			call_Back();
		}
	}
}
