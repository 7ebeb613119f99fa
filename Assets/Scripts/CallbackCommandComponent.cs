/*
 * Button command that runs an assigned delegate when executed; with no delegate assigned, Execute
 * does nothing.
 */
using UnityEngine;
using System;

/// <summary>
/// コールバック関数を持つボタンコマンド
/// </summary>
public class CallbackCommandComponent : ButtonCommandComponent
{
	public Action callback { set { m_callback = value; } }


	private Action m_callback;
	
	public override void Execute()
	{
		if(m_callback != null)
		{
			m_callback();
		}
	}
}
