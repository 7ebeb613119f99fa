/*
 * Shows an exit dialog whose button quits the application, exposed as a coroutine.
 */
using System.Collections;
using UnityEngine;

namespace Avabel
{
    public static class DialogUtil
    {
        public static IEnumerator ApplicationCloseDialog()
        {
            // The callback quits whatever result value it receives.
            var okw = global::OkWindowExec.Create((result) => {
                Application.Quit();
            }, global::StringTable.GetStringTable(global::StringTable.TableData._31_SYS_APP_EXIT_01_TITLE), global::StringTable.GetStringTable(global::StringTable.TableData._32_SYS_APP_EXIT_01_TEXT));
            okw.SetButtonLabelText(global::StringTable.GetStringTable(global::StringTable.TableData._10_BUTTON_CLOSE));
            
            // A UnityEngine.Object converts to false once destroyed, so the coroutine resumes only
            // after the window object is gone.
            yield return new WaitWhile(()=>(bool)okw);
        }
    }
}
