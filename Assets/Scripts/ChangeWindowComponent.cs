/*
 * Button command component that destroys its window object and then has the factory create the
 * window of the stored type. Its configuration comes from the Set overloads or the property
 * setters.
 */
using UnityEngine;

//ウィンドウを閉じて次ウインドウを出すボタンコマンド
public class ChangeWindowComponent : ButtonCommandComponent
{
	public GameObject window_object { set { m_window_object = value; } }
	public IWindowFactory window_factory { set { m_window_factory = value; } }
	public int next_window_type { set { m_next_window_type = value; } }


	private GameObject m_window_object;
	private IWindowFactory m_window_factory;
	private int m_next_window_type;

	public void Set(GameObject window_object, int next_window_type)
	{
		m_window_object = window_object;
		m_next_window_type = next_window_type;
	}
	public void Set(GameObject window_object, int next_window_type,IWindowFactory factory)
	{
		m_window_object = window_object;
		m_next_window_type = next_window_type;
		m_window_factory = factory;
	}

	public override void Execute()
	{
		// Nothing happens without a window object. With a window object but no factory, the window
		// is only closed.
		if (m_window_object != null) 
		{
			DestroyImmediate (m_window_object);
			if (m_window_factory != null) 
			{
				m_window_factory.CreateWindow (m_next_window_type);
			}
		}
	}
}
