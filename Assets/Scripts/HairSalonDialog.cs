/*
 * Runs one hair salon visit as a coroutine on its own GameObject. It asks CommonApi whether this
 * is the first visit while a connect dialog is shown, shows an OK window on a first visit and then
 * sets a PlayerPrefs flag to 1. After that it creates a HairSalonManager, waits for it, and
 * destroys itself.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// トーカネコテヰャ FFEXと同じプレハブを利用するとFFEXで作成したアセットの名前空間を参照してしまうためFF3用にコードをコピペしています
/// </summary>
public class HairSalonDialog : MonoBehaviour
{
    /// <summary>
    /// 生成
    /// </summary>
    public static HairSalonDialog Create()
    {
        // Unity runs an IEnumerator Start as a coroutine once the component is added, so callers
        // only need Create.
        HairSalonDialog dialog = new GameObject("HairSalonDialog").AddComponent<HairSalonDialog>();

        return dialog;
    }

    private IEnumerator Start()
    {
        // テヰャ初回来店かどうかを判断
        bool isFirst = false;

        CommonUtilBase.CreateConnectDialog();
        // A result of 0 counts as a first visit; any other value skips the notice.
        if (CommonApi.LoadSalonIsFirst() == 0)
        {
            isFirst = true;
        }
        CommonUtilBase.DeleteConnectDialog();

        // テヰャ初回来店時はこちらを優先的にアクティブにする
        if (isFirst)
        {
            OkWindowExec exec = OkWindowExec.Create(delegate (bool res) { }, StringTable.GetStringTable(StringTable.TableData.DIALOG_TEXT_3622), StringTable.GetStringTable(StringTable.TableData.DIALOG_TEXT_3623));
            // Waits one frame at a time on the window reference, so the PlayerPrefs flag is
            // written only after the wait ends.
            while (exec != null)
            {
                yield return null;
            }

            PlayerPrefs.SetInt(@"FF4/HairSalonRedSign", 1);
        }

        HairSalonManager hairSalonManager = HairSalonManager.Create();
        while (hairSalonManager != null)
        {
            yield return null;
        }

        // Runs only after the manager wait ends; destroying the GameObject also removes this
        // component.
        Destroy(this.gameObject);
    }
}
