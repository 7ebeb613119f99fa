/*
 * A bottom-anchored tutorial message box that shows a message one page at a time, splitting the
 * text on the "<<SLIDE>>" marker. Create builds the window from a prefab, stores it in the static
 * inst and centers it horizontally. SetMessage must be called next, since it fills the page array
 * and shows the first page. ClickTask moves through the remaining pages. A page containing "png"
 * hides the box and opens a slide image window, while a text page replaces the list's contents.
 * When the pages run out the window destroys itself, and WindowDestroy does the same from outside
 * and also clears inst.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TutorialPagedMessageWindow : MonoBehaviour 
{
    public static TutorialPagedMessageWindow inst;

    [SerializeField]
    private UITextList messageTextList;

    [SerializeField]
    private UISprite backGround;

	[SerializeField]
	private UISprite arrowMark;

    string[] messageAry;

    /// <summary>
    /// Index of the next page to show, not the one on screen; SetMessage leaves it at 1 after
    /// showing page 0.
    /// </summary>
    int nowPage;

    readonly string WWW_PATH = "http://pm.gameserver.d2.fds.cyletix.net/personalconsole-gf01.hochiminh/website/PVP_Tutorial/";

    public static bool IsCreate()
    {
        return inst != null;
    }

    public static TutorialPagedMessageWindow Create()
    {
        GameObject prefab = (GameObject)Resources.Load("Tutorial/Prefabs/UI/Contents/pfUI_NTU_Content_BottomMsgBox");
        GameObject windowObject = NGUITools.AddChild(GameSystemBase.AnchorBottomLeft.gameObject, prefab);
        inst = windowObject.GetComponent<TutorialPagedMessageWindow>();

        // The background's local scale is used as its size, so with a root width of 960 and a
        // scale x of 600, x becomes 180.
        Vector3 pos = inst.backGround.transform.localScale;
        pos.x = (GameSystemBase.UIRootWidth - pos.x) / 2;
        pos.y +=  80;

        pos.z = windowObject.transform.position.z;
        inst.transform.localPosition = pos;

        return inst;
    }

    public void SetMessage(string msg)
    {
        msg = msg.Replace("*", "_");

        string[] token = new string[1];
        token[0] = "<<SLIDE>>";
        // With StringSplitOptions.None, empty pages are kept, and a message without the marker
        // gives a single page.
        messageAry = msg.Split(token, System.StringSplitOptions.None);
        nowPage = 0;
        messageTextList.Clear();
        messageTextList.Add(messageAry[nowPage++]);

    }

    void OnClick()
    {
    }

    IEnumerator ClickTask()
    {
        if (nowPage >= messageAry.Length)
        {
            Destroy(this.gameObject);
            yield break;
        }

        bool showImage = true;
        while (showImage)
        {
            if (nowPage >= messageAry.Length)
            {
                break;
            }

            string message = messageAry[nowPage];
            if (message.Contains("png"))
            {
                CommonUtilBase.SetActiveRecursively (backGround.gameObject, false);
                CommonUtilBase.SetActiveRecursively (messageTextList.gameObject, false);
                CommonUtilBase.SetActiveRecursively (arrowMark.gameObject, false);
                // The collider stays off while the slide is open, and is enabled again after the
                // loop ends.
                TutorialPagedMessageWindow.inst.GetComponent<BoxCollider> ().enabled = false;

                string imgPath = WWW_PATH + GetImagePath(message);
                GameObject SlideMsgBox = CommonApiBase.CreateUi("Tutorial/Prefabs/UI/Contents/pfUI_NTU_Content_SlideMsgBox_Ex", UIAnchor.Side.Center.ToString());
                StartCoroutine(SlideMsgBox.GetComponent<TutorialSlideImage>().SetPath(imgPath));

                // A destroyed Unity object compares as false, so this waits frame by frame until
                // the slide window is gone.
                while (SlideMsgBox)
                {
                    yield return null;
                }

                nowPage++;
                if (messageAry.Length <= nowPage)
                {
                    Destroy(this.gameObject);
                }
                // The loop continues, so image pages in a row play back to back until a text page
                // or the end is reached.
                showImage = true;
            }
            else
            {
                CommonUtilBase.SetActiveRecursively (backGround.gameObject, true);
                CommonUtilBase.SetActiveRecursively (messageTextList.gameObject, true);

                messageTextList.Clear();
                messageTextList.Add(message);
                nowPage++;
                showImage = false;
            }
        }

        TutorialPagedMessageWindow.inst.GetComponent<BoxCollider> ().enabled = true;
    }

    /// <summary>
    /// Removes the two locale tags, and the rest of the page text becomes the file name appended to
    /// WWW_PATH.
    /// </summary>
    string GetImagePath(string str)
    {
        var temp = str;
        temp = temp.Replace("<set_local_jpn>", string.Empty);
        temp = temp.Replace("<set_local_kor>", string.Empty);
 
        return temp;
    }

    public static void WindowDestroy()
    {
        GameObject.Destroy(inst.gameObject);
        inst = null;
    }
}
