/*
 * Asks the player to confirm leaving the tutorial, then sends a return-home request with a
 * destination field and entrance read from constant data, showing a connecting dialog meanwhile.
 * Notifications are re-enabled once the request returns. A no answer or a failed request restores
 * play and the main UI and destroys this object, while success stores the home field and issues a
 * field command.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialExitTransfer : MonoBehaviour
{
    private void Start()
    {
        StartCoroutine(InitInfo());
    }

    private IEnumerator InitInfo()
    {
        ServerApiResult result = ServerApiResult.Error;
        bool yes = false;
        // The callback stores the answer in yes, and the loop below waits until Unity treats the
        // destroyed dialog as null.
        YesNoExec dialog = YesNoExec.Create((bool _res) => yes = _res,
            StringTable.GetStringTable(StringTable.TableData.LoginText1), StringTable.GetStringTable(StringTable.TableData.LoginText2));

        while (dialog)
        {
            yield return null;
        }

        if (!yes)
        {
            WindowClose();
            yield break;
        }

        //ローディングを入れる
        CommonUtilBase.CreateConnectDialog();
        

        // 帰宅時移動先を仮に取得
        int fieldNo = 0, entranceNo = 0;
        GetTutorialAfterHomeInfo(ref fieldNo, ref entranceNo);

        // 帰宅
        yield return CommonApi.ChangeHomeStart((ServerApiResult apiResult) => result = apiResult, fieldNo, entranceNo);

        // ローディングを外す
        CommonUtilBase.DeleteConnectDialog();

        // The key joins the notify-disable constant with the player's number, so only this
        // player's setting is removed.
        PlayerPrefs.DeleteKey(GameConstants.LOGIN_NOTIFY_DISABLE + PlayerController.inst.fieldPlayer.playerNo);

        GameSystemBase.NotifyEnable = true;

        // Only success continues to placement; every other result shows the error window and stops.
        if (result != ServerApiResult.OK)
        {
            OkWindowExec exec = OkWindowExec.Create((bool res) => { }, StringTable.GetStringTable(StringTable.TableData.LoginText1), StringTable.SystemUI1);
            while (exec)
            {
                yield return null;
            }

            WindowClose();
            yield break;
        }

        NetManager.inst.homeFieldNo = fieldNo;

        // Looks up entrance 1 of the field, not the entranceNo read earlier.
        FieldEntranceElement entrance = GlobalResources.GLOBAL_RESOURCES.fieldEntranceData.find(fieldNo, 1);
        if (entrance == null)
        {
            GameCommandApi.RequestCommand("", fieldNo);
            yield break;
        }



        // 帰宅時移動先にあらかじめ行っておく
        GameCommandApi.RequestCommand("field_edit_char", entrance.field_no, entrance.position_x, entrance.position_y, entrance.position_z, entrance.angle);
    }

    private void WindowClose()
    {
        SceneManager.invalidGamePlay = false;
        UIManager.MainUIVisible = true;

        Destroy(this.gameObject);
    }


    /// <summary>
    /// Takes the first two values of the constant entry, or 10002 and 1 when the entry is missing;
    /// int.Parse throws on non-numeric text.
    /// </summary>
    private void GetTutorialAfterHomeInfo(ref int fieldNo, ref int entranceNo)
    {
        ConstElement constListTutorialAfterHome = GlobalResources.GLOBAL_RESOURCES.constData.Find(GameConstants.TUTORIAL_AFTER_HOME);
        fieldNo = (constListTutorialAfterHome != null) ? int.Parse(constListTutorialAfterHome.value[0]) : 10002;
        entranceNo = (constListTutorialAfterHome != null) ? int.Parse(constListTutorialAfterHome.value[1]) : 1;
    }
}
