/*
 * Button command component that destroys its target object at frame end, sets
 * SceneManager.invalidGamePlay to false and shows the main UI again.
 */
using UnityEngine;

//ウィンドウを閉じるボタンコマンド
public class CloseWindowComponent : ButtonCommandComponent 
{
	public GameObject destroy_object { set { m_destroy_object = value; } }


	private GameObject m_destroy_object;
	public override void Execute()
	{
		Destroy (m_destroy_object);
		//無効画面解除
		SceneManager.invalidGamePlay = false;
		UIManager.MainUIVisible = true;
	}
	
}
