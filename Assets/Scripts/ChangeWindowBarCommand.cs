/*
 * Bar command that destroys the current window object and asks a window factory to create the
 * window of the stored type. Its fields can be set by constructor or by write-only properties, but
 * the factory must be set before Execute runs.
 */
using UnityEngine;

/// <summary>
/// 現在のウィンドウを閉じて別ウィンドウを開く
/// </summary>
public class ChangeWindowBarCommand : IBarCommand
{
	private GameObject m_window_object = null;
	private IWindowFactory m_window_factory = null;
	private int m_next_window_type;
	
	public ChangeWindowBarCommand(){}
	public ChangeWindowBarCommand(GameObject window_object,int next_window_type)
	{
		m_window_object = window_object;
		m_next_window_type = next_window_type;
	}
	public ChangeWindowBarCommand(GameObject window_object ,int next_window_type ,IWindowFactory window_factory)
	{
		m_window_object = window_object;
		m_window_factory = window_factory;
		m_next_window_type = next_window_type;
	}

	public GameObject window_object { set { m_window_object = value; } }
	public IWindowFactory window_factory { set { m_window_factory = value; } }
	public int next_window_type { set { m_next_window_type = value; } }


	/// <summary>
	/// The bar argument is not used. Object.Destroy is deferred to the end of the frame in Unity,
	/// so the old window still exists while the factory creates the new one.
	/// </summary>
	public virtual void Execute(BarBase bar)
	{
		Object.Destroy (m_window_object);
		m_window_factory.CreateWindow (m_next_window_type);
	}
}
