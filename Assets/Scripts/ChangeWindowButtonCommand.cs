/*
 * Button command that swaps windows by asking a factory for a builder of the stored window type,
 * then closing the old window and building the new one once the builder is delivered.
 */
using UnityEngine;

/// <summary>
/// 現在のウィンドウを閉じて別ウィンドウを開く
/// </summary>
public class ChangeWindowButtonCommand : ICommand
{
	private GameObject m_window_object;
	private IBuilderFactory m_factory;
	private byte m_window_type;

	public ChangeWindowButtonCommand(GameObject window_object ,IBuilderFactory factory ,byte window_type)
	{
		m_window_object = window_object;
		m_factory = factory;
		m_window_type = window_type;
	}

	public void Execute()
	{
		m_factory.CreateBuilder(delegate(ICommonWindowBuilder builder)
		{
			//ウィンドウをここで閉じる
			Object.DestroyImmediate(m_window_object);

			CommonApi.CreateCommonWindow(builder);
		},m_window_type);
	}
}
