/*
 * Button command that destroys its window immediately, then sets SceneManager.invalidGamePlay to
 * false and makes the main UI visible again.
 */
using UnityEngine;

/// <summary>
/// 現在のウィンドウを閉じる
/// </summary>
public class CloseButtonCommand : ICommand
{
	private GameObject m_window_object = null;

	public CloseButtonCommand(GameObject window_object)
	{
		m_window_object = window_object;
	}

	public void Execute()
	{
		Object.DestroyImmediate(m_window_object);
		//無効画面解除
		SceneManager.invalidGamePlay = false;

		UIManager.MainUIVisible = true;
	}
}
