using UnityEngine;


/// <summary>
/// ボタン用押された判定あたり.
/// 今後OnClikcとかOnPressのイベントはここで取る.
/// </summary>
public class ButtonDummyCollider : MonoBehaviour {


	//タッチ制御でFingerIdの乗っ取り防止.
	private int m_FingerId = -1;

    private void OnPress(bool isPress)
    {
        // Claiming a finger is skipped while there is no player or the player is dead.
        if (!isPress || (PlayerController.inst != null && !PlayerController.inst.IsDead))
        {
            if (isPress)
            {
                // Claims this finger for the button so other touch handling does not take it.
                TouchButtonController.TouchFingerCheck(ref m_FingerId);
            }
            else
            {
                TouchManager.RemoveUsedFingerId(m_FingerId);

                // Reset so a release without a press does not free a finger twice.
                m_FingerId = -1;
            }
        }

    }

}
